// Stand-in for the Unity engine: Application, Time, Debug, PlayerPrefs, Resources, WWW, Screen, SystemInfo and Profiler.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15
    }

    public static class Application
    {
        public static string persistentDataPath { get { return EngineHost.DataPath; } }
        /// <summary>
        /// Settable here and LinuxPlayer by default, unlike Unity, where platform is read-only and
        /// reports the platform that is running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Always true in this stub, unlike Unity, where it is false in the editor outside play
        /// mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.pendingLevel = name;
            Engine.pendingAsync = new AsyncOperation();
            return Engine.pendingAsync;
        }
        public static void Quit()
        {
            PlayerPrefs.Save();
            EngineHost.QuitRequested = true;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Time
    {
        static float t, dt, fixedStep = 0.02f;
        internal static float fixedAccumulator;
        internal static bool inFixed;
        public static float time { get { return inFixed ? fixedTime : t; } }
        // The real clock, which goes on within a frame.
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float deltaTime { get { return inFixed ? fixedStep : dt; } }
        public static float smoothDeltaTime { get; private set; }
        public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }
        public static float fixedTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            dt = step * timeScale;
            t += dt;
            smoothDeltaTime = frameCount == 1 ? dt : smoothDeltaTime + (dt - smoothDeltaTime) * 0.2f;
        }
        internal static void Reset()
        {
            t = dt = fixedAccumulator = 0;
            fixedStep = 0.02f;
            fixedTime = smoothDeltaTime = 0;
            timeScale = 1;
            frameCount = 0;
            inFixed = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine("[Log] " + message); }
        /// <summary>
        /// The context is ignored here; Unity uses it to point the editor at the object.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("[Warning] " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("[Error] " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("[Exception] " + e); }
    }

    // Kept in <DataPath>/PlayerPrefs.txt, one "type<TAB>key<TAB>value" a line; read on first use, written by Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, object>();
                    string file = FilePath;
                    if (File.Exists(file))
                        foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                        {
                            string[] p = line.Split('\t');
                            if (p.Length != 3) continue;
                            string k = Unescape(p[1]), v = Unescape(p[2]);
                            if (p[0] == "i") prefs[k] = int.Parse(v, CultureInfo.InvariantCulture);
                            else if (p[0] == "f") prefs[k] = float.Parse(v, CultureInfo.InvariantCulture);
                            else prefs[k] = v;
                        }
                }
                return prefs;
            }
        }
        static string FilePath { get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt"); } }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
        internal static void Reload() { prefs = null; }

        public static void Save()
        {
            if (prefs == null) return;
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> p in prefs)
            {
                string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                string v = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
                b.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            Directory.CreateDirectory(EngineHost.DataPath);
            File.WriteAllText(FilePath, b.ToString(), Encoding.UTF8);
        }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        public static void DeleteAll() { Prefs.Clear(); }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
    }

    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];
        public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return data; } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] imageTypes = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o;
            if (!registered.TryGetValue(path, out o) && !cache.TryGetValue(path, out o))
            {
                o = LoadFile(path);
                if (o != null) cache[path] = o;
            }
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
        static Object LoadFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(EngineHost.ResourcesPath, path));
            string stem = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, stem + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(f) != stem) continue;
                byte[] bytes = File.ReadAllBytes(f);
                Object o;
                if (Array.IndexOf(imageTypes, Path.GetExtension(f).ToLowerInvariant()) >= 0)
                {
                    Texture2D tex = new Texture2D(0, 0);
                    tex.LoadImage(bytes);
                    o = tex;
                }
                else o = new TextAsset { data = bytes };
                o.name = stem;
                return o;
            }
            return null;
        }
        // An unloaded asset is read anew by a later Load.
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string path in new List<string>(cache.Keys))
                if (ReferenceEquals(cache[path], assetToUnload)) cache.Remove(path);
        }
        /// <summary>
        /// Nothing is unloaded in this stub: the operation comes back already done, unlike Unity,
        /// which frees assets nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
    }

    public sealed class WWWForm
    {
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        public void AddField(string fieldName, string value) { fields[fieldName] = value; }
        /// <summary>
        /// The file name and MIME type are dropped here; Unity sends them with the data.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { fields[fieldName] = contents; }
    }

    // file:// URLs read the file; there is no network, so any other URL answers with an error.
    public sealed class WWW
    {
        byte[] data = new byte[0];
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public byte[] bytes { get { return data; } }
        public string text { get { return new UTF8Encoding(false).GetString(data); } }

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, (byte[])null) { }
        public WWW(string url, byte[] postData)
        {
            if (!url.StartsWith("file://")) { error = "Could not resolve host: no network"; return; }
            string path = Uri.UnescapeDataString(url.Substring(7));
            if (File.Exists(path)) data = File.ReadAllBytes(path);
            else error = "Couldn't open file " + path;
        }
        public void LoadImageIntoTexture(Texture2D tex) { if (error == null) tex.LoadImage(data); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here with a fixed default, unlike Unity, where the screen size is read-only.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 160;
        public static bool lockCursor { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Settable and false by default here, unlike Unity, where it is read-only and reports the
        /// device.
        /// </summary>
        public static bool supportsVibration { get; set; }
    }

    public static class Profiler
    {
        public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }
    }
}
