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
        // The tbl_pool row of each prefab (an instance's row is found through its pool's prefab).
        private readonly Dictionary<Transform, int> m_rowOfPrefab = new Dictionary<Transform, int>();

        /// <summary>Number of instances now out of the pools.</summary>
        public int SpawnedCount
        {
            get
            {
                int count = 0;
                foreach (var pool in m_pools.Values)
                    if (pool != null)
                        count += pool.Count;
                return count;
            }
        }

        #region Load
        /// <summary>
        /// Makes the pools and a prefab pool for every tbl_pool row, preloading each row's preloadAmount (call
        /// after the tables are loaded). Safe to call again: what exists is kept.
        /// </summary>
        public void LoadPool()
        {
            EnsureRoot();
            foreach (var row in BF_Singleton<BF_Table>.Instance.GetTblPool().Values)
                GetPrefabPool(row);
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
            var pool = FindPool(instance);
            if (pool == null)
            {
                Debug.LogWarning(string.Format("[BF_PoolManager] {0} is not spawned from a pool", instance != null ? instance.name : "null"));
                return;
            }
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
            var pool = FindPool(instance);
            var prefab = pool != null ? pool.GetPrefab(instance) : null;
            int index;
            if (prefab != null && m_rowOfPrefab.TryGetValue(prefab, out index)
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
            foreach (var pool in m_pools.Values)
                if (pool != null)
                    pool.DespawnAll();
        }

        /// <summary>True while the instance is out of its pool.</summary>
        public bool IsSpawned(Transform instance)
        {
            return FindPool(instance) != null;
        }
        #endregion

        #region Internal
        private Transform SpawnRow(tbl_pool row, Transform parent)
        {
            EnsureRoot();
            var prefabPool = GetPrefabPool(row);
            if (prefabPool == null)
                return null;
            // Under parent, else under the pool; a limited row at its limit gives nothing (or its oldest, FIFO).
            var inst = prefabPool.spawnPool.Spawn(prefabPool.prefab, parent);
            if (inst == null)
                Debug.LogWarning(string.Format("[BF_PoolManager] {0}: limit of {1} reached", row.prefabName, row.limitAmount));
            return inst;
        }

        private SpawnPool FindPool(Transform instance)
        {
            if (instance == null)
                return null;
            foreach (var pool in m_pools.Values)
                if (pool != null && pool.IsSpawned(instance))
                    return pool;
            return null;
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
            m_rowOfPrefab.Clear();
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
            pool = PoolManager.Pools.Create(poolName, go);
            m_pools[poolName] = pool;
            return pool;
        }

        /// <summary>The row's prefab pool (prefab from Resources row.path), made with the row's preload and limits.</summary>
        private PrefabPool GetPrefabPool(tbl_pool row)
        {
            var pool = GetPool(row);
            GameObject prefab;
            if (!m_prefabs.TryGetValue(row.index, out prefab) || prefab == null)
            {
                prefab = Resources.Load<GameObject>(row.path);
                if (prefab == null)
                {
                    Debug.LogError(string.Format("[BF_PoolManager] No prefab at {0}", row.path));
                    return null;
                }
                m_prefabs[row.index] = prefab;
                m_rowOfPrefab[prefab.transform] = row.index;
            }

            var prefabPool = pool.GetPrefabPool(prefab.transform);
            if (prefabPool == null)
            {
                prefabPool = new PrefabPool(prefab.transform)
                {
                    preloadAmount = row.preloadAmount,
                    limitInstances = row.bLimiInstances,
                    limitAmount = row.limitAmount,
                    limitFIFO = row.bLimitFIFO,
                };
                pool.CreatePrefabPool(prefabPool);
            }
            return prefabPool;
        }
        #endregion
    }
}
