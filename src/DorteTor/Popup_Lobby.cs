/*
 * A general lobby message box whose buttons depend on ePopupType. ButtonType0 shows only the blind
 * OK with centered text, ButtonType1 has OK without cancel, ButtonType2 has OK and cancel, and
 * ExitPopupType has OK, cancel and a more-games button. Open sets the layout and text. OK runs the
 * did_ok callback before popping, while cancel pops without it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;

namespace DorteTor
{
	public class Popup_Lobby : PopupViewController
    {
		[SerializeField]
		private Button btnBlindCancel;
		[SerializeField]
		private Button btnBlindOk;
		[SerializeField]
		private Text textTitle;
		[SerializeField]
		private Text textInfo;
		[SerializeField]
		private Text textInfoCenter;
        [SerializeField]
        private Button btnCancel;
        [SerializeField]
        private Button btnOk;
		[SerializeField]
		private GameObject btnMoreGame;

		private ePopupType popupType;
        private Action m_didOk;

		public Popup_Lobby()
		{
		}

		public override void OnBackKey()
		{
			// The back key confirms only when there is no cancel choice; otherwise it dismisses
			// without running the callback.
			if(popupType == ePopupType.ButtonType0)
			{
				OnBtnOk();
			}
			else
			{
				OnBtnCancel();
			}
		}

		public void Open(ePopupType _type, string _info, string _title = "", Action _didOk = null)
		{
			popupType = _type;
			// Every button is reset first, so each Open starts from the same layout whatever type
			// was shown before.
			btnBlindCancel.gameObject.SetActive(false);
			btnBlindOk.gameObject.SetActive(false);
			btnMoreGame.gameObject.SetActive(false);
            btnCancel.gameObject.SetActive(true);
		    btnOk.gameObject.SetActive(true);

            textInfo.gameObject.SetActive(_type != ePopupType.ButtonType0);
			textInfoCenter.gameObject.SetActive(_type == ePopupType.ButtonType0);

			m_didOk = _didOk;

            switch (_type)
			{
				case ePopupType.ButtonType0:
					btnCancel.gameObject.SetActive(false);
                    btnOk.gameObject.SetActive(false);
                    btnBlindOk.gameObject.SetActive(true);
					break;
				case ePopupType.ButtonType1:
					btnCancel.gameObject.SetActive(false);		
					btnBlindOk.gameObject.SetActive(true);
					break;
				case ePopupType.ButtonType2:
                    btnBlindCancel.gameObject.SetActive(true);
					break;
				case ePopupType.ExitPopupType:
					btnBlindCancel.gameObject.SetActive(true);
					btnMoreGame.gameObject.SetActive(true);
					break;
			}

            textInfo.text = _info;
			textInfoCenter.text = _info;
			string titleText = string.Empty;

            // Only an empty string, not null, gets the default localized title.
            if (_title == string.Empty)
            {
                titleText = BF_Localization.Instance.GetText("Common_Notify", eTextCategory.Common);
            }
            else
            {
                titleText =  _title;
            }          
          
			textTitle.text = titleText;
            Show();
		}

        public void OnBtnCancel()
        {
            FlowNavigationHelper.Pop(this);
        }

        public void OnBtnOk()
        {
            m_didOk.CallSafe();
            FlowNavigationHelper.Pop(this);
        }

        public void ButtonMoreGame()
        {
            if(MoreManager.Instance.isMoreViewOk())
            {
                // Spawns the more-games UI under the system overlay canvas; a zero sizeDelta makes
                // it fill the area its anchors span.
                GameObject parentObj = GameObject.Find("Canvas (System-Overlay)");
                GameObject moreSceneObj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/0_Pool/UI/MoreSceneUI"));
                                               
                  moreSceneObj.transform.SetParentLocalReset(parentObj.transform);
                  (moreSceneObj.transform as RectTransform).sizeDelta = Vector2.zero;
                  moreSceneObj.SetActive(true);

            }
            else
            {
                // Otherwise a store page opens in the browser.
                string url = null;
                url = "https://play.google.com/store/apps/dev?id=0000000000000000000";
               
               Application.OpenURL(url);
            }
        }
	}
}
