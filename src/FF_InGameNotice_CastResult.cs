/*
 * Shows the cast grade with its buff text, fetching the Animator on first show, and hides itself
 * once the "cast" animation's length has passed.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

public class FF_InGameNotice_CastResult : MonoBehaviour
{
	private Animator ani = null;
	
	// 캐스팅 팁
	public Text textResult = null;
	public Text textBuffInfo = null;
	
	public void Init()
	{
		gameObject.SetActive(false);
	}

	public void SetActive(bool _isActive, eCastResult _castResult = eCastResult.Miss)
	{
		if(_isActive)
		{
			if(null == ani)
			{
				ani = gameObject.GetComponent<Animator>();
			}
			gameObject.SetActive(true);

			// Miss has no case here, so both texts keep whatever they showed last.
			switch(_castResult)
			{
				case eCastResult.Good:
					textResult.text = BF_Singleton<BF_Localization>.Instance.GetText("OnlyEn_GOOD", eTextCategory.OnlyEn);
					textBuffInfo.text = BF_Singleton<BF_Localization>.Instance.GetText("InGame_CastResult_1", eTextCategory.InGame);
					break;

				case eCastResult.Perfect:
					textResult.text = BF_Singleton<BF_Localization>.Instance.GetText("OnlyEn_PERFECT", eTextCategory.OnlyEn);
					textBuffInfo.text = BF_Singleton<BF_Localization>.Instance.GetText("InGame_CastResult_2", eTextCategory.InGame);
					break;
			}

			float aniTime = BF_Util.GetAnimationLength(ani, "cast");
			
			Invoke("InvokeHide", aniTime);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	private void InvokeHide()
	{
		SetActive(false);
	}
}
