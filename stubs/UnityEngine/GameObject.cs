// Stand-in for UnityEngine.GameObject: components, tag and layer, and active state that drives
// Awake/OnEnable/OnDisable through the engine loop (Engine.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfRaw = true;
        internal bool isAsset, persistent;
        Transform _transform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) => Engine.OnCreated(this);
        internal GameObject(string name, bool raw)
        {
            this.name = name;
            _transform = (Transform)AddComponentRaw(typeof(Transform));
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfRaw;
        public bool activeInHierarchy => !isAsset && !destroyed && activeSelfRaw && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value) return;
            bool before = activeInHierarchy;
            activeSelfRaw = value;
            if (before != activeInHierarchy) Engine.OnActiveChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(_transform is RectTransform)) return ReplaceTransform(new RectTransform());
            var c = AddComponentRaw(type);
            Engine.OnComponentAdded(c);
            return c;
        }

        internal Component AddComponentRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            // Unity's serializer never leaves a script's serialized string, array, list or [Serializable] class null.
            if (type.Assembly != typeof(GameObject).Assembly) JsonUtility.FillDefaults(c);
            c.gameObject = this;
            components.Add(c);
            Engine.Register(c);
            return c;
        }

        // Unity turns a Transform into a RectTransform when a UI component is added.
        internal Transform ReplaceTransform(Transform t)
        {
            var old = _transform;
            t.gameObject = this;
            t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
            var parent = old.parent;
            int index = parent != null ? parent.children.IndexOf(old) : -1;
            if (parent != null) parent.children[index] = t;
            t.parentRaw = parent;
            foreach (var child in old.children) { child.parentRaw = t; t.children.Add(child); }
            components[components.IndexOf(old)] = t;
            old.destroyed = true;
            Engine.Register(t);
            return _transform = t;
        }

        internal Component GetComponentAt(int i) => components[i];

        public T GetComponent<T>()
        {
            foreach (var c in components) if (!c.destroyed && c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public static GameObject FindWithTag(string tag)
        {
            // Unlike Unity, which throws a UnityException for a tag that is not defined, this stub
            // returns null in that case, just as it does for a defined tag that no active object
            // carries.
            foreach (var go in Engine.GameObjects()) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) found |= Engine.Call(mb, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                throw new UnityException($"SendMessage {methodName} has no receiver!");
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
