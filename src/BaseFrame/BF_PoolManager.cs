using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// Spawns and despawns the pooled objects of tbl_pool. Each row names a prefab (Resources path), its
    /// category and the pool it belongs to (parentName); each pool is a PathologicalGames SpawnPool under one
    /// object kept across scenes. LoadPool (BF_App's loading) makes the pools and preloads the rows'
    /// preloadAmount; a pool is also made on its first spawn.
    /// </summary>
    public class BF_PoolManager : BF_Singleton<BF_PoolManager>
    {
        /// <summary>The tbl_pool categories (tbl_pool.category holds the name).</summary>
        public enum ePoolMgrCategory
        {
            Player,
            FishShoal,
            Fish,
            Object,
            Map,
            Boat,
            Effect,
            Ui,
            Lure,
            Light,
        }

        private const string ROOT_NAME = "BF_PoolManager";

        private GameObject m_root;
        private readonly Dictionary<string, SpawnPool> m_pools = new Dictionary<string, SpawnPool>();
        private readonly Dictionary<int, GameObject> m_prefabs = new Dictionary<int, GameObject>();
        // Every instance out of the pool, with the row it came from (in spawn order per row, for FIFO limits).
        private readonly Dictionary<Transform, int> m_spawned = new Dictionary<Transform, int>();
        private readonly Dictionary<int, List<Transform>> m_spawnedByRow = new Dictionary<int, List<Transform>>();

        /// <summary>Number of instances now out of the pools.</summary>
        public int SpawnedCount { get { return m_spawned.Count; } }

        #region Load
        /// <summary>
        /// Makes a pool for every tbl_pool row and preloads each row's preloadAmount (call after the tables
        /// are loaded). Safe to call again: existing pools are kept.
        /// </summary>
        public void LoadPool()
        {
            EnsureRoot();
            foreach (var row in BF_Singleton<BF_Table>.Instance.GetTblPool().Values)
            {
                if (m_prefabs.ContainsKey(row.index))
                    continue;
                var pool = GetPool(row);
                var prefab = GetPrefab(row);
                if (pool == null || prefab == null)
                    continue;

                // Preload: spawn the amount and give it straight back, so the instances wait in the pool.
                var preloaded = new List<Transform>();
                for (int i = 0; i < row.preloadAmount; i++)
                    preloaded.Add(pool.Spawn(prefab.transform, pool.transform));
                foreach (var inst in preloaded)
                    if (inst != null)
                        pool.Despawn(inst);
            }
        }
        #endregion

        #region Spawn
        /// <summary>Spawns the row of this category whose prefabName is name.</summary>
        public Transform Spawn(ePoolMgrCategory category, string name)
        {
            return Spawn(category, name, null);
        }

        /// <summary>Spawns the row of this category whose prefabName is name, under parent.</summary>
        public Transform Spawn(ePoolMgrCategory category, string name, Transform parent)
        {
            var row = FindRow(category, name);
            if (!row.hasValue)
            {
                Debug.LogError(string.Format("[BF_PoolManager] No tbl_pool row {0}/{1}", category, name));
                return null;
            }
            return SpawnRow(row, parent);
        }

        /// <summary>Spawns the tbl_pool row index (of this category).</summary>
        public Transform Spawn(ePoolMgrCategory category, int index)
        {
            return Spawn(category, index, null);
        }

        public Transform Spawn(ePoolMgrCategory category, int index, Transform parent)
        {
            var row = BF_Singleton<BF_Table>.Instance.GetTblPool(index);
            if (!row.hasValue)
            {
                Debug.LogError(string.Format("[BF_PoolManager] No tbl_pool row {0}", index));
                return null;
            }
            if (row.category != category.ToString())
                Debug.LogWarning(string.Format("[BF_PoolManager] Row {0} is {1}, not {2}", index, row.category, category));
            return SpawnRow(row, parent);
        }

        /// <summary>Spawns by name and hands back the component T of the instance.</summary>
        public T Spawn<T>(ePoolMgrCategory category, string name) where T : Component
        {
            var inst = Spawn(category, name);
            return inst != null ? inst.GetComponent<T>() : null;
        }

        public Transform SpawnFish(int index) { return Spawn(ePoolMgrCategory.Fish, index, null); }
        public Transform SpawnFish(int index, Transform parent) { return Spawn(ePoolMgrCategory.Fish, index, parent); }
        public Transform SpawnLure(int index) { return Spawn(ePoolMgrCategory.Lure, index, null); }
        public Transform SpawnObject(int index) { return Spawn(ePoolMgrCategory.Object, index, null); }
        public Transform SpawnPlayer(int index) { return Spawn(ePoolMgrCategory.Player, index, null); }
        public Transform SpawnMap(int index) { return Spawn(ePoolMgrCategory.Map, index, null); }
        public Transform SpawnLight(int index) { return Spawn(ePoolMgrCategory.Light, index, null); }
        public Transform SpawnBoat(int index) { return Spawn(ePoolMgrCategory.Boat, index, null); }
        public Transform SpawnFishShoal(int index) { return Spawn(ePoolMgrCategory.FishShoal, index, null); }
        public Transform SpawnEffect(string name) { return Spawn(ePoolMgrCategory.Effect, name, null); }
        public Transform SpawnUi(string name, Transform parent) { return Spawn(ePoolMgrCategory.Ui, name, parent); }
        #endregion

        #region Despawn
        /// <summary>Gives an instance back to the pool it came from.</summary>
        public void Despawn(Transform instance)
        {
            Despawn(instance, 0f);
        }

        /// <summary>Gives an instance back after delay seconds.</summary>
        public void Despawn(Transform instance, float delay)
        {
            int index;
            if (instance == null)
            {
                // A destroyed instance (gone with its scene) only leaves the books.
                if (!ReferenceEquals(instance, null) && m_spawned.TryGetValue(instance, out index))
                {
                    m_spawned.Remove(instance);
                    m_spawnedByRow[index].Remove(instance);
                }
                Debug.LogWarning("[BF_PoolManager] Despawn of nothing");
                return;
            }
            if (!m_spawned.TryGetValue(instance, out index))
            {
                Debug.LogWarning(string.Format("[BF_PoolManager] {0} is not spawned from a pool", instance.name));
                return;
            }
            m_spawned.Remove(instance);
            m_spawnedByRow[index].Remove(instance);

            SpawnPool pool;
            if (!m_pools.TryGetValue(PoolName(BF_Singleton<BF_Table>.Instance.GetTblPool(index)), out pool) || pool == null)
                return;
            if (delay > 0f)
                pool.Despawn(instance, delay);
            else
                pool.Despawn(instance);
        }

        public void Despawn(ePoolMgrCategory category, Transform instance)
        {
            Despawn(category, instance, 0f);
        }

        public void Despawn(ePoolMgrCategory category, Transform instance, float delay)
        {
            int index;
            if (instance != null && m_spawned.TryGetValue(instance, out index)
                && BF_Singleton<BF_Table>.Instance.GetTblPool(index).category != category.ToString())
                Debug.LogWarning(string.Format("[BF_PoolManager] {0} is not a {1}", instance.name, category));
            Despawn(instance, delay);
        }

        public void DespawnFish(Transform instance) { Despawn(ePoolMgrCategory.Fish, instance); }
        public void DespawnLure(Transform instance) { Despawn(ePoolMgrCategory.Lure, instance); }
        public void DespawnObject(Transform instance) { Despawn(ePoolMgrCategory.Object, instance); }
        public void DespawnPlayer(Transform instance) { Despawn(ePoolMgrCategory.Player, instance); }
        public void DespawnMap(Transform instance) { Despawn(ePoolMgrCategory.Map, instance); }
        public void DespawnLight(Transform instance) { Despawn(ePoolMgrCategory.Light, instance); }
        public void DespawnBoat(Transform instance) { Despawn(ePoolMgrCategory.Boat, instance); }
        public void DespawnFishShoal(Transform instance) { Despawn(ePoolMgrCategory.FishShoal, instance); }
        public void DespawnUi(Transform instance) { Despawn(ePoolMgrCategory.Ui, instance); }

        /// <summary>Gives back every instance out of the pools.</summary>
        public void DespawnAll()
        {
            foreach (var inst in new List<Transform>(m_spawned.Keys))
                Despawn(inst);
        }

        /// <summary>True while the instance is out of its pool.</summary>
        public bool IsSpawned(Transform instance)
        {
            return instance != null && m_spawned.ContainsKey(instance);
        }
        #endregion

        #region Internal
        private Transform SpawnRow(tbl_pool row, Transform parent)
        {
            EnsureRoot();
            var pool = GetPool(row);
            var prefab = GetPrefab(row);
            if (pool == null || prefab == null)
                return null;

            List<Transform> list;
            if (!m_spawnedByRow.TryGetValue(row.index, out list))
                m_spawnedByRow[row.index] = list = new List<Transform>();
            // A dead instance (destroyed with its scene) no longer counts.
            foreach (var dead in list.FindAll(t => t == null))
                m_spawned.Remove(dead);
            list.RemoveAll(t => t == null);

            if (row.bLimiInstances && row.limitAmount > 0 && list.Count >= row.limitAmount)
            {
                if (!row.bLimitFIFO)
                {
                    Debug.LogWarning(string.Format("[BF_PoolManager] {0}: limit of {1} reached", row.prefabName, row.limitAmount));
                    return null;
                }
                // FIFO: the oldest instance goes back to make room.
                Despawn(list[0]);
            }

            var inst = pool.Spawn(prefab.transform, parent != null ? parent : pool.transform);
            if (inst == null)
                return null;
            inst.gameObject.SetActive(true);
            m_spawned[inst] = row.index;
            list.Add(inst);
            return inst;
        }

        private static tbl_pool FindRow(ePoolMgrCategory category, string name)
        {
            string categoryName = category.ToString();
            foreach (var row in BF_Singleton<BF_Table>.Instance.GetTblPool().Values)
            {
                if (row.category == categoryName && row.prefabName == name)
                    return row;
            }
            return default(tbl_pool);
        }

        private static string PoolName(tbl_pool row)
        {
            return string.IsNullOrEmpty(row.parentName) ? row.category : row.parentName;
        }

        /// <summary>The root object kept across scenes; made again if it was destroyed (e.g. a fresh world).</summary>
        private void EnsureRoot()
        {
            if (m_root != null)
                return;
            m_pools.Clear();
            m_prefabs.Clear();
            m_spawned.Clear();
            m_spawnedByRow.Clear();
            m_root = new GameObject(ROOT_NAME);
            UnityEngine.Object.DontDestroyOnLoad(m_root);
        }

        private SpawnPool GetPool(tbl_pool row)
        {
            string poolName = PoolName(row);
            SpawnPool pool;
            if (m_pools.TryGetValue(poolName, out pool) && pool != null)
                return pool;

            var go = new GameObject(poolName);
            go.transform.SetParent(m_root.transform, false);
            pool = go.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            m_pools[poolName] = pool;
            return pool;
        }

        private GameObject GetPrefab(tbl_pool row)
        {
            GameObject prefab;
            if (m_prefabs.TryGetValue(row.index, out prefab) && prefab != null)
                return prefab;
            prefab = Resources.Load<GameObject>(row.path);
            if (prefab == null)
            {
                Debug.LogError(string.Format("[BF_PoolManager] No prefab at {0}", row.path));
                return null;
            }
            m_prefabs[row.index] = prefab;
            return prefab;
        }
        #endregion
    }
}
