// Stand-in for Path-o-logical Games' PoolManager (not PoolManager): SpawnPool keeps a PrefabPool per prefab,
// spawns by reusing a despawned instance or making a new one, and despawns by deactivating the instance under
// the pool. Spawned objects get "OnSpawned"/"OnDespawned" messages (with the pool as argument).
// PoolManager.Pools holds the pools by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>The pools by name.</summary>
    public class SpawnPoolsDict : IEnumerable<KeyValuePair<string, SpawnPool>>
    {
        readonly Dictionary<string, SpawnPool> m_pools = new Dictionary<string, SpawnPool>();

        /// <summary>Makes a GameObject carrying a new pool of this name.</summary>
        public SpawnPool Create(string poolName)
        {
            var go = new GameObject(poolName + "Pool");
            var pool = go.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            Add(pool);
            return pool;
        }

        public SpawnPool Create(string poolName, GameObject owner)
        {
            var pool = owner.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            Add(pool);
            return pool;
        }

        internal void Add(SpawnPool pool)
        {
            Prune();
            if (string.IsNullOrEmpty(pool.poolName)) return;
            if (m_pools.TryGetValue(pool.poolName, out var existing) && existing != null && existing != pool)
            {
                Debug.LogError($"PoolManager: a pool named '{pool.poolName}' already exists");
                return;
            }
            m_pools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            if (pool.poolName != null && m_pools.TryGetValue(pool.poolName, out var p) && ReferenceEquals(p, pool)) m_pools.Remove(pool.poolName);
        }

        // pools destroyed with their scene leave the dictionary
        void Prune() { foreach (var k in m_pools.Where(p => p.Value == null).Select(p => p.Key).ToList()) m_pools.Remove(k); }

        public bool Destroy(string poolName)
        {
            Prune();
            if (!m_pools.TryGetValue(poolName, out var pool)) return false;
            m_pools.Remove(poolName);
            UnityEngine.Object.Destroy(pool.gameObject);
            return true;
        }

        public void DestroyAll()
        {
            foreach (var p in m_pools.Values.ToList()) if (p != null) UnityEngine.Object.Destroy(p.gameObject);
            m_pools.Clear();
        }

        public SpawnPool this[string key]
        {
            get { Prune(); if (m_pools.TryGetValue(key, out var p)) return p; throw new KeyNotFoundException($"PoolManager: no pool named '{key}'"); }
        }
        public bool ContainsKey(string poolName) { Prune(); return m_pools.ContainsKey(poolName); }
        public bool TryGetValue(string poolName, out SpawnPool spawnPool) { Prune(); return m_pools.TryGetValue(poolName, out spawnPool); }
        public int Count { get { Prune(); return m_pools.Count; } }
        public IEnumerator<KeyValuePair<string, SpawnPool>> GetEnumerator() { Prune(); return m_pools.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The prefabs of a pool by name.</summary>
    public class PrefabsDict : IEnumerable<KeyValuePair<string, Transform>>
    {
        readonly Dictionary<string, Transform> m_prefabs = new Dictionary<string, Transform>();
        internal void Add(string name, Transform prefab) => m_prefabs[name] = prefab;
        public Transform this[string key] => m_prefabs.TryGetValue(key, out var p) ? p : throw new KeyNotFoundException($"SpawnPool: no prefab named '{key}'");
        public bool ContainsKey(string prefabName) => m_prefabs.ContainsKey(prefabName);
        public bool TryGetValue(string prefabName, out Transform prefab) => m_prefabs.TryGetValue(prefabName, out prefab);
        public int Count => m_prefabs.Count;
        public ICollection<string> Keys => m_prefabs.Keys;
        public ICollection<Transform> Values => m_prefabs.Values;
        public IEnumerator<KeyValuePair<string, Transform>> GetEnumerator() => m_prefabs.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The instances of one prefab: spawned (in use) and despawned (waiting, inactive).</summary>
    [Serializable]
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances;
        public int limitAmount = 100;
        public bool limitFIFO;
        /// <summary>
        /// In this stub the cull settings are stored but never read, so despawned instances pile up
        /// without limit. In PoolManager, when cullDespawned is set, despawned instances above
        /// cullAbove are destroyed after cullDelay seconds, at most cullMaxPerPass per pass.
        /// </summary>
        public bool cullDespawned;
        public int cullAbove = 50;
        public int cullDelay = 60;
        public int cullMaxPerPass = 5;

        [NonSerialized] public SpawnPool spawnPool;
        [NonSerialized] internal readonly List<Transform> m_spawned = new List<Transform>();
        [NonSerialized] internal readonly List<Transform> m_despawned = new List<Transform>();
        [NonSerialized] bool m_preloaded;
        [NonSerialized] int m_made;

        public PrefabPool() { }
        public PrefabPool(Transform prefab) { this.prefab = prefab; }

        public GameObject prefabGO => prefab != null ? prefab.gameObject : null;
        public List<Transform> spawned => new List<Transform>(m_spawned);
        public List<Transform> despawned => new List<Transform>(m_despawned);
        public int totalCount => m_spawned.Count + m_despawned.Count;
        public bool preloaded => m_preloaded;

        internal void Prune()
        {
            m_spawned.RemoveAll(t => t == null);
            m_despawned.RemoveAll(t => t == null);
        }

        internal void PreloadInstances()
        {
            if (m_preloaded) return;
            m_preloaded = true;
            for (int i = totalCount; i < preloadAmount; i++)
            {
                var inst = MakeInstance(Vector3.zero, Quaternion.identity, spawnPool.group);
                if (inst == null) break;
                inst.gameObject.SetActive(false);
                m_despawned.Add(inst);
            }
        }

        internal Transform SpawnInstance(Vector3 pos, Quaternion rot, Transform parent, bool usePosRot)
        {
            Prune();
            Transform inst;
            if (m_despawned.Count > 0)
            {
                inst = m_despawned[0];
                m_despawned.RemoveAt(0);
            }
            else if (limitInstances && totalCount >= limitAmount)
            {
                if (!limitFIFO || m_spawned.Count == 0) return null;
                // the oldest instance is taken back and handed out again
                inst = m_spawned[0];
                spawnPool.Despawn(inst);
                m_despawned.Remove(inst);
            }
            else
            {
                inst = MakeInstance(pos, rot, parent);
                if (inst == null) return null;
            }
            m_spawned.Add(inst);
            if (parent != null || !spawnPool.dontReparent) inst.SetParent(parent != null ? parent : spawnPool.group, false);
            if (usePosRot) { inst.position = pos; inst.rotation = rot; }
            if (spawnPool.matchPoolScale) inst.localScale = Vector3.one;
            if (spawnPool.matchPoolLayer) inst.gameObject.layer = spawnPool.gameObject.layer;
            inst.gameObject.SetActive(true);
            return inst;
        }

        Transform MakeInstance(Vector3 pos, Quaternion rot, Transform parent)
        {
            if (prefab == null) { Debug.LogError("SpawnPool: a PrefabPool has no prefab"); return null; }
            var go = UnityEngine.Object.Instantiate(prefab.gameObject, parent != null ? parent : spawnPool.group);
            m_made++;
            go.name = prefab.name + m_made.ToString("000");
            go.transform.localPosition = pos;
            go.transform.localRotation = rot;
            return go.transform;
        }

        internal bool DespawnInstance(Transform inst)
        {
            if (!m_spawned.Remove(inst)) return false;
            m_despawned.Add(inst);
            return true;
        }

        internal void DestroyAll()
        {
            foreach (var t in m_spawned.Concat(m_despawned).ToList()) if (t != null) UnityEngine.Object.Destroy(t.gameObject);
            m_spawned.Clear();
            m_despawned.Clear();
        }
    }

    /// <summary>A pool of reusable instances, kept under this object.</summary>
    public class SpawnPool : MonoBehaviour, IEnumerable<Transform>
    {
        public string poolName = "";
        public bool matchPoolScale;
        public bool matchPoolLayer;
        public bool dontReparent;
        public bool dontDestroyOnLoad;
        public bool logMessages;
        /// <summary>
        /// This stub never reads this value. PoolManager uses it as the longest time it waits on a
        /// spawned particle system before despawning it anyway.
        /// </summary>
        public float maxParticleDespawnTime = 300;
        /// <summary>Prefabs set up in the inspector (the view file), preloaded at Awake.</summary>
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

        [NonSerialized] readonly List<PrefabPool> m_prefabPools = new List<PrefabPool>();
        [NonSerialized] readonly List<Transform> m_spawned = new List<Transform>();
        [NonSerialized] readonly List<(Transform inst, float at, Transform parent)> m_timed = new List<(Transform, float, Transform)>();
        [NonSerialized] public readonly PrefabsDict prefabs = new PrefabsDict();

        public Transform group => transform;
        public List<PrefabPool> prefabPools => new List<PrefabPool>(m_prefabPools);

        void Awake()
        {
            if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = gameObject.name.Replace("Pool", "").Replace("(Clone)", "");
            }
            foreach (var opt in _perPrefabPoolOptions)
                if (opt != null && opt.prefab != null) CreatePrefabPool(opt);
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
            m_spawned.Clear();
        }

        void Update()
        {
            // despawns asked for with a delay
            foreach (var d in m_timed.ToList())
                if (d.inst == null) m_timed.Remove(d);
                else if (Time.time >= d.at) { m_timed.Remove(d); Despawn(d.inst, d.parent); }
        }

        // ---- prefab pools ----
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (prefabPool?.prefab == null) return;
            if (GetPrefabPool(prefabPool.prefab) != null) return;
            prefabPool.spawnPool = this;
            m_prefabPools.Add(prefabPool);
            prefabs.Add(prefabPool.prefab.name, prefabPool.prefab);
            prefabPool.PreloadInstances();
        }

        public PrefabPool GetPrefabPool(Transform prefab) => prefab == null ? null : m_prefabPools.FirstOrDefault(p => p.prefab == prefab);
        public PrefabPool GetPrefabPool(GameObject prefab) => prefab == null ? null : GetPrefabPool(prefab.transform);
        public Transform GetPrefab(Transform instance) => m_prefabPools.FirstOrDefault(p => p.m_spawned.Contains(instance) || p.m_despawned.Contains(instance))?.prefab;
        public GameObject GetPrefab(GameObject instance) => instance == null ? null : GetPrefab(instance.transform)?.gameObject;

        PrefabPool PoolFor(Transform prefab)
        {
            var pp = GetPrefabPool(prefab);
            if (pp != null) return pp;
            pp = new PrefabPool(prefab) { preloadAmount = 0 };
            CreatePrefabPool(pp);
            return pp;
        }

        /// <summary>Takes an existing instance into the pool (spawned, or despawned at once).</summary>
        public void Add(Transform instance, string prefabName, bool despawn, bool parent)
        {
            var pp = m_prefabPools.FirstOrDefault(p => p.prefab != null && p.prefab.name == prefabName);
            if (pp == null) { Debug.LogError($"SpawnPool {poolName}: no prefab pool named '{prefabName}'"); return; }
            if (parent) instance.SetParent(group, false);
            pp.m_spawned.Add(instance);
            m_spawned.Add(instance);
            if (despawn) Despawn(instance);
        }

        // ---- spawn ----
        public Transform Spawn(Transform prefab) => SpawnCore(prefab, Vector3.zero, Quaternion.identity, null, false);
        public Transform Spawn(Transform prefab, Transform parent) => SpawnCore(prefab, Vector3.zero, Quaternion.identity, parent, false);
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) => SpawnCore(prefab, pos, rot, null, true);
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent) => SpawnCore(prefab, pos, rot, parent, true);
        public Transform Spawn(GameObject prefab) => Spawn(prefab != null ? prefab.transform : null);
        public Transform Spawn(GameObject prefab, Transform parent) => Spawn(prefab != null ? prefab.transform : null, parent);
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot) => Spawn(prefab != null ? prefab.transform : null, pos, rot);
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot, Transform parent) => Spawn(prefab != null ? prefab.transform : null, pos, rot, parent);
        public Transform Spawn(string prefabName) => Spawn(NamedPrefab(prefabName));
        public Transform Spawn(string prefabName, Transform parent) => Spawn(NamedPrefab(prefabName), parent);
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot) => Spawn(NamedPrefab(prefabName), pos, rot);
        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent) => Spawn(NamedPrefab(prefabName), pos, rot, parent);
        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot) => Spawn(prefab, pos, rot, null);
        /// <summary>
        /// This stub only plays the spawned particle system, and it stays spawned until Despawn is
        /// called. PoolManager also despawns it by itself once its particles have died out.
        /// </summary>
        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            var inst = SpawnCore(prefab != null ? prefab.transform : null, pos, rot, parent, true);
            var ps = inst != null ? inst.GetComponent<ParticleSystem>() : null;
            ps?.Play(true);
            return ps;
        }
        public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot) => Spawn(prefab, pos, rot, null);
        /// <summary>
        /// This stub only plays the spawned audio source, and it stays spawned until Despawn is
        /// called. PoolManager also despawns it by itself once it stops playing.
        /// </summary>
        public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            var inst = SpawnCore(prefab != null ? prefab.transform : null, pos, rot, parent, true);
            var src = inst != null ? inst.GetComponent<AudioSource>() : null;
            src?.Play();
            return src;
        }

        Transform NamedPrefab(string prefabName)
        {
            if (prefabs.TryGetValue(prefabName, out var p)) return p;
            Debug.LogError($"SpawnPool {poolName}: no prefab named '{prefabName}'");
            return null;
        }

        Transform SpawnCore(Transform prefab, Vector3 pos, Quaternion rot, Transform parent, bool usePosRot)
        {
            if (prefab == null) return null;
            var inst = PoolFor(prefab).SpawnInstance(pos, rot, parent, usePosRot);
            if (inst == null) return null;
            m_spawned.Add(inst);
            if (logMessages) Debug.Log($"SpawnPool {poolName}: spawned {inst.name}");
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        // ---- despawn ----
        public void Despawn(Transform instance) => Despawn(instance, (Transform)null);
        public void Despawn(Transform instance, Transform parent)
        {
            if (instance == null) return;
            var pp = m_prefabPools.FirstOrDefault(p => p.m_spawned.Contains(instance));
            if (pp == null) { Debug.LogError($"SpawnPool {poolName}: {instance.name} was not spawned by this pool"); return; }
            m_spawned.Remove(instance);
            m_timed.RemoveAll(d => d.inst == instance);
            pp.DespawnInstance(instance);
            if (logMessages) Debug.Log($"SpawnPool {poolName}: despawned {instance.name}");
            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            if (parent != null) instance.SetParent(parent, false);
            else if (!dontReparent) instance.SetParent(group, false);
            instance.gameObject.SetActive(false);
        }
        public void Despawn(Transform instance, float seconds) => Despawn(instance, seconds, null);
        public void Despawn(Transform instance, float seconds, Transform parent)
        {
            if (instance == null) return;
            if (seconds <= 0) { Despawn(instance, parent); return; }
            m_timed.RemoveAll(d => d.inst == instance);
            m_timed.Add((instance, Time.time + seconds, parent));
        }

        public void DespawnAll()
        {
            foreach (var t in m_spawned.ToList()) Despawn(t);
        }

        public bool IsSpawned(Transform instance) => instance != null && m_spawned.Contains(instance);

        // ---- the spawned instances as a list ----
        public int Count { get { m_spawned.RemoveAll(t => t == null); return m_spawned.Count; } }
        public Transform this[int index] => m_spawned[index];
        public bool Contains(Transform item) => m_spawned.Contains(item);
        public IEnumerator<Transform> GetEnumerator() => m_spawned.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => $"SpawnPool {poolName}: {string.Join(", ", m_spawned.Select(t => t.name))}";
    }
}
