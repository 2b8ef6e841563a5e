// Stand-in for NGUI's NGUIMath: the bounds of the widgets under a transform.
using UnityEngine;

public static class NGUIMath
{
    // The box the widgets of trans and its children cover, shown or not (a list is filled while its window is hidden),
    // in trans's own space (widgets centred on their position).
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        Bounds b = new Bounds();
        bool any = false;
        foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>(true))
        {
            Transform t = w.transform;
            Vector3 size = Vector3.Scale(t.localScale, new Vector3(w.relativeSize.x, w.relativeSize.y, 1f));
            Vector3 centre = Vector3.zero;
            if (t != trans)
            {
                centre = t.localPosition;
                for (Transform p = t.parent; p != trans && p != null; p = p.parent)
                {
                    centre = Vector3.Scale(centre, p.localScale) + p.localPosition;
                    size = Vector3.Scale(size, p.localScale);
                }
            }
            Vector3 mid = new Vector3(centre.x, centre.y, 0f);
            Vector3 half = new Vector3(Mathf.Abs(size.x) / 2f, Mathf.Abs(size.y) / 2f, 0f);
            if (!any)
            {
                b = new Bounds(mid, Vector3.zero);
                any = true;
            }
            b.Encapsulate(mid - half);
            b.Encapsulate(mid + half);
        }
        return b;
    }
}
