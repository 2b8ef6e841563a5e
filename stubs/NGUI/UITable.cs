// Stand-in for NGUI's UITable: lays its children out in rows and columns by the size of their widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    // Children a row; 0 puts them all in one row.
    public int columns = 1;
    public Vector2 padding = Vector2.zero;
    public bool sorted = false;
    public bool hideInactive = true;

    // Places the children top-left first, row after row (sorted by name when sorted), each cell as
    // wide as its column's widest child and as high as its row's highest.
    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        if (sorted)
        {
            children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        int cols = (columns > 0) ? columns : Mathf.Max(1, children.Count);
        int rows = (children.Count + cols - 1) / cols;
        Vector2[] min = new Vector2[children.Count];
        Vector2[] max = new Vector2[children.Count];
        float[] width = new float[cols];
        float[] height = new float[rows];
        for (int i = 0; i < children.Count; i++)
        {
            Measure(children[i], out min[i], out max[i]);
            width[i % cols] = Mathf.Max(width[i % cols], max[i].x - min[i].x);
            height[i / cols] = Mathf.Max(height[i / cols], max[i].y - min[i].y);
        }
        float y = 0f;
        for (int row = 0; row < rows; row++)
        {
            float x = 0f;
            for (int col = 0; col < cols && row * cols + col < children.Count; col++)
            {
                int i = row * cols + col;
                Vector3 pos = children[i].localPosition;
                pos.x = x + padding.x - min[i].x;
                pos.y = -(y + padding.y) - max[i].y;
                children[i].localPosition = pos;
                x += width[col] + padding.x * 2f;
            }
            y += height[row] + padding.y * 2f;
        }
    }

    // The rectangle the child's widgets cover, in the child's own space (widgets centred on their position).
    static void Measure(Transform child, out Vector2 min, out Vector2 max)
    {
        min = Vector2.zero;
        max = Vector2.zero;
        bool any = false;
        foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
        {
            Transform t = w.transform;
            Vector3 size = Vector3.Scale(t.localScale, new Vector3(w.relativeSize.x, w.relativeSize.y, 1f));
            Vector3 centre = Vector3.zero;
            if (t != child)
            {
                centre = t.localPosition;
                for (Transform p = t.parent; p != child && p != null; p = p.parent)
                {
                    centre = Vector3.Scale(centre, p.localScale) + p.localPosition;
                    size = Vector3.Scale(size, p.localScale);
                }
            }
            Vector2 lo = new Vector2(centre.x - Mathf.Abs(size.x) / 2f, centre.y - Mathf.Abs(size.y) / 2f);
            Vector2 hi = new Vector2(centre.x + Mathf.Abs(size.x) / 2f, centre.y + Mathf.Abs(size.y) / 2f);
            min = any ? new Vector2(Mathf.Min(min.x, lo.x), Mathf.Min(min.y, lo.y)) : lo;
            max = any ? new Vector2(Mathf.Max(max.x, hi.x), Mathf.Max(max.y, hi.y)) : hi;
            any = true;
        }
    }
}
