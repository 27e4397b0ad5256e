/*
 * Shows the fever total, read from inGame.feverActiveBar at show time, for the length of the
 * "totaldamage" animation.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

public class FF_InGameNotice_FeverResult : MonoBehaviour
{
	private FF_InGame_Ui inGame = null;
	
	private Animator ani = null;
	
	public Text totalDamage = null;
	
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
			
			totalDamage.text = inGame.feverActiveBar.totalDamage.ToString();

			// 애니메이션의 시간을 받아온다.
			float aniTime = BF_Util.GetAnimationLength(ani, "totaldamage");
		
			Invoke("InvokeHide", aniTime);
		}
		else
		{
			gameObject.SetActive(false);
		}

	}
	
	private void InvokeHide()
	{
		// The fever-complete step is handed to inGame with no delay before this panel deactivates.
		inGame.SetInvoke(eCoroutineType.InvokeCompleteFeverResult, 0.0f);
		
		SetActive(false);
	}
}
