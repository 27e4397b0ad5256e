/*
 * Loads pool records into the PathologicalGames pooling library and spawns and despawns instances
 * by category and prefab name. Each category becomes one named spawn pool, created on first use
 * and parented under this object. LoadAsync is a coroutine that loads one record per step, so a
 * caller can report progress. Spawn looks up the category's pool directly, so the matching records
 * must be loaded first. Despawn searches every pool for the one that owns the instance.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace BaseFrame
{
    public class PoolManager : MonoBehaviourSingleton<PoolManager>
    {
        private bool isInited;

        public void Initalize()
        {
        }

        /// <summary>
        /// Yields the number of records loaded so far after each one: three records yield 1, 2 and
        /// 3, and an empty array yields nothing.
        /// </summary>
        public IEnumerator LoadAsync(tbl_pool[] pools)
        {

            int countOfPool = 1;
            foreach (var recotd in pools)
            {
                LoadPool(recotd);
                yield return countOfPool++;
            }
        }

        void LoadPool(tbl_pool poolRecord)
        {
            // The category's spawn pool is created before the prefab is checked, so a record whose
            // resource is missing still leaves an empty pool behind.
            var spawnPool = GetAndCreateSpawnPool(poolRecord.category, poolRecord.bNeedCanvas);

            // A prefab name already pooled in this category is skipped, so the first record for a
            // name wins.
            if (spawnPool.prefabs.ContainsKey(poolRecord.prefabName))
            {
                return;
            }

            // Joined without a separator, so path must carry its own trailing slash.
            var path = poolRecord.path + poolRecord.prefabName;

            var prefab = Resources.Load<Transform>(path);
            if (prefab == null)
            {
                return;
            }

            // Renames the loaded asset so the pool registers it under the record's prefabName,
            // which the ContainsKey check above and Spawn look up.
            prefab.name = poolRecord.prefabName;

            var prefabPool = new PathologicalGames.PrefabPool(prefab)
            {
                preloadAmount = poolRecord.preloadAmount,
                limitInstances = poolRecord.bLimiInstances,
                limitAmount = poolRecord.limitAmount,
                limitFIFO = poolRecord.bLimitFIFO
            };

            spawnPool.CreatePrefabPool(prefabPool);
        }

        PathologicalGames.SpawnPool GetAndCreateSpawnPool(string name, bool isNeedCanvas)
        {
            if (!PathologicalGames.PoolManager.Pools.ContainsKey(name))
            {
                // A new group is moved under this manager at its local origin.
                var group = PathologicalGames.PoolManager.Pools.Create(name);
                group.group.SetParent(transform);
                group.group.localPosition = Vector3.zero;
            }
            return PathologicalGames.PoolManager.Pools[name];
        }

        public Transform Spawn(string category, string prefabName, Transform parent = null)
        {
            var spawnPool = PathologicalGames.PoolManager.Pools[category];
            // Always placed at the world origin with no rotation, under the given parent.
            return spawnPool.Spawn(prefabName, Vector3.zero, Quaternion.identity, parent);
        }

        public T Spawn<T>(string category, string prefabName, Transform parent = null) where T : Component
        {
            var obj = Spawn(category, prefabName, parent);
            // Returns null when the spawned object lacks a T component.
            return obj.GetComponent<T>();
        }

        /// <summary>
        /// Despawn the specified obj and seconds.
        /// </summary>
        /// <param name="inst">Object.</param>
        /// <param name="seconds">Seconds.</param>
        public void Despawn(Transform inst, float seconds = 0.0f)
        {
            // The first pool that reports owning the instance handles it. If no pool owns it,
            // nothing happens.
            foreach (var spawnPool in PathologicalGames.PoolManager.Pools)
            {
                if (spawnPool.Value.IsSpawned(inst))
                {
                    spawnPool.Value.Despawn(inst, seconds);
                    // The parent changes at once, even when seconds delays the despawn.
                    inst.transform.SetParent(spawnPool.Value.transform);
                    return;
                }
            }
        }
    }
}
