/*
 * Plays the fever-time banner and, after the "fevertime" animation's length has passed, raises
 * Fever_start on inGame and hides itself.
 */
using BaseFrame;
using UnityEngine;

public class FF_InGameNotice_FeverTime : MonoBehaviour
{
    private FF_InGame_Ui inGame = null;

    private Animator ani = null;
    
    public void Init(FF_InGame_Ui _inGame)
    {
        if(null == inGame)
        {
            inGame = _inGame;
        }
        gameObject.SetActive(false);
    }

    public void SetActive(bool _isActive)
    {
        if(_isActive)
        {
            if(null == ani)
            {
                ani = gameObject.GetComponent<Animator>();
            }
            gameObject.SetActive(true);

            // 애니메이션의 시간을 받아온다.
            float aniTime = BF_Util.GetAnimationLength(ani, "fevertime");
            
            Invoke("InvokeHide", aniTime);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void InvokeHide()
    {
        // Fever starts only after the banner's animation finishes.
        inGame.SetFightingEvent(eFightingEvent.Fever_start);
        
        SetActive(false);
    }
}
