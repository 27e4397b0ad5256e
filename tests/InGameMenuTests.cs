/*
 * Drives the in-game cast-ready screen through the shared GameSession helper. Each test first
 * calls ToCastReady. It then taps a named button or calls a Game method, waits for the popup type
 * it expects, and checks the rendered text or the routes the server recorded. The EngineHost
 * collection keeps these tests from running in parallel with the other classes in that collection,
 * since they all drive one session.
 */
using System.Linq;
using BaseFrame;
using DorteTor;
using UnityEngine;
using Xunit;

// The cast-ready screen's side buttons (radar, equipment, missions, fish tank, partner, pause, menu):
// a player past the story on the second stage, as in FishingTests.
[Collection("EngineHost")]
public class InGameMenuTests
{
	static void ToCastReady()
	{
		// Starts fishing on the stage from the map's info panel. Every test waits here until the
		// game reports Cast_ready, so the side buttons are present before anything is tapped.
		GameSession.Tap(GameSession.OpenMap(), "FishInfo/Button_Start");
		GameSession.WaitFor(eInGameStatus.Cast_ready);
	}

	[Fact]
	public void RadarChosenInThePopupIsShownOn()
	{
		ToCastReady();
		GameSession.Tap(GameSession.Game, "Button_radarSetting");
		// The popup is kept because the next taps are looked up under it rather than under the
		// game screen.
		var radar = GameSession.Wait<InGame_PopupRadar>();
		GameSession.Sees("txtDefaultCost \"x10\"");
		GameSession.Tap(radar, "Content/slot1/Button_Use");
		GameSession.Tap(radar, "Button_Cancel");
		// Use and then Cancel still leaves the chosen radar applied, so the side label reads On.
		GameSession.Sees("Text_RadarOnOff \"On\"");
	}

	[Fact]
	public void EquippedRodInfoAndRepairAllNotice()
	{
		ToCastReady();
		GameSession.Tap(GameSession.Game, "IconBg_1");
		GameSession.Wait<Popup_CommonItemInfo>();
		GameSession.Sees("Text_ItemName \"Starter Rod\"");
		GameSession.Tap(GameSession.Game, "Button_RepairAll");
		GameSession.Sees("TextInfo \"Your gear needs no repair.\"");
	}

	[Fact]
	public void MissionButtonsListTheMissionsAndTheStageMission()
	{
		ToCastReady();
		GameSession.Tap(GameSession.Game, "Button_mission");
		GameSession.Wait<Popup_Mission>();
		GameSession.Sees("txtName \"Catch 2 fish\"");
		// The popup's list is loaded from the server, so the recorded routes must include
		// /mission.
		Assert.Contains("/mission", GameSession.Server.Routes);
		GameSession.Tap(GameSession.Game, "Button_stageMissionInfo");
		GameSession.Wait<Popup_MissionStageInfo>();
		GameSession.Sees("Text_Progress \"(1 / 3)\"");
	}

	[Fact]
	public void InventoryHookShopPartnerAndFishTankAndBack()
	{
		ToCastReady();
		GameSession.Game.OpenPopupInventory();
		GameSession.Wait<Inventory_Ui>();
		GameSession.Game.OpenPopupHookShop();
		GameSession.Wait<ShopViewController>();
		GameSession.Game.GoPartner();
		GameSession.Wait<PartnerViewController>();
		GameSession.Tap(GameSession.Game, "uiButtons_Ready/Button_FishTank");
		var tank = GameSession.Wait<FishTank_Ui>();
		GameSession.Sees("textFishTankName \"Starter Tank\"");
		// Sends OnBtnClose to the tank component instead of tapping a button; closing returns the
		// game to Cast_ready.
		GameSession.Send(tank, "OnBtnClose");
		GameSession.WaitFor(eInGameStatus.Cast_ready);
	}

	[Fact]
	public void PauseSettingsGiveUpAndMenuBackToTheLobby()
	{
		ToCastReady();
		GameSession.Tap(GameSession.Game, "Button_Pause");
		var pause = GameSession.Wait<InGame_PopupPause>();
		GameSession.Tap(pause, "Button_Option");
		GameSession.Tap(GameSession.Wait<Popup_InGameSettingUi>(), "Button_Close");
		GameSession.Tap(pause, "Button_Giveup");
		GameSession.Tap(GameSession.Wait<BasePopup>(), "BtnOk");
		// Confirming the give-up reaches the server as /fishing/retryEnd. RunUntil polls for up to
		// 10 seconds, and the screen dump is the failure message.
		Assert.True(GameSession.RunUntil(() => GameSession.Server.Routes.Contains("/fishing/retryEnd"), 10f), GameSession.Show());
		// The stage is retried rather than left, so the game is back at Cast_ready and the ready
		// buttons can be tapped again.
		GameSession.WaitFor(eInGameStatus.Cast_ready);
		GameSession.Tap(GameSession.Game, "uiButtons_Ready/Button_Menu");
		GameSession.Tap(GameSession.Wait<InGame_PopupMenu>(), "Button_Lobby");
		GameSession.WaitForLobby();
	}
}
