/*
 * Shows the brake grade. It sets an English label and fetches a message keyed by grade and
 * selected partner index, passes the message to inGame.SetPartnerNotice for 1.5 seconds, and hides
 * this panel after 1 second.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;
using static DorteTor.GameIoc;

public class FF_InGameNotice_BrakeResult : MonoBehaviour
{
	private FF_InGame_Ui inGame = null;

	public Text textResult = null;

	public void Init(FF_InGame_Ui _inGame)
	{
		if(null == inGame)
		{
			inGame = _inGame;
		}
		gameObject.SetActive(false);
	}
	
	public void SetActive(bool _isActive, eBrakeResult _result = eBrakeResult.Miss)
	{
		if(_isActive)
		{
			gameObject.SetActive(true);

			string infoMsg = string.Empty;
			int partnerIndex = PartnerViewModel.GetSelectedPartner().PartnerIndex;
			
			// The notice type is 1 for Good and Perfect; only Miss switches it to 2.
			int noticeType = 1;

			switch(_result)
			{
				case eBrakeResult.Miss:
					textResult.text = BF_Singleton<BF_Localization>.Instance.GetText("OnlyEn_OOPS", eTextCategory.OnlyEn);

					// With partner index 3, the key is "InGame_PartnerNotice_Oops_3".
					infoMsg = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("InGame_PartnerNotice_Oops_{0}", partnerIndex), eTextCategory.InGame);
					noticeType = 2;
					break;

				case eBrakeResult.Good:
					textResult.text = BF_Singleton<BF_Localization>.Instance.GetText("OnlyEn_NICE", eTextCategory.OnlyEn);

					infoMsg = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("InGame_PartnerNotice_Good_{0}", partnerIndex), eTextCategory.InGame);
					break;

				case eBrakeResult.Perfect:
					textResult.text = BF_Singleton<BF_Localization>.Instance.GetText("OnlyEn_COOL", eTextCategory.OnlyEn);
					
					infoMsg = BF_Singleton<BF_Localization>.Instance.GetText(string.Format("InGame_PartnerNotice_Perfect_{0}", partnerIndex), eTextCategory.InGame);
					break;
			}
			
			inGame.SetPartnerNotice(inGame.partnerNoticeParent, infoMsg, noticeType, 1.5f);

			// 1초 뒤 결과 알림을 비활성화 시킨다.
			Invoke("InvokeHide", 1.0f);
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
