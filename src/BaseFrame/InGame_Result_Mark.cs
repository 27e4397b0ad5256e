/*
 * Stretches its object to full screen and shows the given text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
	public class InGame_Result_Mark : MonoBehaviour
	{
		public Text info;

		public void Init(string _info)
		{
			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ExtendScreenFullSize(gameObject);
			info.text = _info;
		}
	}
}
