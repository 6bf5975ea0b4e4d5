// Stand-in for UnityEngine.Resources: assets by path inside a Resources folder.
// Two kinds of asset: prefabs (and any other Object) that the host builds in code and hands over with Register,
// and data assets (ScriptableObjects and other data classes) kept as JSON files
// <AppContext.BaseDirectory>/Resources/<path>.json, read with JsonUtility into a new instance the first time
// they are loaded (later loads return the same instance, as Unity does). Paths are case-sensitive, '/'-separated,
// without extension. An asset's name is the last part of its path. LoadAll lists registered assets only.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly List<KeyValuePair<string, Object>> _registered = new List<KeyValuePair<string, Object>>();
        static readonly Dictionary<(string, Type), Object> _loaded = new Dictionary<(string, Type), Object>();

        // Host hook: makes 'asset' loadable at 'path' (e.g. "enemy/E1"). A GameObject becomes a prefab asset
        // (Engine.MarkAsset). Registering again at the same path with the same type replaces the earlier asset.
        public static void Register(string path, Object asset)
        {
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("Resources.Register needs a path.", nameof(path));
            if (ReferenceEquals(asset, null)) throw new ArgumentNullException(nameof(asset));
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            var go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (!ReferenceEquals(go, null)) Engine.MarkAsset(go);
            int index = _registered.FindIndex(p => p.Key == path && p.Value.GetType() == asset.GetType());
            var entry = new KeyValuePair<string, Object>(path, asset);
            if (index >= 0) _registered[index] = entry; else _registered.Add(entry);
        }

        public static T Load<T>(string path) where T : Object
        {
            var registered = Registered(path, typeof(T));
            if (registered != null) return (T)registered;
            return (T)LoadData(path, typeof(T));
        }

        // Every registered asset in the folder (given as "items" or "items/") and its subfolders, in registration
        // order; for a Component type, that component of each prefab that has one.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = (path ?? "").TrimEnd('/');
            var result = new List<T>();
            foreach (var entry in _registered)
                if (folder.Length == 0 || entry.Key == folder || entry.Key.StartsWith(folder + "/", StringComparison.Ordinal))
                    if (As(entry.Value, typeof(T)) is T asset) result.Add(asset);
            return result.ToArray();
        }

        // The registered asset at exactly 'path' that is (or, for a prefab and a Component type, has) a 'type'.
        internal static Object Registered(string path, Type type)
        {
            foreach (var entry in _registered)
                if (entry.Key == path && As(entry.Value, type) is Object asset) return asset;
            return null;
        }

        static Object As(Object asset, Type type)
        {
            if (asset == null) return null;
            if (type.IsInstanceOfType(asset)) return asset;
            var go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (go == null) return null;
            if (type == typeof(GameObject)) return go;
            return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        static Object LoadData(string path, Type type)
        {
            if (string.IsNullOrEmpty(path) || type == typeof(Object) || type == typeof(ScriptableObject) || type == typeof(GameObject)
                || typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                return null;
            if (_loaded.TryGetValue((path, type), out var cached) && cached != null) return cached;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) asset = ScriptableObject.CreateInstance(type);
            else if (type.GetConstructor(Type.EmptyTypes) != null) asset = (Object)Activator.CreateInstance(type);
            else return null;
            JsonUtility.Overwrite(File.ReadAllText(file), asset, file);
            JsonUtility.FillDefaults(asset);
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            _loaded[(path, type)] = asset;
            return asset;
        }
    }
}
