/*
 * Shows a pooled status damage number, without a sign, at the fish info's status damage anchor,
 * raises it to local Y 10 over 0.5 seconds with OutBack, then despawns it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BaseFrame;

public class FF_InGame_EffectStatusDamage : MonoBehaviour
{
    #region Fields
    public Text txtStatusDamage;
    private FF_InGame_Ui inGame;
    #endregion
    #region Methods
    public void Init(FF_InGame_Ui _inGame, float _fishMaxHp, int _damage)
    {
        inGame = _inGame;
        txtStatusDamage.text = _damage.ToString();
        this.transform.SetParent(_inGame.fishInfo.fishStatusDamageParent);
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;

        // Half the rise of the event and recovery popups, which move to 20.
        this.transform.DOLocalMoveY(10, 0.5f).SetEase(Ease.OutBack).OnComplete(OnCompleteAni);
    }

    private void OnCompleteAni()
    {
        BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Effect, this.transform);
    }
    #endregion
}
