// Stand-in for the Unity engine: renderers, meshes, materials, textures, cameras, GUI textures, gizmos, animation: plain holders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled = true;
        // The mesh's bounds (from its vertices) placed by the transform, as the engine computes them.
        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                Bounds b = new Bounds();
                if (f != null && f.sharedMesh != null && f.sharedMesh.vertices.Length > 0)
                {
                    b = new Bounds(f.sharedMesh.vertices[0], Vector3.zero);
                    foreach (Vector3 v in f.sharedMesh.vertices) b.Encapsulate(v);
                }
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))));
            }
        }
        public Material material
        {
            // Gives the renderer's material itself; Unity's getter gives the renderer its own copy
            // on first use, so edits here reach every renderer holding that material.
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        /// <summary>
        /// Only the array is copied here, not the materials; Unity's getter copies each material
        /// for this renderer.
        /// </summary>
        public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
        public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Returns the shared mesh itself; Unity's getter duplicates it for this filter on first
        /// use, so edits here reach every filter sharing it.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public sealed class Mesh : Object
    {
        /// <summary>
        /// A plain field, so writing into the array changes the mesh at once; Unity's getter
        /// returns a copy that takes effect only when assigned back.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public Color32[] colors32 = new Color32[0];
        public int[] triangles = new int[0];
        /// <summary>
        /// Gives zero normals, one per vertex; Unity computes them from the triangles.
        /// </summary>
        public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
        public void Optimize() { }
    }

    public class Shader : Object
    {
        public int maximumLOD = 600;
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        // One shader a name, as the engine has (a new one once the engine is reset).
        public static Shader Find(string name)
        {
            Shader s;
            // Any name gives a shader here; Unity returns null for a name it has no shader for.
            if (!found.TryGetValue(name, out s) || s == null) found[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); }
        T Get<T>(string key, T def) { object v; return props.TryGetValue(key, out v) && v is T ? (T)v : def; }
        public Color color { get { return Get("_Color", Color.white); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetColor(string name, Color c) { props[name] = c; }
        public void SetVector(string name, Vector4 v) { props[name] = v; }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
        public void SetFloat(string name, float f) { props[name] = f; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetMatrix(string name, Matrix4x4 m) { props[name] = m; }
        public void SetTexture(string name, Texture t) { props[name] = t; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 o) { props[name + "_Offset"] = o; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_Offset", Vector2.zero); }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // Pixels are a real array; LoadImage reads only the size from a PNG or JPEG header (no decoding).
    public sealed class Texture2D : Texture
    {
        Color[] pixels = new Color[0];
        public Texture2D(int width, int height) { Resize(width, height); }
        public void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
        /// <summary>
        /// Coordinates outside the texture are dropped here; Unity clamps or repeats them by the
        /// texture's wrap mode.
        /// </summary>
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public void Apply() { }
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                Resize(Big(data, 16), Big(data, 20));
                return true;
            }
            for (int i = 2; data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;)
            {
                if (data[i] != 0xFF) return false;
                byte m = data[i + 1];
                if (m >= 0xC0 && m <= 0xC3) { Resize((data[i + 7] << 8) | data[i + 8], (data[i + 5] << 8) | data[i + 6]); return true; }
                i += 2 + ((data[i + 2] << 8) | data[i + 3]);
            }
            return false;
        }
        static int Big(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

        // Reads the rect of the drawn frame; the renderer stand-in draws nothing, so it reads blank (opaque black).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, new Color(0, 0, 0, 1));
        }

        // A real PNG: 8-bit RGBA rows, top row first (pixel rows count from the bottom), zlib-compressed.
        public byte[] EncodeToPNG()
        {
            MemoryStream rows = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                rows.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    rows.Write(new byte[] { c.r, c.g, c.b, c.a }, 0, 4);
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
                rows.WriteTo(z);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            PngChunk(png, "IHDR", header);
            PngChunk(png, "IDAT", packed.ToArray());
            PngChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void PngChunk(MemoryStream png, string type, byte[] data)
        {
            byte[] typed = new byte[4 + data.Length], number = new byte[4];
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, typed, 0);
            Array.Copy(data, 0, typed, 4, data.Length);
            BigEndian(number, 0, (uint)data.Length);
            png.Write(number, 0, 4);
            png.Write(typed, 0, typed.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            BigEndian(number, 0, ~crc);
            png.Write(number, 0, 4);
        }
        static void BigEndian(byte[] d, int i, uint v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, farClipPlane = 1000;
        /// <summary>
        /// Takes the camera on the first tagged object even when it is disabled; Unity returns the
        /// first enabled camera with the tag.
        /// </summary>
        public static Camera main { get { GameObject go = GameObject.FindWithTag("MainCamera"); return go != null ? go.GetComponent<Camera>() : null; } }
        public static Camera mainCamera { get { return main; } }

        // The perspective ray through a screen point, from the camera's transform, as the engine computes it.
        public Ray ScreenPointToRay(Vector3 p)
        {
            float th = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = Screen.width / (float)Math.Max(1, Screen.height);
            Vector3 v = new Vector3((p.x / Screen.width * 2 - 1) * th * aspect, (p.y / Screen.height * 2 - 1) * th, 1);
            // The ray starts at the camera position here; Unity starts it on the near clip plane.
            return new Ray(transform.position, transform.TransformDirection(v));
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static float fogDensity = 0.01f;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1);
        public static Material skybox;
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length;
    }

    // Holds the clips by name and the one asked to play, which plays for its length (for ever when looping); nothing is animated.
    public class Animation : Behaviour
    {
        public AnimationClip[] clips = new AnimationClip[0];
        public WrapMode wrapMode;
        AnimationClip playing;
        float started;
        public void CrossFade(string name, float fadeLength)
        {
            // Switches at once and ignores fadeLength; Unity blends over that time.
            playing = Array.Find(clips, c => c != null && c.name == name);
            started = Time.time;
            if (playing == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
        }
        public bool IsPlaying(string name)
        {
            return playing != null && playing.name == name && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || Time.time - started < playing.length);
        }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
    }

    // Evaluates as Hermite segments between keys (with the keys' tangents), clamped at the ends.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (t > b.time) continue;
                float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }
}
