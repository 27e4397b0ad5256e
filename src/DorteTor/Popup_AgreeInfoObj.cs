/*
 * Holds the agreement sections and opens them all at once, loading each section's text from
 * Resources under AgreeData. It hides itself once every section's check mark is on.
 */
using UnityEngine;
using BaseFrame;

namespace DorteTor
{
	public class Popup_AgreeInfoObj : ViewController
	{
		[SerializeField]
		private Popup_AgreeInfoNew[]		agreeInfos;

		string[] titles = { "개인정보취급방침", "이용약관 수집 안내" };
		string[] fileNames = { "agree_person", "agree_use"};

		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}

		public void Open()
		{
			Show (null);
			SetActive (true);
			for (int i = 0; i < agreeInfos.Length; ++i)
			{
				agreeInfos[i].InitScrollContentPos();
				// The section at index i uses titles[i] and fileNames[i], so there can be at most
				// two sections or the lookup goes out of range.
				TextAsset textData = Resources.Load<TextAsset>("AgreeData/" + fileNames[i]);
				agreeInfos [i].Open (titles [i], textData.text);
			}
		}

		public void CheckAllAgree()
		{
			bool allCheck = true;
			for (int i = 0; i < agreeInfos.Length; ++i)
			{
				// Stops at the first unchecked section; with no sections allCheck stays true and
				// the popup hides at once.
				allCheck = agreeInfos [i].IsActiveCheckMark ();
				if (!allCheck)
					break;
			}

			if (allCheck)
				Hide ();
		}
	}
}
