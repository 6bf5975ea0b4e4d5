// Stand-in for UnityEngine.Object: names, Unity's null semantics (a destroyed object equals null),
// Instantiate (a deep copy of a whole hierarchy with references remapped into the copy) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Object
    {
        static int _nextId;
        internal readonly int instanceId = ++_nextId;
        internal bool destroyed;
        string _name = "";

        public string name
        {
            get => this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : _name;
            set { if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value; else _name = value; }
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => instanceId;
        /// <summary>
        /// Unity prints the full type name here, as in "Player (UnityEngine.GameObject)", whereas
        /// this stub prints only the short Name.
        /// </summary>
        public override string ToString() => $"{name} ({GetType().Name})";

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        /// <summary>The object outlives a scene load (Engine.Clear).</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Position and rotation are set only after Instantiate has returned, so anything the
            // clone step starts on the copy still sees the original's place; Unity applies them
            // before the copy's Awake runs.
            var copy = Instantiate(original);
            var t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var go = original as GameObject ?? ((Component)(Object)original).gameObject;
            var clone = Clone(go, parent);
            return original is GameObject ? (T)(Object)clone : (T)(Object)clone.GetComponentAt(go.components.IndexOf((Component)(Object)original));
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, (Transform)null);

        // Copies the hierarchy of 'source', then runs Awake/OnEnable on the copy if it is active.
        static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(source, map);
            root.transform.SetParentRaw(parent);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
            root.name = source.name + "(Clone)";
            Engine.OnCreated(root);
            return root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            go.activeSelfRaw = src.activeSelf;
            map[src] = go;
            foreach (var c in src.components)
            {
                Component copy;
                if (c is Transform t)
                {
                    copy = go.transform;
                    if (t is RectTransform && !(copy is RectTransform)) copy = go.ReplaceTransform(new RectTransform());
                    var ct = (Transform)copy;
                    ct.localPosition = t.localPosition; ct.localRotation = t.localRotation; ct.localScale = t.localScale;
                }
                else copy = go.AddComponentRaw(c.GetType());
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParentRaw((Transform)map[src.transform]);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(Transform) || t == typeof(RectTransform)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Copied(f, t)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        // Unity copies the serialized fields of game scripts; the stand-ins keep their state in plain fields.
        static bool Copied(FieldInfo f, Type declaring)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (declaring.Assembly == typeof(Object).Assembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        internal static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case string _: return value;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // A delegate field is passed to the copy as the same instance here, while Unity
                // does not serialize delegates, so a Unity clone keeps whatever its field
                // initializer gives.
                case Delegate _: return value;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            if (type.IsArray)
            {
                var a = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsValueType && type.Assembly == typeof(Object).Assembly) return value;
            // A reference type without [Serializable], such as a Dictionary, ends up shared by the
            // original and the copy; Unity skips such fields, so its clone holds the field's own
            // initial value.
            if (!type.IsSerializable && !type.IsValueType) return value;
            // The map keeps shared references shared and lets cycles work. Unity's default
            // serializer copies a plain class by value at each field that holds it, and it turns a
            // null field into a new instance.
            if (map.TryGetValue(value, out var done)) return done;
            var result = type.IsValueType ? value : Activator.CreateInstance(type, true);
            if (!type.IsValueType) map[value] = result;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(result, CopyValue(f.GetValue(value), map));
            return result;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Only the constructor runs here, whereas Unity's CreateInstance also calls the new
        /// object's Awake and OnEnable.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
