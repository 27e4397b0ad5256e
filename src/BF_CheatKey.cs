using UnityEngine;
using DG.Tweening;
using Stopwatch = System.Diagnostics.Stopwatch;
using BaseFrame;

/// <summary>
/// Placeholder singleton; Init, Start and Update do nothing yet.
/// </summary>
public class BF_CheatKey : BF_Singleton_MonoBehaviour<BF_CheatKey>
{
    // Use this for initialization
    void Start()
    {
    }

    public void Init()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
