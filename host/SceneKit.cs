// Small helpers for the scene builders: objects, components with their fields set, NGUI buttons and labels.
using System;
using UnityEngine;

namespace Host
{
    public static class SceneKit
    {
        public static GameObject Obj(string name, GameObject parent = null, string tag = null, int layer = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.parent = parent.transform;
            if (tag != null)
                go.tag = tag;
            go.layer = layer;
            return go;
        }

        public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
        {
            T component = go.AddComponent<T>();
            if (set != null)
                set(component);
            return component;
        }

        // A button that sends functionName to target when clicked, the NGUI way.
        public static GameObject Button(string name, GameObject parent, GameObject target, string functionName)
        {
            GameObject go = Obj(name, parent);
            Add<UIButtonMessage>(go, b => { b.target = target; b.functionName = functionName; });
            return go;
        }

        public static UILabel Label(string name, GameObject parent, string text)
        {
            return Add<UILabel>(Obj(name, parent), l => l.text = text);
        }
    }
}
