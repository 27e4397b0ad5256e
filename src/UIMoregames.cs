using UnityEngine;

/// <summary>
/// 더 많은 게임(MoreSceneUI) 화면.
/// </summary>
public class UIMoregames : MonoBehaviour
{
    /// <summary>
    /// 화면을 닫기 전에 캔버스 크기를 기본(1배)으로 돌린다.
    /// </summary>
    public void SetDefaultCanvasScale()
    {
        transform.localScale = Vector3.one;
    }
}
