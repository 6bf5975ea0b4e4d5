// Stand-in for PathologicalGames PoolManager: named pools of reusable instances. A SpawnPool registers
// itself in PoolManager.Pools under its GameObject's name; Spawn reuses a despawned instance of the
// prefab or instantiates one, places it, activates it and returns its Transform; Despawn deactivates the
// instance where it is (the next Spawn moves it under the pool or the given parent).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

        // Like a dictionary: an unknown name (or a pool that has been destroyed) throws KeyNotFoundException.
        public SpawnPool this[string key]
        {
            get
            {
                if (_pools.TryGetValue(key, out var pool) && pool != null) return pool;
                throw new KeyNotFoundException($"No SpawnPool named '{key}' in PoolManager.Pools.");
            }
        }

        internal void Add(string key, SpawnPool pool) => _pools[key] = pool;

        internal void Remove(string key, SpawnPool pool)
        {
            if (_pools.TryGetValue(key, out var p) && ReferenceEquals(p, pool)) _pools.Remove(key);
        }
    }

    public sealed class SpawnPool : MonoBehaviour
    {
        sealed class Instance
        {
            public GameObject prefab;
            public Transform transform;
        }

        [NonSerialized] string _registeredName;
        [NonSerialized] readonly List<Instance> _spawned = new List<Instance>();
        [NonSerialized] readonly List<Instance> _despawned = new List<Instance>();
        [NonSerialized] GameObject _nursery;

        void Awake()
        {
            _registeredName = gameObject.name;
            PoolManager.Pools.Add(_registeredName, this);
        }

        void OnDestroy()
        {
            if (_registeredName != null) PoolManager.Pools.Remove(_registeredName, this);
        }

        public Transform Spawn(GameObject prefab) =>
            prefab == null ? throw new ArgumentException("The prefab to spawn is null.") :
            Spawn(prefab, prefab.transform.position, prefab.transform.rotation, null);

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) => Spawn(prefab, pos, rot, null);

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            if (prefab == null) throw new ArgumentException("The prefab to spawn is null.");
            _despawned.RemoveAll(i => i.transform == null);
            var inst = _despawned.Find(i => ReferenceEquals(i.prefab, prefab));
            if (inst != null) _despawned.Remove(inst);
            else inst = new Instance { prefab = prefab, transform = Create(prefab) };
            _spawned.Add(inst);

            var t = inst.transform;
            t.SetParent(parent != null ? parent : transform, false);
            t.position = pos;
            t.rotation = rot;
            t.gameObject.SetActive(true);
            return t;
        }

        // A new copy is made under an inactive object, so that its Awake and OnEnable run only when it is
        // activated at its place.
        Transform Create(GameObject prefab)
        {
            if (_nursery == null)
            {
                _nursery = new GameObject(name + " (new instances)");
                _nursery.SetActive(false);
                _nursery.transform.SetParent(transform, false);
            }
            var copy = Instantiate(prefab, _nursery.transform);
            copy.SetActive(false);
            return copy.transform;
        }

        public void Despawn(Transform instance)
        {
            if (ReferenceEquals(instance, null)) return;
            var inst = _spawned.Find(i => ReferenceEquals(i.transform, instance));
            if (instance == null)
            {
                // Destroyed while spawned: it is only forgotten.
                if (inst != null) _spawned.Remove(inst);
                return;
            }
            if (inst == null)
            {
                if (!_despawned.Exists(i => ReferenceEquals(i.transform, instance)))
                    Debug.LogWarning($"SpawnPool {name}: {instance.name} was not spawned by this pool; it is only deactivated.");
                instance.gameObject.SetActive(false);
                return;
            }
            _spawned.Remove(inst);
            _despawned.Add(inst);
            instance.gameObject.SetActive(false);
        }

        public void DespawnAll()
        {
            foreach (var inst in _spawned.ToArray()) Despawn(inst.transform);
        }

        public bool IsSpawned(Transform instance) =>
            instance != null && _spawned.Exists(i => ReferenceEquals(i.transform, instance));
    }
}
