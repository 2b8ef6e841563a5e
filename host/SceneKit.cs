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

        // A slider whose foreground bar runs 200 pixels right from the slider's position.
        public static UISlider Slider(string name, GameObject parent)
        {
            GameObject bar = Obj("Foreground", Obj(name, parent));
            bar.transform.localScale = new Vector3(200, 20, 1);
            return Add<UISlider>(bar.transform.parent.gameObject, s => s.foreground = bar.transform);
        }

        // The block texture and the terrain material (a normal atlas, no specular one) are assets, which outlive a
        // scene: every scene's "Theme" object (the atlas's tiles) shares them.
        static Material terrainMat;
        public static Material Theme(GameObject parent)
        {
            if (terrainMat == null)
            {
                terrainMat = new Material(Shader.Find("Terrain/Blocks")) { name = "Terrain" };
                terrainMat.SetTexture("_MainTex", new Texture2D(256, 256) { name = "Blocks" });
                terrainMat.SetTexture("_NormalAtlas", new Texture2D(256, 256) { name = "Normals" });
            }
            GameObject theme = Obj("Theme", parent);
            Add<AtlasLoader>(theme, a => { a.material = terrainMat; a.HorizontalTextures = 16; a.VerticalTextures = 16; a.Padding = 0.1f; });
            return terrainMat;
        }

        public static UILabel Label(string name, GameObject parent, string text)
        {
            return Add<UILabel>(Obj(name, parent), l => l.text = text);
        }
    }
}
