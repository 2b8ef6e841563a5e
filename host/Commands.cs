// The typed commands: a player's input (click, type, keys, axes, time) and looks at the scene (show, tree).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Run reads one line and acts on its first word. Find, Token, TouchId and Frames are the
    /// helpers its cases share. All, PathOf and Find are public, so other code can locate objects
    /// by the same path rules.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// This usage summary is printed after an unknown command. It mirrors the cases in Run, so
        /// a new case belongs here as well.
        /// </summary>
        public const string List = "click PATH | type PATH TEXT | press KEY|BUTTON | release KEY|BUTTON | axis NAME VALUE | touch PATH|world [X Y] [ID] | drag X Y [PATH|world] [ID] | untouch [ID] | tilt X Y Z | frames N | wait SECONDS | moga connect [0|1]|disconnect | moga key NAME down|up | moga axis NAME VALUE | show PATH | tree [PATH] | scene NAME | quit";

        // Runs one command line; false when the program should end.
        public static bool Run(string line)
        {
            // Surrounding spaces are dropped first, so a blank or whitespace-only line does
            // nothing and keeps the program running.
            line = line.Trim();
            if (line.Length == 0)
                return true;
            // The command is the text up to the first space. rest is everything after it, trimmed,
            // and may itself contain spaces: paths, typed text or axis names.
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            GameObject go;
            switch (command)
            {
                case "quit":
                    return false;
                case "click":
                    // Only an object that exists and is shown can be clicked. A missing or
                    // inactive one gets a message from Find or Shown, and the line is skipped
                    // without running a frame.
                    if ((go = Find(rest)) == null || !Shown(go, rest))
                        return true;
                    UICamera.Click(go);
                    // One frame runs after each input so its effects settle before the next
                    // command. The return value passes on whether a quit was requested during that
                    // frame.
                    return Frames(1);
                case "type":
                    // The path is the first word, in quotes if it has spaces. Everything after it,
                    // spaces included, becomes the label text: type Name My World sets the text to
                    // "My World".
                    string path = Token(ref rest);
                    if ((go = Find(path)) == null)
                        return true;
                    if (!SetText(go, rest))
                    {
                        Console.WriteLine("nothing to type into on " + path);
                        return true;
                    }
                    return Frames(1);
                case "press":
                case "release":
                    bool down = command == "press";
                    KeyCode key;
                    // A name that starts with a letter and parses as a KeyCode is a key; the match
                    // ignores case, so space gives KeyCode.Space. Anything else is passed on as a
                    // button name. That includes Fire1, and digit strings, which Enum.TryParse
                    // would otherwise accept as numeric values.
                    if (rest.Length > 0 && char.IsLetter(rest[0]) && Enum.TryParse<KeyCode>(rest, true, out key))
                        EngineHost.SetKey(key, down);
                    else
                        EngineHost.SetButton(rest, down);
                    // Key, button and axis changes return without running a frame. A following
                    // frames or wait command lets the game see them.
                    return true;
                case "axis":
                    // The value is split off at the last space, so the name may contain spaces:
                    // axis Mouse X 0.5 sets "Mouse X" to 0.5. The invariant culture means the
                    // decimal point is always a dot.
                    int last = rest.LastIndexOf(' ');
                    float value;
                    if (last < 0 || !float.TryParse(rest.Substring(last + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        Console.WriteLine("usage: axis NAME VALUE");
                        return true;
                    }
                    EngineHost.SetAxis(rest.Substring(0, last).Trim(), value);
                    return true;
                case "touch":
                case "drag":
                    // A mouse button or finger (ID) held down on an object (or on the world, where no widget is), and moved while held.
                    string target = command == "touch" ? Token(ref rest) : null;
                    // For touch, the ID is read from the end only when an odd number of words
                    // follow the path. One word means ID alone, three mean X Y ID, and two are
                    // just X Y. An empty rest splits into one empty word, which fails to parse, so
                    // the default ID is used.
                    int id = TouchId(ref rest, command == "touch" && rest.Split(' ').Length % 2 == 1);
                    // Touch sets a position only when X Y are given, while drag always needs them.
                    // Press and Move read Input.mousePosition, so a touch without X Y acts
                    // wherever the pointer already is.
                    if (command == "drag" || rest.Length > 0)
                    {
                        float x, y;
                        if (!float.TryParse(Token(ref rest), NumberStyles.Float, CultureInfo.InvariantCulture, out x) || !float.TryParse(Token(ref rest), NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                        {
                            Console.WriteLine("usage: touch PATH|world [X Y] [ID] / drag X Y [PATH|world] [ID]");
                            return true;
                        }
                        EngineHost.SetMousePosition(new Vector3(x, y, 0));
                    }
                    if (command == "drag")
                    {
                        // Drag takes an integer last word as the ID and what remains as the
                        // target. So drag 10 20 Row 2 moves finger 2 over Row, and drag 10 20
                        // moves the default ID over the world.
                        id = TouchId(ref rest, true);
                        target = rest.Length > 0 ? rest : "world";
                    }
                    // "world" stands for no object (null). Any other target must be found and
                    // shown, or nothing is pressed or moved.
                    go = target == "world" ? null : Find(target);
                    if (target != "world" && (go == null || !Shown(go, target)))
                        return true;
                    Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    if (command == "touch")
                        UICamera.Press(id, go, pos);
                    else
                        UICamera.Move(id, go, pos);
                    // A finger is also one of the device's touches.
                    if (id >= 0 && UICamera.TryGetTouch(id) != null)
                        EngineHost.SetTouch(id, pos, command == "touch" ? TouchPhase.Began : TouchPhase.Moved);
                    return Frames(1);
                case "untouch":
                    // untouch takes an optional trailing ID. A finger UICamera still knows gets an
                    // Ended touch at its last position before it is released. Mouse buttons
                    // (negative IDs) are only released.
                    id = TouchId(ref rest, true);
                    UICamera.MouseOrTouch finger = id >= 0 ? UICamera.TryGetTouch(id) : null;
                    if (finger != null)
                        EngineHost.SetTouch(id, finger.pos, TouchPhase.Ended);
                    UICamera.Release(id);
                    return Frames(1);
                case "tilt":
                    // The device's tilt as its accelerometer reads it (Input.acceleration, in g).
                    string[] g = rest.Split(' ');
                    float gx = 0, gy = 0, gz = 0;
                    // Exactly three numbers are required. Otherwise only the usage is printed and
                    // the acceleration stays as it was. No frame is run either way.
                    if (g.Length != 3 || !float.TryParse(g[0], NumberStyles.Float, CultureInfo.InvariantCulture, out gx) || !float.TryParse(g[1], NumberStyles.Float, CultureInfo.InvariantCulture, out gy)
                        || !float.TryParse(g[2], NumberStyles.Float, CultureInfo.InvariantCulture, out gz))
                        Console.WriteLine("usage: tilt X Y Z");
                    else
                        EngineHost.SetAcceleration(new Vector3(gx, gy, gz));
                    return true;
                case "frames":
                    int n;
                    // frames N runs N steps of 1/30 s. Zero or a negative N runs none.
                    if (!int.TryParse(rest, out n))
                    {
                        Console.WriteLine("usage: frames N");
                        return true;
                    }
                    return Frames(n);
                case "wait":
                    float seconds;
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        Console.WriteLine("usage: wait SECONDS");
                        return true;
                    }
                    // Seconds become frames at the fixed 30 per second that Frames steps, rounded.
                    // wait 1.5 runs 45 frames, and wait 0.01 rounds to 0 and runs none.
                    return Frames((int)Math.Round(seconds * 30));
                case "show":
                    if ((go = Find(rest)) != null)
                        Show(go);
                    return true;
                case "tree":
                    if (rest.Length == 0)
                    {
                        // With no path, every root is printed with its subtree. With a path, only
                        // the subtree of the object Find picks is printed.
                        foreach (GameObject root in EngineHost.Roots())
                            Tree(root, "");
                    }
                    else if ((go = Find(rest)) != null)
                        Tree(go, "");
                    return true;
                case "moga":
                    // The MOGA controller plugged in (version 0 pocket, 1 pro) or pulled out; its keys (KeyEvent's
                    // KEYCODE_ names, without the prefix) held or let go; its sticks (axes X, Y left, Z, RZ right) moved.
                    int version = 0;
                    string[] moga = rest.Split(' ');
                    // The name is resolved by reflection only for three-word forms. key A down
                    // looks up KeyEvent.KEYCODE_A, and axis X 0.5 looks up MogaController.AXIS_X.
                    // An unknown name leaves code null and falls through to the usage line.
                    FieldInfo code = moga.Length == 3 ? (moga[0] == "key" ? typeof(KeyEvent).GetField("KEYCODE_" + moga[1]) : typeof(MogaController).GetField("AXIS_" + moga[1])) : null;
                    if (rest == "disconnect")
                        MogaController.Disconnect();
                    else if (rest.StartsWith("connect") && (rest.Length == 7 || int.TryParse(rest.Substring(7), out version)))
                        MogaController.Connect(version);
                    else if (code != null && moga[0] == "key" && (moga[2] == "down" || moga[2] == "up"))
                        MogaController.SetKey((int)code.GetValue(null), moga[2] == "down");
                    else if (code != null && moga[0] == "axis" && float.TryParse(moga[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        MogaController.SetAxis((int)code.GetValue(null), value);
                    else
                        Console.WriteLine("usage: moga connect [0|1] | moga disconnect | moga key NAME down|up | moga axis X|Y|Z|RZ VALUE");
                    return true;
                case "scene":
                    // A quoted scene name is unquoted first. A frame runs only when Scenes.Load
                    // reports success.
                    if (Scenes.Load(Unquote(rest)))
                        return Frames(1);
                    return true;
                default:
                    Console.WriteLine("unknown command " + command + "; commands: " + List);
                    return true;
            }
        }

        // The mouse button or finger that rest names at its end (named: -1 the left button, -2 the right, 0 and up
        // fingers), else the first finger on a phone, the left button elsewhere.
        static int TouchId(ref string rest, bool named)
        {
            // The ID is the last word, but only when named is set and that word parses as an
            // integer; then it is cut off rest. When rest has no space, all of rest is that word:
            // rest "1" gives ID 1 and leaves rest empty.
            int space = rest.LastIndexOf(' '), id;
            if (!named || !int.TryParse(rest.Substring(space + 1), out id))
                return Input.multiTouchEnabled ? 0 : -1;
            rest = space < 0 ? "" : rest.Substring(0, space).Trim();
            return id;
        }

        // A player reaches only what is shown.
        static bool Shown(GameObject go, string path)
        {
            // activeInHierarchy is false also when any parent is inactive, so a child of a hidden
            // panel counts as not shown.
            if (!go.activeInHierarchy)
                Console.WriteLine(path + " is not shown");
            return go.activeInHierarchy;
        }

        /// <summary>
        /// Advances the engine n fixed steps of 1/30 s and stops early once a quit is requested.
        /// Its result becomes Run's keep-going flag.
        /// </summary>
        static bool Frames(int n)
        {
            for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
                EngineHost.Frame(1f / 30f);
            return !EngineHost.QuitRequested;
        }

        // The first word of rest (or a "quoted" one), leaving the remainder in rest.
        static string Token(ref string rest)
        {
            // A leading quote makes the word end just after the matching quote; otherwise it ends
            // at the first space. With no closing quote or no space, end is 0 or -1 and the word
            // is all of rest. "\"Main Menu\" 10" yields Main Menu and leaves 10.
            int end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) + 1 : rest.IndexOf(' ');
            if (end <= 0)
                end = rest.Length;
            string token = rest.Substring(0, end);
            rest = rest.Substring(end).Trim();
            return Unquote(token);
        }

        static string Unquote(string s)
        {
            // Strips one pair of surrounding quotes. A lone quote character (length 1) stays as it
            // is.
            return s.Length >= 2 && s.StartsWith("\"") && s.EndsWith("\"") ? s.Substring(1, s.Length - 2) : s;
        }

        // The field a player types into: its label's text.
        static bool SetText(GameObject go, string text)
        {
            // Only a UILabel on the object itself is written; children are not searched. So the
            // path must name the label's own object.
            UILabel label = go.GetComponent<UILabel>();
            if (label == null)
                return false;
            label.text = text;
            return true;
        }

        // Every live object, roots in order, children depth first.
        public static List<GameObject> All()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in EngineHost.Roots())
                Collect(root.transform, all);
            return all;
        }

        static void Collect(Transform t, List<GameObject> all)
        {
            // Preorder: each object is added before its children, and children go in index order.
            // This order decides how Find ranks matches.
            all.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
                Collect(t.GetChild(i), all);
        }

        public static string PathOf(GameObject go)
        {
            // Builds the name chain from the root down, joined by slashes. Names that contain
            // slashes are not escaped.
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
                path = t.name + "/" + path;
            return path;
        }

        // A path from a root ("Menu/Main/NewWorld") or its end ("Main/NewWorld", "NewWorld"), shown objects first;
        // "PATH#N" is the Nth of the objects so found (rows of a list share their names).
        public static GameObject Find(string path)
        {
            // The #N suffix counts only when '#' is not the first character and the rest parses.
            // Otherwise n is set back to 1, because a failed TryParse leaves it at 0, and the
            // whole text stays the path.
            path = Unquote(path.Trim());
            int n = 1;
            int hash = path.LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n))
                path = path.Substring(0, hash);
            else
                n = 1;
            List<GameObject> shown = new List<GameObject>();
            List<GameObject> hidden = new List<GameObject>();
            foreach (GameObject go in All())
            {
                string full = PathOf(go);
                // A match is either the full path or a suffix that starts at a slash. So World
                // matches Menu/World but not Menu/NewWorld.
                if (full == path || full.EndsWith("/" + path))
                    (go.activeInHierarchy ? shown : hidden).Add(go);
            }
            // Shown matches come first, then hidden ones, each group in All's order. Row#2 is the
            // second shown Row if at least two are shown. An N out of range, including 0, prints a
            // message and gives null.
            shown.AddRange(hidden);
            if (n < 1 || n > shown.Count)
            {
                Console.WriteLine("no object " + path + (n > 1 ? " #" + n : ""));
                return null;
            }
            return shown[n - 1];
        }

        static void Tree(GameObject go, string indent)
        {
            List<string> types = new List<string>();
            foreach (Component c in go.GetComponents<Component>())
            {
                // Null entries, components whose script can't load, are skipped. Transform is left
                // out because every object has one.
                if (c != null && !(c is Transform))
                    types.Add(c.GetType().Name);
            }
            // "(inactive)" follows activeSelf, the object's own flag. So the children of an
            // inactive object print without it.
            Console.WriteLine(indent + go.name + (types.Count > 0 ? " [" + string.Join(", ", types.ToArray()) + "]" : "") + (go.activeSelf ? "" : " (inactive)"));
            for (int i = 0; i < go.transform.childCount; i++)
                Tree(go.transform.GetChild(i).gameObject, indent + "  ");
        }

        static void Show(GameObject go)
        {
            Console.WriteLine(PathOf(go) + ": active " + go.activeSelf + ", in hierarchy " + go.activeInHierarchy + ", tag " + go.tag + ", layer " + go.layer);
            Console.WriteLine("  position " + go.transform.position + ", local " + go.transform.localPosition + ", rotation " + go.transform.eulerAngles + ", scale " + go.transform.localScale);
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c == null)
                    continue;
                Console.WriteLine("  " + c.GetType().Name);
                if (c is Transform)
                    continue;
                List<Type> levels = new List<Type>();
                // Types are gathered from the component's own type up to, but not including,
                // Component. Each is inserted at the front, so base-class members print first.
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    levels.Insert(0, t);
                // DeclaredOnly lists each level's own public instance members. seen drops a name
                // already printed at a base level, so a member redeclared in a subclass appears
                // once.
                BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                HashSet<string> seen = new HashSet<string>();
                foreach (Type t in levels)
                {
                    foreach (FieldInfo f in t.GetFields(flags))
                    {
                        if (seen.Add(f.Name))
                            Console.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c), true));
                    }
                    foreach (PropertyInfo p in t.GetProperties(flags))
                    {
                        // Indexers and write-only properties are skipped. A getter that throws
                        // prints the exception's type name instead of ending the listing.
                        if (p.GetIndexParameters().Length > 0 || p.GetGetMethod() == null || !seen.Add(p.Name))
                            continue;
                        string value;
                        try
                        {
                            value = Format(p.GetValue(c), true);
                        }
                        catch (TargetInvocationException e)
                        {
                            value = "(" + e.InnerException.GetType().Name + ")";
                        }
                        Console.WriteLine("    " + p.Name + " = " + value);
                    }
                }
            }
        }

        // Simple values as they are, objects by name, lists by their first items.
        static string Format(object value, bool list)
        {
            // A destroyed Unity object compares equal to null through UnityEngine.Object's
            // overloaded ==, so it prints "null" just as a real null does.
            UnityEngine.Object o = value as UnityEngine.Object;
            if (value == null || value is UnityEngine.Object && o == null)
                return "null";
            if (o is Texture)
                return "\"" + o.name + "\" (" + o.GetType().Name + " " + ((Texture)o).width + "x" + ((Texture)o).height + ")";
            if (o is Material)
            {
                List<string> values = new List<string> { "shader " + Format(((Material)o).shader, false), "color " + ((Material)o).color };
                // Properties from EngineHost.Properties follow the shader and color. _Color is
                // skipped so the color is not printed twice. Their values are formatted without
                // list expansion.
                foreach (KeyValuePair<string, object> p in EngineHost.Properties((Material)o))
                {
                    if (p.Key != "_Color")
                        values.Add(p.Key + " " + Format(p.Value, false));
                }
                return "\"" + o.name + "\" (Material: " + string.Join(", ", values.ToArray()) + ")";
            }
            if (o != null)
                return "\"" + o.name + "\" (" + o.GetType().Name + ")";
            if (value is string)
                return "\"" + value + "\"";
            // IFormattable values use the invariant culture, so numbers print with a dot whatever
            // the machine's locale.
            if (value is IFormattable)
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            // Only top-level collections expand, since items are formatted with list false. At
            // most eight items show, then "...". An ICollection adds its count, so a 12-item list
            // prints as [12: a, b, c, d, e, f, g, h, ...]. Strings never get here because they
            // return above.
            if (value is IEnumerable && list)
            {
                List<string> items = new List<string>();
                foreach (object item in (IEnumerable)value)
                {
                    if (items.Count == 8)
                    {
                        items.Add("...");
                        break;
                    }
                    items.Add(Format(item, false));
                }
                string count = value is ICollection ? ((ICollection)value).Count + ": " : "";
                return "[" + count + string.Join(", ", items.ToArray()) + "]";
            }
            return value.ToString();
        }
    }
}
