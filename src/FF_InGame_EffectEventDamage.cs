/*
 * Shows a pooled "-N" label at the fish info's recovery anchor, raises it to local Y 20 over half
 * a second with OutBack, then returns it to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BaseFrame;

public class FF_InGame_EffectEventDamage : MonoBehaviour
{
    #region Fields
    public Text normal;
    private FF_InGame_Ui inGame;
    #endregion
    #region Methods
    public void Init(FF_InGame_Ui _inGame, float _fishMaxHp, int _damage)
    {
        inGame = _inGame;

        normal.enabled = true;
        normal.text = string.Format("-{0}", _damage);

        // Shares fishRecoveryParent with the recovery popup, so both start from the same point.
        this.transform.SetParent(_inGame.fishInfo.fishRecoveryParent);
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
