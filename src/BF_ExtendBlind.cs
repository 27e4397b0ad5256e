/*
 * UI element that, at Start, asks the UI manager to stretch its "Blind" sprite over the full
 * screen.
 */
using UnityEngine;
using BaseFrame;

public class BF_ExtendBlind : BaseFrame.IBaseUi
{

    void Awake()
    {
        InitInternalSprite();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    // Use this for initialization
    void Start()
    {
        BF_UiManager.Instance.ExtendScreenFullSize(Sprites["Blind"]);
    }
}
