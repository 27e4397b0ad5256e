/*
 * At start, adds a QuickTap component to this object and registers AAA, which logs a message when
 * onTap fires.
 */
using UnityEngine;
using DG.Tweening;
using BaseFrame;
using HedgehogTeam.EasyTouch;

public class QuickTapTest : MonoBehaviour
{
    QuickTap tap;

    void Start()
    {
        tap = gameObject.AddComponent<QuickTap>();

        tap.onTap = new QuickTap.OnTap();
        tap.onTap.AddListener(AAA);
    }

    public void AAA(Gesture _gesture)
    {
        Debug.Log("aaaaaaaaaaaaaa");
    }
}
