/*
 * Static shortcuts for showing popups: each method pushes a view through
 * DorteTor.FlowNavigationHelper and at once hands it the text, type and callbacks it shows. System
 * views are looked up by a name string such as "Popup", and popups by an ePopupUi value. Nothing
 * is stored here, so every call pushes a new entry, and only OpenTest gives the caller the pushed
 * popup back.
 */
using UnityEngine;

using DorteTor.Service.Param;
using System.Collections.Generic;

namespace BaseFrame
{
	public static class BF_PopupManager
	{
		/// <summary>
		/// Works like Open with the back key left unlocked, but returns the pushed popup so the
		/// caller can keep working with it.
		/// </summary>
		public static BasePopup OpenTest(ePopupType _type, string _info, string _title = "", System.Action _didOk = null)
		{
			BasePopup popup = DorteTor.FlowNavigationHelper.PushSystem<BasePopup>("Popup");
			popup.Open(_type, _info, _title, _didOk, false);
			return popup;
		}

		/// <summary>
		/// _isLockBackKey goes straight to BasePopup.Open; _didOk defaults to null, so the popup
		/// can be opened with no confirm callback.
		/// </summary>
		public static void Open(ePopupType _type, string _info, string _title = "", System.Action _didOk = null, bool _isLockBackKey = false)
		{
			BasePopup popup = DorteTor.FlowNavigationHelper.PushSystem<BasePopup>("Popup");
			popup.Open(_type, _info, _title, _didOk, _isLockBackKey);
		}

		/// <summary>
		/// Uses the separate "Popup_2did" system view, which takes the cancel action before the ok
		/// action; both are System.Action, so swapping them still compiles.
		/// </summary>
		public static void Open2did(ePopupType _type, string _info, string _title = "", System.Action _didCancel = null, System.Action _didOk = null, bool _isLockBackKey = false)
		{
			Popup_2did popup = DorteTor.FlowNavigationHelper.PushSystem<Popup_2did>("Popup_2did");
			popup.Open2did(_type, _info, _title, _didCancel, _didOk, _isLockBackKey);
		}

		public static void OpenPopupLobby( ePopupType _type, string _info, string _title = "", System.Action _didOk = null )
		{
			DorteTor.Popup_Lobby popup = DorteTor.FlowNavigationHelper.PushPopup<DorteTor.Popup_Lobby>(DorteTor.ePopupUi.Popup_Lobby);
			popup.Open( _type, _info, _title, _didOk );
		}

		/// <summary>
		/// Calls the BasePopup.Open overload that takes the extra _textOk string between the title
		/// and the callback.
		/// </summary>
		public static void OpenOkText(ePopupType _type, string _info, string _title = "", string _textOk = "", System.Action _didOk = null, bool _isLockBackKey = false)
		{
			BasePopup popup = DorteTor.FlowNavigationHelper.PushSystem<BasePopup>("Popup");
			popup.Open(_type, _info, _title, _textOk, _didOk, _isLockBackKey);
		}

		public static void OpenLandingFishHandleResult(string _info, string _title, DorteTor.eLandingFishHandleType _fishHandleType, int _price, System.Action _didOk)
		{
			DorteTor.Popup_LandingFishHandleResult popup = DorteTor.FlowNavigationHelper.PushPopup<DorteTor.Popup_LandingFishHandleResult>(DorteTor.ePopupUi.Popup_LandingFishHandleResult);
			popup.Open(_info, _title, _fishHandleType, _price, _didOk);
		}

		public static void PopupPlayerLevelUp(int _oldPlayerLevel, System.Action _did = null)
		{
			DorteTor.Popup_LevelUp popup = DorteTor.FlowNavigationHelper.PushPopup<DorteTor.Popup_LevelUp>(DorteTor.ePopupUi.Popup_LevelUp);
			popup.Open(_oldPlayerLevel, _did);
		}

		public static void PopupPartnerLevelUp(System.Action _did = null)
		{
			DorteTor.Popup_PartnerLevelUp popup = DorteTor.FlowNavigationHelper.PushPopup<DorteTor.Popup_PartnerLevelUp>(DorteTor.ePopupUi.Popup_PartnerLevelUp);
			popup.Open(_did);
		}

		public static void PopupMissionRewardReceiveNotify(
			Player recv_player,
			Currency recv_currencies, 
			List<Item> items, 
			List<PartnerInven> partnerInvens, 
			List<Gift> gifts, 
			int exp,
			List<SupplyBox> supplyBoxes, 
			System.Action _did = null)
		{
			// The ok callback goes in through the navigation Parameters under the "did_ok" key
			// when the popup is pushed, while the reward lists are handed over afterwards through
			// SetData.
			Parameters param = DorteTor.FlowNavigationHelper.SpawnParam();
			param["did_ok"] = _did;
			Popup_MissionRewardReceiveNotify popup = DorteTor.FlowNavigationHelper.PushPopup<Popup_MissionRewardReceiveNotify>(DorteTor.ePopupUi.Popup_MissionRewardReceiveNotify, param);
			popup.SetData(recv_player, recv_currencies, items, partnerInvens, gifts, exp, supplyBoxes);
		}

		public static void OpenPopupNetworkError(int errorCode)
		{
		}
	}
}
