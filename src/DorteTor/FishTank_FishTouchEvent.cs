/*
 * Detects touches on fish in the tank and answers each one with a touch animation, a bubble sound
 * and a bubble effect on the UI. Each frame, while touch is enabled and the pointer goes down, it
 * casts a ray from the target camera. A hit on a collider under an FF_FishAni triggers the
 * response. TouchMessage turns this on and off, and the touch subscription is disposed through
 * DisposableManager in OnDestroy.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace DorteTor
{
    public class FishTank_FishTouchEvent : MonoBehaviour
    {
        public struct TouchMessage
        {
            public bool Enable;
        }
		
        [SerializeField]
        private Camera _targetCamera;

        [SerializeField]
        private LayerMask _layerMask;

        /// <summary>
        /// Starts false, so touches are ignored until a TouchMessage with Enable = true arrives.
        /// </summary>
        private bool _isTouchEnable;

        private void Start()
        {
            DisposableManager.Add(this, MessageBroker.Default.Receive<TouchMessage>().Subscribe(msg =>
            {
                _isTouchEnable = msg.Enable;
            }));
			
            Observable.EveryUpdate()
                .Where(_ => _isTouchEnable)
                .Where(_ => InputHelper.GetDown())
                .Select(x => _targetCamera.ScreenPointToRay(InputHelper.GetPosition()))
                .Subscribe(ray =>
                {
                    // The ray reaches up to 10000 units and only hits colliders on _layerMask. A
                    // hit without an FF_FishAni above its collider does nothing.
                    if (Physics.Raycast(ray, out var hit, 10000, _layerMask))
                    {
                        var ani = hit.collider.GetComponentInParent<FF_FishAni>();
						
                        if (ani != null)
                        {
                            ani.PlayAni(eFishAni.f_aqua_touch);
							BF_Singleton<BF_Sound>.Instance.PlayEffect(BF_Enum.eSound.FX_Aqua_Bubble);
							
                            PlayBubbleEffect(InputHelper.GetPosition());
                        }
                    }
                }).AddTo(this);
        }

        private void OnDestroy()
        {
            DisposableManager.Dispose(this);
        }

        private void PlayBubbleEffect(Vector3 touchPos)
        {
            var page = FlowNavigationHelper.GetPageViewController<FishTank_Ui>(ePageUi.FishTank_Ui);
            var canvasCam = page.GetComponentInParent<Canvas>().worldCamera;
            
            // Shifts the screen point by the world-space offset between the target camera and the
            // canvas camera before converting it into the page's parent rectangle.
            var camPos = _targetCamera.transform.position - canvasCam.transform.position;
            var effectPos = touchPos - camPos;
            Vector2 localEffectPos = Vector2.zero;
            
            var rt = page.transform.parent.rectTransform();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, effectPos, canvasCam, out localEffectPos);
            // The spawned bubble is flipped 180 degrees on X and parented to the page's parent
            // RectTransform.
            BF_PoolManager.Instance.SpawnEffect("Effect_FishTouch_Bubble01", 1, localEffectPos, Quaternion.Euler(180, 0, 0), rt);
        }
    }
}
