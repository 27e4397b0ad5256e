/*
 * Shows one pooled damage popup near the fish info panel: Init shows a normal or critical number
 * with optional extra damage, or a capped maximum marker, and SetMiss shows a miss image. Each
 * entry point hides the other visuals first, since pooled instances are reused, and the main
 * tween's completion returns the object to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BaseFrame;

public class FF_InGame_EffectDamage : MonoBehaviour
{
    #region Fields - Serialized
    [SerializeField] private Image imageMiss;
    [SerializeField] private Image imageMaxDamage;
    [SerializeField] private Text textNormalDamage;
    [SerializeField] private Text textCriDamage;
    [SerializeField] private Text textAddDamage;
    #endregion
    #region Fields
    private Text damageText;
    private Ease aniEaseType = Ease.OutElastic;
    #endregion
    #region Methods
    public void Init(FF_InGame_Ui _inGame, float _fishMaxHp, int _damage, int _addDamage, bool _isCri)
    {
        textNormalDamage.enabled = false;
        textCriDamage.enabled = false;
        textAddDamage.enabled = false;
        imageMiss.gameObject.SetActive(false);

        var isMax = false;
        // The cap is max HP times the LIMIT_MAX_FISH_DAMAGE global. Example: max HP 1000 and a
        // global of 0.3 give 300; damage 250 plus extra 80 reaches it, so 300 is shown alone with
        // the max image.
        var limitMaxFishDamage = _fishMaxHp * BF_App.Instance.GetGlobal(BF_Enum.eGlobal.LIMIT_MAX_FISH_DAMAGE);
        if (limitMaxFishDamage <= _damage + _addDamage)
        {
            _damage = (int)limitMaxFishDamage;
            _addDamage = 0;
            isMax = true;
        }
        imageMaxDamage.gameObject.SetActive(isMax);
        if (isMax)
        {
            imageMaxDamage.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            // SetUpdate(true) makes these tweens ignore Time.timeScale, so popups keep animating
            // when the game is slowed or paused.
            imageMaxDamage.transform.DOScale(1f, 0.8f).SetUpdate<Tweener>(true).SetEase(aniEaseType);
        }

        if (_isCri)
        {
            textCriDamage.enabled = true;
            textCriDamage.text = _damage.ToString();
            damageText = textCriDamage;
        }
        else
        {
            textNormalDamage.enabled = true;
            textNormalDamage.text = _damage.ToString();
            damageText = textNormalDamage;
        }

        {
            // The shared parent is moved to the info panel first, then this popup sits at a random
            // local offset of about -50 to 50 on x and 0 to 50 on y.
            _inGame.fishDamageParent.position = _inGame.fishInfo.transform.position;
            this.transform.SetParent(_inGame.fishDamageParent);

            var randomPosX = BF_Util.RandomRange(-50, 50);
            var randomPosY = BF_Util.RandomRange(0, 50);
            this.transform.localPosition = new Vector3(randomPosX, randomPosY);
            this.transform.localScale = Vector3.one;
        }

        damageText.transform.localScale = new Vector3(2f, 2f, 1f);
        // Only this 1-second tween despawns; the 0.8-second extra-damage tween has finished by
        // then.
        damageText.transform.DOScale(1f, 1f).SetUpdate<Tweener>(true).SetEase(aniEaseType).OnComplete(OnCompleteAni);

        if (0 < _addDamage)
        {
            textAddDamage.enabled = true;
            textAddDamage.text = _addDamage.ToString();
            textAddDamage.transform.localScale = new Vector3(2f, 2f, 1f);
            textAddDamage.transform.DOScale(1f, 0.8f).SetUpdate<Tweener>(true).SetEase(aniEaseType);
        }
    }

    public void SetMiss(FF_InGame_Ui _inGame)
    {
        imageMaxDamage.gameObject.SetActive(false);
        textNormalDamage.enabled = false;
        textCriDamage.enabled = false;
        textAddDamage.enabled = false;

        {
            _inGame.fishDamageParent.position = _inGame.fishInfo.transform.position;
            this.transform.SetParent(_inGame.fishDamageParent);

            // Unlike Init, the miss popup sits at the parent's origin, and its own 0.8-second
            // tween does the despawn.
            this.transform.localPosition = Vector3.zero;
            this.transform.localScale = Vector3.one;
        }

        imageMiss.gameObject.SetActive(true);
        imageMiss.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        imageMiss.transform.DOScale(1f, 0.8f).SetUpdate<Tweener>(true).SetEase(aniEaseType).OnComplete(OnCompleteAni);
    }

    private void OnCompleteAni()
    {
        BF_PoolManager.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.Effect, this.transform);
    }
    #endregion
}
