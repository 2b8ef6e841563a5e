// What a screen would show, in words: after each command, the objects shown or hidden and the label texts that changed.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Lists the active objects after each call and compares them with the previous list.
    /// </summary>
    public class ScreenDiff
    {
        /// <summary>
        /// One object as seen in one snapshot. It holds its parent as found in the walk (null for a
        /// root), its slash-joined name path, and its label text with colour tags stripped. The
        /// text is null when the object has no enabled UILabel.
        /// </summary>
        class Entry
        {
            public GameObject go;
            public GameObject parent;
            public string path;
            public string text;
        }

        /// <summary>
        /// Keyed by identity rather than Unity's Equals, so each object is matched to its own
        /// earlier entry. order keeps the walk order of that same snapshot, so hidden lines print
        /// in hierarchy order.
        /// </summary>
        Dictionary<GameObject, Entry> shown = new Dictionary<GameObject, Entry>(ReferenceEqualityComparer.Instance);
        List<Entry> order = new List<Entry>();

        // Prints the changes since the last call.
        public void Print()
        {
            Dictionary<GameObject, Entry> now = new Dictionary<GameObject, Entry>(ReferenceEqualityComparer.Instance);
            List<Entry> nowOrder = new List<Entry>();
            foreach (GameObject root in EngineHost.Roots())
                Take(root, null, "", now, nowOrder);
            List<string> lines = new List<string>();
            Dictionary<string, List<string>> folds = new Dictionary<string, List<string>>();
            foreach (Entry e in nowOrder)
            {
                Entry before;
                bool was = shown.TryGetValue(e.go, out before);
                // Only the top of a newly shown subtree prints: a child counts only if its parent
                // was already shown. The cast to object bypasses Unity's overloaded ==, so only a
                // root's parent reads as null. On the first call nothing was shown yet, so each
                // active root prints once and none of its children do.
                if (!was && ((object)e.parent == null || shown.ContainsKey(e.parent)))
                    Fold("shown ", e.path, lines, folds);
                // A label prints when its text differs from the previous snapshot or, for a newly
                // seen object, when the text is not empty. Label lines are never folded.
                if (e.text != null && (was ? before.text != e.text : e.text.Length > 0))
                    lines.Add("label " + e.path + ": \"" + e.text + "\"");
            }
            foreach (Entry e in order)
            {
                // Likewise, only the top of a vanished subtree prints, because its parent is still
                // present now.
                if (!now.ContainsKey(e.go) && ((object)e.parent == null || now.ContainsKey(e.parent)))
                    Fold("hidden ", e.path, lines, folds);
            }
            // Objects shown or hidden together under one name (chunks, list rows, copies) print once, with their count.
            foreach (string line in lines)
            {
                List<string> same;
                if (!folds.TryGetValue(line, out same))
                    Console.WriteLine(line);
                else
                    Console.WriteLine(same.Count == 1 ? same[0] : line.Insert(line.IndexOf(' ') + 1, same.Count + " \u00d7 "));
            }
            // The new snapshot replaces the old one, so the next call reports only changes made
            // after this one.
            shown = now;
            order = nowOrder;
        }

        // The line's place is kept under its path without a trailing "(...)": "Terrain/Chunk (0, 16, 0)" goes with "Terrain/Chunk (…)".
        static void Fold(string verb, string path, List<string> lines, Dictionary<string, List<string>> folds)
        {
            // "(Clone)" matches too, so copies of one prefab under a parent fold together. A path
            // without a trailing group is its own key, so objects that share a plain name also
            // fold.
            string key = verb + Regex.Replace(path, @"\([^()/]*\)$", "(\u2026)");
            List<string> same;
            if (!folds.TryGetValue(key, out same))
            {
                folds[key] = same = new List<string>();
                lines.Add(key);
            }
            same.Add(verb + path);
        }

        static void Take(GameObject go, GameObject parent, string prefix, Dictionary<GameObject, Entry> now, List<Entry> nowOrder)
        {
            // An inactive object is skipped together with all of its children, so each of them
            // counts as gone.
            if (!go.activeSelf)
                return;
            Entry e = new Entry();
            e.go = go;
            e.parent = parent;
            e.path = prefix + go.name;
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.enabled)
                e.text = Regex.Replace(label.text ?? "", @"\[[0-9A-Fa-f]{6}\]|\[-\]", "");
            now[go] = e;
            nowOrder.Add(e);
            for (int i = 0; i < go.transform.childCount; i++)
                Take(go.transform.GetChild(i).gameObject, go, e.path + "/", now, nowOrder);
        }
    }
}
