/*
 * Rebuilds a table of bed rows from the terrain world's beds. ReloadBeds destroys existing
 * children and clones the row template for each bed. It grows a bounds box from each row's size to
 * scale the background, then asks the table to lay out the rows.
 */
using Blocksters.Terrain;
using UnityEngine;

[RequireComponent(typeof(UITable))]
[AddComponentMenu("NGUI/Examples/UI Bed List")]
public class UIBedList : MonoBehaviour
{
    public UIBedItem template;
    public TerrainLoader terrain;
    public UIWidget background;

    UITable table;

    void DestroyChildren()
    {
        // The child count is read once; Destroy takes effect at the end of the frame, so indexing
        // stays valid while the loop runs.
        int childCount = transform.childCount;

        for (int i = 0; i < childCount; ++i)
            Destroy(transform.GetChild(i).gameObject);
    }

    public void ReloadBeds()
    {
        DestroyChildren();

        if (template != null)
        {
            Transform myTrans = transform;
            // The bounds start as a zero box at the origin, so with no beds the background gets
            // zero scale.
            Bounds b = new Bounds();

            foreach (var bed in terrain.world.GetBeds())
            {
                var item = Instantiate(template) as UIBedItem;
                Transform t = item.transform;

                t.parent = myTrans;
                t.localScale = new Vector3(1f, 1f, 1f);

                item.SetBed(bed);
                // The table stacks the rows in one column, so the bounds grow by each row's height.
                Bounds r = NGUIMath.CalculateRelativeWidgetBounds(t);
                // Example: rows 300 wide and 40 high add corners (300, -40) and then (300, -80),
                // so two rows make the box 300 by 80.
                b.Encapsulate(new Vector3(r.size.x, b.min.y - r.size.y, 0f));
            }

            if (background != null) background.transform.localScale = b.size;
            if (table != null) table.Reposition();
        }
    }

    void Start()
    {
        table = GetComponent<UITable>();
        ReloadBeds();
    }

    void OnEnable()
    {
        // OnEnable runs before Start on the first enable, so that first reload has no table yet
        // and skips Reposition; Start then reloads again.
        ReloadBeds();
    }
}
