/*
 * Shows one fish at a time on screen, sliding each new fish in from the right and the previous one
 * out to the left. Two TransformGroups take turns through a queue, so an exiting fish can finish
 * its slide on one group while the next fish enters on the other. Setup must run before the first
 * EnterFish, and EnterFish and ExitFish are expected to alternate. Otherwise the queue empties and
 * Dequeue throws. BusyMessage is published around each exit slide. DestroyFish cuts all motion
 * short, returns every spawned fish to the pool and runs Setup again.
 */
using System.Collections.Generic;
using BaseFrame;
using DG.Tweening;
using DorteTor.Data;
using UniRx;
using UnityEngine;

namespace DorteTor
{
    /// <summary>
    /// 수족관 - 물고기 화면 스크롤 제어
    /// </summary>
    public class FishTank_FishScrollViewController : MonoBehaviour
    {
        #region Subs
        
        /// <summary>
        /// Move is the transform that slides along local X. Rotate is the transform the fish is
        /// parented to, and RotateTransform exposes it.
        /// </summary>
        [System.Serializable]
        public class TransformGroup
        {
            /// <summary>
            /// 카메라가 움직이는 트랜스폼
            /// </summary>
            public Transform Move;
		    
            /// <summary>
            /// 물고기를 회전시키는 트랜스폼
            /// </summary>
            public Transform Rotate;
        }

        /// <summary>
        /// Published with true when an exit slide starts, and with false when the slide completes
        /// or DestroyFish runs.
        /// </summary>
        public struct BusyMessage
        {
            public bool IsBusy;

            public BusyMessage(bool isBusy)
            {
                IsBusy = isBusy;
            }
        }
        
        #endregion
        
        #region Fields

        [SerializeField]
        private TransformGroup _first, _second;

        [SerializeField]
        private float _fishMoveDuration = 0.4f;

        private Transform _fishTrans;

        /// <summary>
        /// Holds the groups not currently showing an entering fish. A group goes back into the
        /// queue as soon as its exit begins.
        /// </summary>
        private readonly Queue<TransformGroup> _transformQueue = new Queue<TransformGroup>();
        
        private TransformGroup _currentTransGroup;

        /// <summary>
        /// Keeps each fish that has not been despawned yet, including one that is still sliding
        /// out, so DestroyFish can return all of them to the pool.
        /// </summary>
        private readonly List<Transform> _spawnedFishList = new List<Transform>(2);
		
        /// <summary>
        /// With a 0.4 s duration, an entering fish slides from x = 2 to 0 and an exiting fish from
        /// 0 to -2, each taking 0.4 seconds.
        /// </summary>
        private const float MOVE_DISTANCE = 2;

        private FF_FishAni _fishAni;

        #endregion

        /// <summary>
        /// Returns the Rotate transform of the group that took the most recent EnterFish. It is
        /// null before the first EnterFish.
        /// </summary>
        public Transform RotateTransform => _currentTransGroup.Rotate;

        public void Setup()
        {
            // Refills the queue so that _first is used first and _second next.
            _fishTrans = null;
            _transformQueue.Clear();
            _spawnedFishList.Clear();
            _transformQueue.Enqueue(_first);
            _transformQueue.Enqueue(_second);
        }

        /// <summary>
        /// 물고기 화면에 나타날 때 애니메이션 연출 전용 함수
        /// </summary>
        public void EnterFish(int fishIndex)
        {
            var fishTableData = tb_Fish.Manager.GetItemByIndex(fishIndex);
            
            _fishTrans = BF_PoolManager.Instance.SpawnFish(fishIndex, true);
            _spawnedFishList.Add(_fishTrans);

            _fishAni = _fishTrans.gameObject.AddOrGetComponent<FF_FishAni>();
            _fishAni.SetFishAni(fishTableData.FishType);
            _fishAni.PlayAni(eFishAni.f_swim);
            
            // Reset both transforms, because the group may still hold the offset and rotation from
            // the fish it showed before.
            _currentTransGroup = _transformQueue.Dequeue();
            _currentTransGroup.Move.localPosition = Vector3.zero;
            _currentTransGroup.Rotate.localRotation = Quaternion.identity;
            _fishTrans.SetParentLocalReset(_currentTransGroup.Rotate);

            var col = _fishTrans.GetComponentInChildren<BoxCollider>();
            // Offsets the fish so that its box collider's center lands on Rotate's origin, and
            // rotating Rotate then spins the fish about its body. For example, a collider center
            // of (0, 0.5, 0) with identity rotation places the fish at (0, -0.5, 0).
            _fishTrans.localPosition = col.transform.localRotation * -col.center;
				
            // Jumps the group to x = 2 and then tweens it back to 0.
            _currentTransGroup.Move.SetLocalPositionX(MOVE_DISTANCE);
            _currentTransGroup.Move.DOLocalMoveX(0, _fishMoveDuration);
        }

        public void ExitFish()
        {
            MessageBroker.Default.Publish(new BusyMessage(true));
            
            // Captures the current fish, because the next EnterFish overwrites _fishTrans before
            // this tween completes.
            var tempFish = _fishTrans;
            _currentTransGroup.Move.DOLocalMoveX(-MOVE_DISTANCE, _fishMoveDuration).OnComplete(() =>
            {
                MessageBroker.Default.Publish(new BusyMessage(false));
                
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Fish, tempFish, 0f);
                _spawnedFishList.Remove(tempFish);
            });
			
            // Re-enqueued right away, behind the other group, so the next EnterFish takes the
            // other group while this one is still sliding out.
            _transformQueue.Enqueue(_currentTransGroup);
        }
		
        public void DestroyFish()
        {
            // Killed tweens do not run their OnComplete, so the busy flag is cleared here instead
            // of by ExitFish's callback.
            MessageBroker.Default.Publish(new BusyMessage(false));
            _first.Move.DOKill();
            _second.Move.DOKill();
            
            foreach (var fishTrans in _spawnedFishList)
            {
                BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Fish, fishTrans, 0f);
            }
            _spawnedFishList.Clear();
            // Restores the queue so that the next EnterFish starts again from _first.
            Setup();
        }

        public Collider GetFishCollider()
        {
            // Looks up the first Collider under the most recently entered fish.
            return _fishTrans.GetComponentInChildren<Collider>();
        }
    }
}
