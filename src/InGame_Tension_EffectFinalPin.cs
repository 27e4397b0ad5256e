/*
 * Plays the tension final-pin touch effect and hides it again after 0.4 seconds. Init hides both
 * effects.
 */
using UnityEngine;
using BaseFrame;
using DorteTor;

/// <summary>
/// 인게임 텐션 파이널 핀 이펙트 관리.
/// 탁탁 소리와함께 튜닝 묶음 핀이 빙글 도는 듯한 이펙트.
/// </summary>
public class InGame_Tension_EffectFinalPin : MonoBehaviour
{
    /// <summary>
    /// The member names are used as animator state names, so they must match the animator.
    /// </summary>
    private enum eEffectFinalPin
    {
        fx_pin_touch = 0,
        fx_pin_appear,
    }

    [SerializeField]
    private FF_InGameTension tension;
    [SerializeField]
    private Animator effectFinalPinTouch;
    [SerializeField]
    private Animator effectFinalPinAppear;

    public void Init()
    {
        effectFinalPinTouch.gameObject.SetActive(false);
        effectFinalPinAppear.gameObject.SetActive(false);
    }

    public void PlayTouchEffect()
    {
        effectFinalPinTouch.gameObject.SetActive(true);
        effectFinalPinTouch.Play(eEffectFinalPin.fx_pin_touch.ToString());

        // Invoke finds the hide method by name; calling this again before it fires queues another
        // hide.
        Invoke("SetActiveOffTouchEffect", 0.4f);
    }

    private void SetActiveOffTouchEffect()
    {
        effectFinalPinTouch.gameObject.SetActive(false);
    }

}
