/*
 * Shows a titled notice with the "Notice_appear" clip and, after that clip's length, plays
 * "Notice_disappear".
 */
using UnityEngine;
using UnityEngine.UI;

public class FF_InGameNotice_Notice : MonoBehaviour
{
	private Animator ani = null;
	
	// 텍스트
	public Text txtTitle;
	public Text txtInfo;

	public void Init()
	{
		gameObject.SetActive(false);
	}

	// 알림을 띄워준다.
	public void SetActive(bool _isActive, string _title = "", string _info = "")
	{
		if(_isActive)
		{
			if(null == ani)
			{
				ani = gameObject.GetComponent<Animator>();
			}

			// 알림 텍스트 설정
			txtTitle.text = _title;
			txtInfo.text = _info;
		
			gameObject.SetActive(true);
			ani.Play("Notice_appear");
		
			float aniTime = BF_Util.GetAnimationLength(ani, "Notice_appear");
		
			Invoke("InvokeHide", aniTime);
		}
		else
		{
			// Hiding only plays the disappear clip; the GameObject stays active.
			ani.Play("Notice_disappear");
		}
	}

	private void InvokeHide()
	{
		SetActive(false, string.Empty, string.Empty);
	}
}
