/*
 * Rebuilds a table of quest rows from the quest manager's active quests, once at start.
 * ReloadQuests destroys current children and clones the template for each quest. It grows a bounds
 * box from each row's size to scale the background, then repositions the table.
 */
using UnityEngine;

[RequireComponent(typeof(UITable))]
[AddComponentMenu("NGUI/Examples/UI Item Storage")]
public class UIQuestsStorage : MonoBehaviour
{
    public QuestEntry template;
    public UIWidget background;
    public QuestManager questManager;

    UITable table;

    void DestroyChildren()
    {
        int childCount = transform.childCount;

        for (int i = 0; i < childCount; ++i)
            Destroy(transform.GetChild(i).gameObject);
    }

    public void ReloadQuests()
    {
        DestroyChildren();

        if (template != null)
        {
            Transform myTrans = transform;
            // With no active quests the box stays empty and the background is scaled to zero.
            Bounds b = new Bounds();

            foreach (var quest in questManager.activeQuests)
            {
                var item = Instantiate(template) as QuestEntry;
                Transform t = item.transform;

                t.parent = myTrans;
                t.localScale = new Vector3(1f, 1f, 1f);
                
                item.ShowQuest(quest);
                // The table stacks the rows in one column, so the bounds grow by each row's height.
                Bounds r = NGUIMath.CalculateRelativeWidgetBounds(t);
                // Example: a first row 200 by 30 makes the box 200 by 30, and a second equal row
                // extends its bottom to -60.
                b.Encapsulate(new Vector3(r.size.x, b.min.y - r.size.y, 0f));
            }

            if (background != null) background.transform.localScale = b.size;
            if (table != null) table.Reposition();
        }
    }

    void Start ()
    {
        // The table is fetched before the first reload, so that reload can reposition it.
        table = GetComponent<UITable>();
        ReloadQuests();
	}
}
