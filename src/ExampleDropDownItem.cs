/*
 * A drop-down item whose SetItemInfo matches the message the list sends, and its body is empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 아이템
/// </summary>

public class ExampleDropDownItem : MonoBehaviour
{
    public void SetItemInfo(Action _close)
    {
    }
}
