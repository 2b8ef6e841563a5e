// What a screen would show, in words: after each command, the objects shown or hidden and the label texts that changed.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Host
{
    public class ScreenDiff
    {
        class Entry
        {
            public GameObject go;
            public GameObject parent;
            public string path;
            public string text;
        }

        Dictionary<GameObject, Entry> shown = new Dictionary<GameObject, Entry>(ReferenceEqualityComparer.Instance);
        List<Entry> order = new List<Entry>();

        // Prints the changes since the last call.
        public void Print()
        {
            Dictionary<GameObject, Entry> now = new Dictionary<GameObject, Entry>(ReferenceEqualityComparer.Instance);
            List<Entry> nowOrder = new List<Entry>();
            foreach (GameObject root in EngineHost.Roots())
                Take(root, null, "", now, nowOrder);
            foreach (Entry e in nowOrder)
            {
                Entry before;
                bool was = shown.TryGetValue(e.go, out before);
                if (!was && ((object)e.parent == null || shown.ContainsKey(e.parent)))
                    Console.WriteLine("shown " + e.path);
                if (e.text != null && (was ? before.text != e.text : e.text.Length > 0))
                    Console.WriteLine("label " + e.path + ": \"" + e.text + "\"");
            }
            foreach (Entry e in order)
            {
                if (!now.ContainsKey(e.go) && ((object)e.parent == null || now.ContainsKey(e.parent)))
                    Console.WriteLine("hidden " + e.path);
            }
            shown = now;
            order = nowOrder;
        }

        static void Take(GameObject go, GameObject parent, string prefix, Dictionary<GameObject, Entry> now, List<Entry> nowOrder)
        {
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
