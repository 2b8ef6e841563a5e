// Stand-in for NGUI's UITable: lays its children out in a column by the size of their widgets.
using UnityEngine;

public class UITable : MonoBehaviour
{
    // Places the shown children in one column, top first, each as high as its widgets.
    public void Reposition()
    {
        float y = 0f;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            Vector2 min, max;
            Measure(child, out min, out max);
            child.localPosition = new Vector3(-min.x, -y - max.y, child.localPosition.z);
            y += max.y - min.y;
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
