/*
 * Replays a set of particle systems at random intervals while the object is enabled. OnEnable sets
 * each system's start size to 0.35 and starts RandomStartDelay, replacing any stored coroutine.
 * OnDisable stops the coroutine and every particle system. RandomStartDelay waits a random number
 * of seconds, plays every system, then starts a fresh copy of itself so the cycle keeps going.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class ItemEffectViewController : MonoBehaviour
{
    [SerializeField]
    ParticleSystem[] _particleSys;

    /// <summary>
    /// Holds the running delay coroutine so that it can be stopped on re-enable, on disable, and
    /// when it restarts itself.
    /// </summary>
    IEnumerator coRandomEffectDelay;

    //==============================================================================
    // MonoBehaviour
    //==============================================================================
    void OnEnable()
    {
        // 사이즈 조절
        foreach (ParticleSystem each in _particleSys)
        {
            ParticleSystem.MainModule main = each.main;
            main.startSize = 0.35f;
        }

        //코루틴 동작되고 있으면 종료
        if (null != coRandomEffectDelay)
        {
            // Stopping the stored coroutine before starting a new one keeps only one delay loop
            // running.
            StopCoroutine(coRandomEffectDelay);
            coRandomEffectDelay = null;

            // 5 ~ 15 랜덤 돌아가기
            coRandomEffectDelay = RandomStartDelay();
            StartCoroutine(coRandomEffectDelay);
        }
        //코루틴 생성후 동작
        else
        {
            // 5 ~ 15 랜덤 돌아가기
            coRandomEffectDelay = RandomStartDelay();
            StartCoroutine(coRandomEffectDelay);
        }
    }

    void OnDisable()
    {
        if( null != coRandomEffectDelay )
        {
            StopCoroutine(coRandomEffectDelay);
            coRandomEffectDelay = null;
        }

        // 장착 중인 것들에 대해 particle 꺼주기
        foreach (ParticleSystem ps in _particleSys)
        {
            // Stopping the particles on disable means the effect resumes only after the next
            // random delay.
            ps.Stop();
        }
    }

    //==============================================================================
    // etc
    //==============================================================================

    //********** 5 ~ 15 강화 효과 재생 딜레이 **********
    IEnumerator RandomStartDelay()
    {
        // The delay is whole seconds drawn from BF_Util.RandomRange with bounds 5 and 15.
        int randomSec = BF_Util.RandomRange(5, 15);
        yield return new WaitForSeconds(randomSec);

        foreach (ParticleSystem ps in _particleSys)
        {
            ps.Play();
        }

        // 코루틴 리셋
        StopCoroutine(coRandomEffectDelay);
        coRandomEffectDelay = null;
        // A new iterator is created because a finished IEnumerator cannot be restarted.
        coRandomEffectDelay = RandomStartDelay();
        StartCoroutine(coRandomEffectDelay);
    }
}
