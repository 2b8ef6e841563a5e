/*
 * Lists in a UITable the unlocked worlds whose mode matches the mode TerrainLoader currently
 * holds. The rows are rebuilt on enable and on start. Each rebuild destroys the existing children,
 * creates one UIWorldItem per matching world and sizes the optional background to the stacked
 * rows.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Bed List")]
[RequireComponent(typeof(UITable))]

public class UIWorldTeleportList : MonoBehaviour
{
	public UIWorldItem template;
	public WorldManager worldManager;
	public UIWidget background;
	private UITable table;

    private void DestroyChildren()
    {
        // Destroy is deferred to the end of the frame, so childCount and GetChild stay stable
        // while the loop runs.
        for (int i = 0, cnt = transform.childCount; i < cnt; ++i)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
	
	public void ReloadWorlds()
	{
        DestroyChildren();
		if (template != null)
		{
			Transform myTrans = transform;
			Bounds b = new Bounds();
			foreach (WorldManager.WorldDescription d in worldManager.List())
			{
                if (d.provisioned && d.mode == TerrainLoader.Mode)
                {
                    UIWorldItem w = Instantiate(template) as UIWorldItem;
                    Transform t = w.transform;
                    t.parent = myTrans;
                    t.localScale = new Vector3(1f, 1f, 1f);
                    w.SetWorld(d);
                    // The table stacks the rows in one column, so the bounds grow by each row's height.
                    Bounds r = NGUIMath.CalculateRelativeWidgetBounds(t);
                    // Example: rows 200 wide and 30 high push the lower edge to -30, then to -60.
                    b.Encapsulate(new Vector3(r.size.x, b.min.y - r.size.y, 0f));
                }
			}

			// Stretch the background to fit
			if (background != null)
			{
                background.transform.localScale = b.size;
			}

			if (table != null)
			{
                table.Reposition();
			}
		}
	}
	
	/// <summary>
	/// Unity calls OnEnable before Start, so the first rebuild runs with table unset and skips
	/// Reposition; this second rebuild has it.
	/// </summary>
	void Start()
	{
		table = GetComponent<UITable>();
		ReloadWorlds();
    }

    void OnEnable()
    {
        ReloadWorlds();
    }

}
