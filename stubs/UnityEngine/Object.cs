// Stand-in for the Unity engine: UnityEngine.Object (names, null-on-destroy, Instantiate with reference remapping, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static int nextId;
        internal int id = System.Threading.Interlocked.Increment(ref nextId);
        internal bool destroyed;
        string objName = "";

        public Object()
        {
            if (!(this is GameObject) && !(this is Component)) lock (Engine.assets) Engine.assets.Add(this);
        }

        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().Name + ")"; }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return id; }

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(b, null)) return a.destroyed;
            if (ReferenceEquals(a, null)) return b.destroyed;
            return false;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }

        public static Object Instantiate(Object original) { return Engine.Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, true, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t)
        {
            if (Dead(obj)) return;
            Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        public static void DestroyObject(Object obj) { Destroy(obj, 0); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go != null) go.tr.root.gameObject.keep = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || go.asset || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            lock (Engine.assets) foreach (Object o in Engine.assets) if (!o.destroyed && type.IsInstanceOfType(o)) found.Add(o);
            // Typed as the engine's: an array of the type asked for.
            Object[] typed = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(typed);
            return typed;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
        public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }

    // The copying part of Instantiate: Unity's rules for what a copy keeps (serialized fields, references into the copy remapped).
    internal static partial class Engine
    {
        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (src == null)
            {
                Object copy = (Object)MemberwiseCopy.Invoke(original, null);
                copy.id = System.Threading.Interlocked.Increment(ref Object.nextId);
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                if (copy is Material) copy = new Material((Material)original) { name = copy.name };
                lock (assets) assets.Add(copy);
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<Component> made = new List<Component>();
            GameObject root = CopyTree(src, null, map, made);
            root.name = src.name + "(Clone)";
            foreach (Component c in made) CopyFields(c, (Component)map[c], map);
            if (place) { root.tr.position = position; root.tr.rotation = rotation; }
            Activate(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static readonly MethodInfo MemberwiseCopy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> made)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeFlag = src.activeFlag;
            map[src] = go;
            map[src.tr] = go.tr;
            Transform t = go.tr, s = src.tr;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
                made.Add(c);
            }
            foreach (Transform child in s.children.ToArray()) CopyTree(child.gameObject, t, map, made);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is Behaviour) ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) && t.Assembly != typeof(Object).Assembly) continue;
                    object v;
                    if (CopyValue(f.GetValue(from), f.FieldType, map, 0, out v)) f.SetValue(to, v);
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            // Only public fields count here; Unity also serializes non-public fields marked
            // SerializeField, which this copy leaves at the new component's own values.
            return f.IsPublic;
        }

        // Gives the copy of one serialized value; false when Unity would not serialize it (the copy keeps its own initial value).
        static bool CopyValue(object v, Type type, Dictionary<object, object> map, int depth, out object copy)
        {
            copy = v;
            if (typeof(Object).IsAssignableFrom(type))
            {
                object m;
                if (v != null && map.TryGetValue(v, out m)) copy = m;
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || depth > 7) return false;
            // A null reference stays null in this stub's copy; Unity's serializer has no null for
            // a serializable class field, so its copy gets a new default instance.
            if (v == null) return !type.IsValueType;
            if (type.IsArray)
            {
                Array a = (Array)v;
                Type et = type.GetElementType();
                Array n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    if (!CopyValue(a.GetValue(i), et, map, depth + 1, out e)) return false;
                    n.SetValue(e, i);
                }
                copy = n;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList n = (IList)Activator.CreateInstance(type);
                foreach (object o in (IList)v)
                {
                    object e;
                    if (!CopyValue(o, et, map, depth + 1, out e)) return false;
                    n.Add(e);
                }
                copy = n;
                return true;
            }
            if (type.IsValueType && type.Assembly == typeof(Object).Assembly) return true;
            bool serializable = type.IsDefined(typeof(SerializableAttribute), false);
            if (!serializable) return type.IsValueType;
            object c = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type) : Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    object fv;
                    if (CopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out fv)) f.SetValue(c, fv);
                }
            }
            copy = c;
            return true;
        }
    }
}
