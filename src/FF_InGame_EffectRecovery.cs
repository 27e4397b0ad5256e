/*
 * Shows a pooled "+N" healing label at the fish info's recovery anchor, lifts it to local Y 20
 * over 0.5 seconds with OutBack and despawns it when the tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BaseFrame;

public class FF_InGame_EffectRecovery : MonoBehaviour
{
    #region Fields
    public Text normal;
    private FF_InGame_Ui inGame;
    #endregion
    #region Methods
    public void Init(FF_InGame_Ui _inGame, int _recovery)
    {
        inGame = _inGame;

        normal.enabled = true;
        normal.text = string.Format("+{0}", _recovery);

        this.transform.SetParent(_inGame.fishInfo.fishRecoveryParent);
        // SetParent keeps the world transform by default, so local position and scale are reset to
        // start at the anchor.
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;

        this.transform.DOLocalMoveY(20, 0.5f).SetEase(Ease.OutBack).OnComplete(OnCompleteAni);
    }

    private void OnCompleteAni()
    {
        BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Effect, this.transform);
    }
    #endregion
}
