/*
 * Reads the ongoing master cup from its view model and shows the notice only when there is one.
 * The text is filled only in that case.
 */
using DorteTor;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
	/// <summary>
	/// 상단 알림. 진행 중인 마스터컵이 있으면 그 이름과 "진행 중"을 보인다.
	/// </summary>
	public class NotifyMessage : MonoBehaviour
	{
		[SerializeField] private GameObject masterCupNotify = null;
		[SerializeField] private Text textMasterCup = null;

		public void CheckMasterCupNotify()
		{
			var nowMasterCup = GameIoc.MasterCupViewModel.GetNowMasterCupDesc();
			masterCupNotify.SetActive(nowMasterCup != null);

			if (nowMasterCup != null)
			{
				// The title key is built from the cup type's integer, so each type needs its own
				// MasterCup_Title_ text entry.
				textMasterCup.text = string.Format("{0} {1}",
					BF_Localization.Instance.GetText("MasterCup_Title_" + (int)nowMasterCup.MasterCupType, eTextCategory.MasterCup),
					BF_Localization.Instance.GetText("MasterCup_Ongoing", eTextCategory.MasterCup));
			}
		}
	}
}
