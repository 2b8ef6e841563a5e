// Stand-in for the Unity engine: trigger contacts (OnTriggerEnter/Stay/Exit) between overlapping collider bounds.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static partial class Engine
    {
        static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        // Once a frame: each pair of enabled colliders of active objects, at least one a trigger, whose
        // bounds overlap gets OnTriggerEnter (new), OnTriggerStay (still) or OnTriggerExit (parted or gone) on both objects.
        static void Triggers()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || go.asset || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    Collider k = c as Collider;
                    if (k != null && k.enabled) all.Add(k);
                }
            }
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                        now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            foreach (KeyValuePair<Collider, Collider> p in now)
                Contact(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (KeyValuePair<Collider, Collider> p in touching)
                if (!now.Contains(p)) Contact(p, "OnTriggerExit");
            touching = now;
        }

        static void Contact(KeyValuePair<Collider, Collider> p, string message)
        {
            if (!p.Key.destroyed && !p.Value.destroyed) Send(p.Key.gameObject, message, p.Value);
            if (!p.Key.destroyed && !p.Value.destroyed) Send(p.Value.gameObject, message, p.Key);
        }
    }
}
