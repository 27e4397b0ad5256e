/*
 * Starts the lobby scene. Initialize pushes the Lobby_Ui page, then an optional sub page and sub
 * popup read from the "sub_page" and "sub_popup" parameters. Each one is skipped when it is Null,
 * and the popup is pushed after the page.
 */
using BaseFrame;
using UnityEngine;

namespace DorteTor
{
	public class LobbySceneController : SceneController
	{
		public Lobby_Boat boat;
		public FF_RodLobby rod;
		public FF_NPCLobby[] npc;
		public Transform mapParent;
		public Renderer waterRenderer;

		private Transform map;

		public override void Initialize(Parameters parameters)
		{
			base.Initialize(parameters);

			FlowNavigationHelper.PushPage(ePageUi.Lobby_Ui);
			
			var subPage = parameters.GetValueOrDefault<ePageUi>("sub_page", ePageUi.Null);
			var subPopup = parameters.GetValueOrDefault<ePopupUi>("sub_popup", ePopupUi.Null);
            
			if (subPage != ePageUi.Null)
			{
				FlowNavigationHelper.PushPage(subPage);
			}
			
			if (subPopup != ePopupUi.Null)
			{
				FlowNavigationHelper.PushPopup(subPopup);
			}
		}
	}
}
