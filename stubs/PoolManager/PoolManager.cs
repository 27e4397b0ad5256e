// Stand-in for PoolManager (PathologicalGames): named spawn pools that reuse despawned instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
        /// <summary>Makes a game object "{poolName}Pool" carrying a new SpawnPool, registered under poolName.</summary>
        public SpawnPool Create(string poolName)
        {
            var go = new GameObject(poolName + "Pool");
            var pool = go.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            this[poolName] = pool;
            return pool;
        }
    }

    /// <summary>Instances of one prefab: spawned ones, and despawned ones kept inactive for reuse.</summary>
    public class PrefabPool
    {
        internal readonly Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances;
        public int limitAmount = 100;
        public bool limitFIFO;

        internal SpawnPool spawnPool;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal void Preload()
        {
            while (spawned.Count + despawned.Count < preloadAmount)
            {
                var inst = Instantiate();
                inst.gameObject.SetActive(false);
                despawned.Add(inst);
            }
        }

        /// <summary>A despawned instance, or a new one; null when the limit is reached (FIFO recycles the oldest).</summary>
        internal Transform Take()
        {
            Transform inst;
            if (despawned.Count > 0)
            {
                inst = despawned[0];
                despawned.RemoveAt(0);
            }
            else if (limitInstances && spawned.Count >= limitAmount)
            {
                if (!limitFIFO) return null;
                inst = spawned[0];
                spawnPool.Despawn(inst);
                despawned.Remove(inst);
            }
            else
            {
                inst = Instantiate();
            }
            spawned.Add(inst);
            return inst;
        }

        Transform Instantiate()
        {
            var inst = Object.Instantiate(prefab, spawnPool.group);
            inst.name = prefab.name + (spawned.Count + despawned.Count + 1).ToString("#000");
            return inst;
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

        readonly List<PrefabPool> _prefabPools = new List<PrefabPool>();

        public Transform group
        {
            get { return transform; }
        }

        void Awake()
        {
            if (poolName == "") poolName = name.Replace("Pool", "");
            if (!PoolManager.Pools.ContainsKey(poolName)) PoolManager.Pools.Add(poolName, this);
        }

        void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(poolName, out registered) && registered == this) PoolManager.Pools.Remove(poolName);
        }

        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (GetPrefabPool(prefabPool.prefab) != null) return;
            prefabPool.spawnPool = this;
            _prefabPools.Add(prefabPool);
            prefabs[prefabPool.prefab.name] = prefabPool.prefab;
            prefabPool.Preload();
        }

        PrefabPool GetPrefabPool(Transform prefab)
        {
            foreach (var prefabPool in _prefabPools)
            {
                if (prefabPool.prefab == prefab) return prefabPool;
            }
            return null;
        }

        /// <summary>Spawns under parent (or the pool) at a local position and rotation; keepTransform leaves both as they were.</summary>
        Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent, bool keepTransform)
        {
            var prefabPool = GetPrefabPool(prefab);
            if (prefabPool == null)
            {
                prefabPool = new PrefabPool(prefab) { preloadAmount = 0 };
                CreatePrefabPool(prefabPool);
            }
            var inst = prefabPool.Take();
            if (inst == null) return null;
            inst.SetParent(parent != null ? parent : group, false);
            if (!keepTransform)
            {
                inst.localPosition = pos;
                inst.localRotation = rot;
            }
            inst.gameObject.SetActive(true);
            // Only the instance's own game object gets OnSpawned, with no argument, and likewise
            // OnDespawned in Despawn; PoolManager broadcasts these messages to the children as
            // well and passes the SpawnPool.
            inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, Vector3.zero, Quaternion.identity, null, false);
        }

        public Transform Spawn(GameObject prefab, Transform parent)
        {
            return Spawn(prefab.transform, Vector3.zero, Quaternion.identity, parent, false);
        }

        /// <summary>By prefab name; throws KeyNotFoundException for a name no prefab pool has.</summary>
        public Transform Spawn(string prefabName)
        {
            return Spawn(prefabs[prefabName]);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefabs[prefabName], pos, rot, null, false);
        }

        public Transform Spawn(string prefabName, Vector3 pos, Quaternion rot, Transform parent)
        {
            return Spawn(prefabs[prefabName], pos, rot, parent, false);
        }

        public Transform Spawn(string prefabName, bool keepTransform)
        {
            return Spawn(prefabs[prefabName], Vector3.zero, Quaternion.identity, null, keepTransform);
        }

        public bool IsSpawned(Transform instance)
        {
            return FindSpawner(instance) != null;
        }

        PrefabPool FindSpawner(Transform instance)
        {
            foreach (var prefabPool in _prefabPools)
            {
                if (prefabPool.spawned.Contains(instance)) return prefabPool;
            }
            return null;
        }

        /// <summary>Deactivates the instance and keeps it, under parent or the pool, for the next Spawn.</summary>
        public void Despawn(Transform instance, Transform parent)
        {
            var prefabPool = FindSpawner(instance);
            if (prefabPool == null)
            {
                Debug.LogError(string.Format("SpawnPool {0}: {1} was not spawned by this pool", poolName, instance.name));
                return;
            }
            prefabPool.spawned.Remove(instance);
            prefabPool.despawned.Add(instance);
            instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            instance.SetParent(parent != null ? parent : group, false);
        }

        public void Despawn(Transform instance)
        {
            Despawn(instance, null);
        }

        public void Despawn(Transform instance, float seconds)
        {
            Despawn(instance, seconds, null);
        }

        public void Despawn(Transform instance, float seconds, Transform parent)
        {
            if (seconds <= 0f)
            {
                Despawn(instance, parent);
                return;
            }
            StartCoroutine(DespawnAfter(instance, seconds, parent));
        }

        System.Collections.IEnumerator DespawnAfter(Transform instance, float seconds, Transform parent)
        {
            yield return new WaitForSeconds(seconds);
            if (IsSpawned(instance)) Despawn(instance, parent);
        }
    }
}
