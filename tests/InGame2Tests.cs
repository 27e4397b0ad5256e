using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using BaseFrame;
using DorteTor;
using UnityEngine;
using Xunit;

// The cast-ready screen's side buttons (radar, equipment, missions, fish tank, partner, pause, menu):
// a player past the story on the second stage, as in FishingTests.
[Collection("EngineHost")]
public class InGame2Tests
{
	static FF_InGame_Ui Game { get { return GameSession.Find<FF_InGame_Ui>(); } }

	static string Show() { return GameSession.Command("show"); }

	static void Sees(string text) { Assert.True(GameSession.RunUntil(() => Show().Contains(text), 10f), text + "\n" + Show()); }

	static void Tap(Component c, string button) { Assert.StartsWith("tapped", GameSession.Command("tap " + GameSession.PathOf(c) + "/" + button)); }

	static T Wait<T>() where T : Component
	{
		Assert.True(GameSession.RunUntil(() => GameSession.Find<T>() != null, 10f), "no " + typeof(T).Name + "\n" + Show());
		GameSession.RunUntil(() => false, 0.5f);
		return GameSession.Find<T>();
	}

	static void ToCastReady()
	{
		string nickname = GameSession.NewAccount();
		var state = (JsonObject)typeof(GameServer.Server).GetField("_state", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameSession.Server);
		state["tutorial"]["current_step"] = 2;
		GameSession.EnterNickname(nickname, "Angler");
		GameSession.WaitForLobby();
		Assert.StartsWith("tapped", GameSession.Command("tap " + GameSession.PathOf(GameSession.Find<LobbyViewController>()) + "/_fishingButton"));
		var map = Wait<SelectMap_Ui>();
		Tap(map, "Scroll/Content/slotMap_1/BtnSelect");
		Tap(map, "FishInfo/Button_Start");
		Assert.True(GameSession.RunUntil(() => Game != null && Game.IsGameStatus(eInGameStatus.Cast_ready), 30f), Show());
	}

	[Fact]
	public void RadarChosenInThePopupIsShownOn()
	{
		ToCastReady();
		Game.OnBtnRadarSetting();
		var radar = Wait<InGame_PopupRadar>();
		Sees("txtDefaultCost \"x10\"");
		Tap(radar, "Content/slot1/Button_Use");
		radar.OnBtnCancel();
		Sees("Text_RadarOnOff \"On\"");
	}

	[Fact]
	public void EquippedRodInfoAndRepairAllNotice()
	{
		ToCastReady();
		Game.OnBtnEquipItem(1);
		Wait<Popup_CommonItemInfo>();
		Sees("Text_ItemName \"Starter Rod\"");
		Game.OnBtnRepairAll();
		Sees("TextInfo \"InGame_Popup_RepairAll_Impossible\"");
	}

	[Fact]
	public void MissionButtonsListTheMissionsAndTheStageMission()
	{
		ToCastReady();
		Game.OnBtnMission();
		Wait<Popup_Mission>();
		Sees("txtName \"Catch 2 fish\"");
		Assert.Contains("/mission", GameSession.Server.Routes);
		Game.OnBtnStageMissionInfo();
		Wait<Popup_MissionStageInfo>();
		Sees("Text_Progress \"(1 / 3)\"");
	}

	[Fact]
	public void InventoryHookShopPartnerAndFishTankAndBack()
	{
		ToCastReady();
		Game.OpenPopupInventory();
		Wait<Inventory_Ui>();
		Game.OpenPopupHookShop();
		Wait<ShopViewController>();
		Game.GoPartner();
		Wait<PartnerViewController>();
		Game.OnBtnFishTank();
		var tank = Wait<FishTank_Ui>();
		Sees("textFishTankName \"Starter Tank\"");
		GameSession.Command("send " + GameSession.PathOf(tank) + " OnBtnClose");
		Assert.True(GameSession.RunUntil(() => Game != null && Game.IsGameStatus(eInGameStatus.Cast_ready), 30f), Show());
	}

	[Fact]
	public void PauseSettingsGiveUpAndMenuBackToTheLobby()
	{
		ToCastReady();
		Tap(Game, "Button_Pause");
		var pause = Wait<InGame_PopupPause>();
		Tap(pause, "Button_Option");
		Wait<Popup_InGameSettingUi>().OnBtnClose();
		Tap(pause, "Button_Giveup");
		Tap(Wait<BasePopup>(), "BtnOk");
		Assert.True(GameSession.RunUntil(() => GameSession.Server.Routes.Contains("/fishing/retryEnd"), 10f), Show());
		Assert.True(GameSession.RunUntil(() => Game != null && Game.IsGameStatus(eInGameStatus.Cast_ready), 30f), Show());
		Game.OnBtnMenu();
		Tap(Wait<InGame_PopupMenu>(), "Button_Lobby");
		GameSession.WaitForLobby();
	}
}
