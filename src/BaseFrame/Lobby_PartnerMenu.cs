/*
 * Menu with talk and change buttons for the chosen lobby NPC. SetData binds the NPC and disables
 * the change button if that partner is already selected. On change, a coroutine waits for
 * RequestPartnerChange. If it succeeds, the lobby mark is set and the theme BGM of the newly
 * selected partner starts. Talk does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DorteTor;

namespace BaseFrame
{
	public class Lobby_PartnerMenu : MonoBehaviour
	{
		[SerializeField]
		private LobbyViewController lobby = null;

		[SerializeField]
		private Button _talkButton = null;

		[SerializeField]
		private Button _changeButton = null;
		
		FF_NPCLobby npcLobby					= null;

		void Start()
		{
			_talkButton.onClick.AddListener(() => { OnBtnMenuType(0); });
			_changeButton.onClick.AddListener(() => { OnBtnMenuType(1); });
		}
		
		public void SetActive(bool _isActive)
		{
			gameObject.SetActive(_isActive);
		}
		
		public void SetData(FF_NPCLobby _npcLobby)
		{
			npcLobby = _npcLobby;
			// SetData must run before a button is clicked, since OnBtnMenuType reads npcLobby.
			_changeButton.interactable = !npcLobby.partnerInfo.Selected;
		}
		
		private void OnBtnMenuType(int _btnType)
		{
			switch(_btnType)
			{
				case 0 :    // 대화

					break;
				
				case 1 :	// 바꾸기
					// 기 쓰시는 동료가 아닐경우
					if(!npcLobby.partnerInfo.Selected)
					{
						StartCoroutine(CoChangePartner(npcLobby.partnerInfo.PartnerIndex));
					}
					break;

			}
		}

		System.Collections.IEnumerator CoChangePartner(int partnerIndex)
		{
			var wait = GameIoc.PartnerViewModel.RequestPartnerChange(partnerIndex);
			yield return wait;
			if (wait.IsSuccess())
			{
				lobby.SetPartnerSelectedMark(true);
				BF_Singleton<BF_Sound>.Instance.JustStopNowBgm();
				// Example: a selected partner with index 70002 plays "BGM_Theme_70002".
				BF_Singleton<BF_Sound>.Instance.PlayBgm("BGM_Theme_" + GameIoc.PartnerViewModel.GetSelectedPartner().PartnerIndex);
			}
		}
	}
}
