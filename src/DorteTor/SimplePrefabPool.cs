/*
 * Reuses copies of one prefab. Idle copies wait inactive on a stack under the pool parent. Spawn
 * pops one, or instantiates a new one when the stack is empty, and activates it under the given
 * parent. Despawn returns it to the stack. _spawned records what is handed out, so only objects
 * from this pool are taken back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor
{
    /// <summary>
    /// 프리팹 하나의 간단한 풀. 쉬는 복제본은 꺼진 채 poolParent 아래에 있고,
    /// Spawn은 켜서 주어진 부모 아래 맨 끝으로 옮겨 준다 (목록이 Spawn 순서를 따른다).
    /// </summary>
    public class SimplePrefabPool
    {
        private readonly Transform _poolParent;
        private readonly GameObject _prefab;
        private readonly Stack<GameObject> _idle = new Stack<GameObject>();
        private readonly List<GameObject> _spawned = new List<GameObject>();

        public SimplePrefabPool(Transform poolParent, GameObject prefab, int preloadCount)
        {
            _poolParent = poolParent;
            _prefab = prefab;

            for (int i = 0; i < preloadCount; i++)
            {
                _idle.Push(Create());
            }
        }

        public GameObject Spawn(Transform parent)
        {
            var obj = 0 < _idle.Count ? _idle.Pop() : Create();
            obj.transform.SetParent(parent, false);
            obj.transform.SetAsLastSibling();
            obj.SetActive(true);
            _spawned.Add(obj);
            return obj;
        }

        public void Despawn(GameObject obj)
        {
            // An object this pool did not spawn, or one already despawned, is ignored. Despawning
            // the same object twice therefore never pushes it onto the idle stack twice.
            if (!_spawned.Remove(obj)) return;
            obj.SetActive(false);
            obj.transform.SetParent(_poolParent, false);
            _idle.Push(obj);
        }

        public void ForceDespawnAll()
        {
            // The loop walks backwards because Despawn removes each entry from _spawned.
            for (int i = _spawned.Count - 1; i >= 0; i--)
            {
                Despawn(_spawned[i]);
            }
        }

        private GameObject Create()
        {
            var obj = Object.Instantiate(_prefab, _poolParent, false);
            obj.SetActive(false);
            return obj;
        }
    }
}
