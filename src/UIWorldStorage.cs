/*
 * Fills a vertical list with one WorldDisplay per saved world, rebuilt from scratch when the
 * component is enabled and after a confirmed deletion. Refresh destroys the previous slots, asks
 * WorldManager for the worlds and sorts them. It then places copies of the template in one column
 * and stretches the optional background around them. A row click loads an unlocked world or starts
 * unlocking a locked one, and a delete click goes through a confirmation first.
 */
using Blocksters.Terrain.chunk;
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Item Storage")]
public class UIWorldStorage : MonoBehaviour 
{
    public WorldManager worldManager;
    public MenuActions menuActions;
    public WorldDisplay template;	// Template used for each inventory slot
    public UIWidget background;		// Optional background that will be stretched to fit the content
    public float spacing = 1.2f;	// Relative spacing between slots in pixels
    public int padding = 10;		// Extra padding around the sides

    /// <summary>
    /// All spawned inventory slots
    /// </summary>
    public List<GameObject> slots = new List<GameObject>();

    public void ClearList()
    {
        // Destroy takes effect at the end of the frame, so the old rows still exist until then,
        // while slots is emptied at once.
        foreach (GameObject r in slots)
        {
            Destroy(r);
        }
        slots.Clear();
    }

    public void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        ClearList();
        List<WorldManager.WorldDescription> worlds = worldManager.List();
        // Descending order: unlocked worlds come first, since true sorts above false, and within
        // each group the most recently accessed world leads.
        worlds.Sort(delegate(WorldManager.WorldDescription w1, WorldManager.WorldDescription w2)
                                       {
                                           int rez = w2.provisioned.CompareTo(w1.provisioned);
                                           if (rez == 0)
                                           {
                                               rez = w2.lastAccessTime.CompareTo(w1.lastAccessTime);
                                           }
                                           return rez;
                                       });
        if (template != null)
        {
            Transform myTrans = transform;
            Bounds b = new Bounds();

            for (int i = 0; i < worlds.Count; ++i)
            {
                WorldDisplay rec = Instantiate(template) as WorldDisplay;
                GameObject go = rec.gameObject;
                slots.Add(go);

                Transform t = go.transform;
                t.parent = myTrans;
                // Each row is placed at its centre: with padding 10 and spacing 1.2, row 0 is at
                // (10.6, -10.6) and row 1 at (10.6, -11.8).
                t.localPosition = new Vector3(padding + 0.5f*spacing,
                                              -padding - (i + 0.5f)*spacing, 0f);
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                rec.OnClick += OnClickWorld;
                rec.OnDelete += this.OnDeleteWorld;
                rec.ShowWorld(worlds[i]);
                // The bounds start as a zero-size box at the origin and grow to the outer corner
                // of the last row, plus padding on both sides. Three rows with the values above
                // reach (21.2, -23.6), a size of 21.2 by 23.6.
                b.Encapsulate(new Vector3(padding*2f + spacing,-padding*2f -(i+1)*spacing, 0f));
            }

            // Stretch the background to fit
            if (background != null)
            {
                background.transform.localScale = b.size;
            }
        }
    }

    void OnClickWorld(WorldManager.WorldDescription desc)
    {
        if (desc.provisioned)
        {
            menuActions.LoadWorld(desc.name);
        }
        else
        {
            menuActions.UnlockWorld(desc);
        }
        // SendMessage reaches OnClick methods on this object's components and does nothing if none
        // exists.
        base.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    private void OnDeleteWorld(WorldManager.WorldDescription desc)
    {
        string message = string.Format(Language.Get("DeleteWorld"), desc.name);
        // Deletion and the rebuild happen only on confirmation; the cancel handler does nothing.
        Action onConfirmed = delegate
        {
            worldManager.Delete(desc.name);
            Refresh();
        };
        menuActions.Confirm(message, onConfirmed, delegate { });
    }
}
