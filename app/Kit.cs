// Scene-building helpers for the start: what the Unity editor does when a scene or prefab is made by hand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Kit
{
    /// <summary>A new object under parent (null for a root), with the given components.</summary>
    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (components.Any(IsUi) || parent is RectTransform) go.AddComponent<RectTransform>();
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    public static T Add<T>(Transform parent, string name) where T : Component => Obj(name, parent, typeof(T)).GetComponent<T>();

    static bool IsUi(Type t) => typeof(Graphic).IsAssignableFrom(t) || typeof(Selectable).IsAssignableFrom(t) || t == typeof(CanvasGroup);

    /// <summary>A Button child that calls a handler, as a Button's OnClick bound in the scene.</summary>
    public static Button Button(Transform parent, string name, Action onClick)
    {
        var b = Obj(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (onClick != null) b.onClick.AddListener(() => onClick());
        return b;
    }

    /// <summary>One Button child per public handler method of the component, named after it and bound to it.</summary>
    public static void Buttons(Component c, params string[] methods) => Buttons(c, c.transform, methods);

    /// <summary>Buttons under a panel bound to public handler methods of a component (another object's, as a scene binds them).</summary>
    public static void Buttons(Component c, Transform panel, params string[] methods)
    {
        foreach (var m in methods)
        {
            var info = c.GetType().GetMethod(m, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes)
                       ?? throw new MissingMethodException(c.GetType().Name, m);
            var existing = panel.Find(m);
            var button = existing != null ? existing.GetComponent<Button>() ?? existing.gameObject.AddComponent<Button>() : Button(panel, m, null);
            button.onClick.AddListener(() => info.Invoke(c, null));
        }
    }

    /// <summary>A popup with its Yes and No buttons, named after and bound to their handlers; hidden at first.</summary>
    public static GameObject Popup(GameObject popup, Action yes, Action no)
    {
        Button(popup.transform, yes.Method.Name, yes);
        Button(popup.transform, no.Method.Name, no);
        popup.SetActive(false);
        return popup;
    }

    /// <summary>A serialized field, public or not, set as in the inspector.</summary>
    public static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>Blank art: a named placeholder asset.</summary>
    public static T Art<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    public static T[] Arts<T>(string prefix, int count) where T : UnityEngine.Object, new() =>
        Enumerable.Range(0, count).Select(i => Art<T>(prefix + i)).ToArray();

    public static GameObject[] Children(Transform parent, string prefix, int count, bool active = true)
    {
        var list = Enumerable.Range(0, count).Select(i => Obj(prefix + i, parent)).ToArray();
        foreach (var go in list) go.SetActive(active);
        return list;
    }

    public static T[] Children<T>(Transform parent, string prefix, int count) where T : Component =>
        Enumerable.Range(0, count).Select(i => Add<T>(parent, prefix + i)).ToArray();

    /// <summary>
    /// Fills each unassigned serialized reference field of the component with a child object named after the
    /// field (with the field's component type), or a blank art asset; arrays and data assets are left to the caller.
    /// </summary>
    public static T Fill<T>(T c, params string[] skip) where T : Component
    {
        for (var type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (skip.Contains(f.Name) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                if (f.GetValue(c) is UnityEngine.Object o && o != null) continue;
                var value = Make(f.FieldType, f.Name, c.transform);
                if (value != null) f.SetValue(c, value);
            }
        return c;
    }

    static object Make(Type t, string name, Transform parent)
    {
        if (t == typeof(GameObject)) return Obj(name, parent);
        if (t == typeof(Transform)) return Obj(name, parent).transform;
        if (t == typeof(RectTransform)) return Obj(name, parent, typeof(RectTransform)).transform;
        if (t == typeof(Graphic) || t == typeof(TMP_Text)) t = t == typeof(Graphic) ? typeof(Image) : typeof(TextMeshProUGUI);
        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) return Obj(name, parent, t).GetComponent(t);
        if (t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Texture2D) || t == typeof(Material))
        {
            var art = (UnityEngine.Object)Activator.CreateInstance(t);
            art.name = name;
            return art;
        }
        return null;
    }

    /// <summary>Finds an object by its scene path, e.g. "Canvas/PanelMainMenu/BtnShopCoin".</summary>
    public static Transform Find(string path)
    {
        var parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        foreach (var root in Engine.GameObjects().Where(g => g.transform.parent == null && g.name == parts[0]))
        {
            var t = root.transform;
            foreach (var p in parts.Skip(1))
            {
                t = Child(t, p);
                if (t == null) break;
            }
            if (t != null) return t;
        }
        return null;
    }

    /// <summary>A child by name; "name#2" is the second child of that name (pooled rows share one name).</summary>
    static Transform Child(Transform t, string part)
    {
        var hash = part.LastIndexOf('#');
        if (hash < 0 || !int.TryParse(part.Substring(hash + 1), out var n)) return t.Find(part);
        var name = part.Substring(0, hash);
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.name == name).ElementAtOrDefault(n - 1);
    }

    public static string PathOf(Transform t) => t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
}
