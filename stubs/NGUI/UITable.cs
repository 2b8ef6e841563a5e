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
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(child);
            child.localPosition = new Vector3(-b.min.x, -y - b.max.y, child.localPosition.z);
            y += b.size.y;
        }
    }
}
