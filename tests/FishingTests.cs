using System.Reflection;
using System.Text.Json.Nodes;
using BaseFrame;
using DorteTor;
using UnityEngine;
using Xunit;

// F2 stage selection, F3 fishing (cast, bite, fight, land) and F4 the landing result: a player past
// the story goes from the lobby's fishing button to the second stage.
[Collection("EngineHost")]
public class FishingTests
{
	static FF_InGame_Ui Game { get { return GameSession.Find<FF_InGame_Ui>(); } }

	static string Show() { return GameSession.Command("show"); }

	static void Tap(Component c, string button) { Assert.StartsWith("tapped", GameSession.Command("tap " + GameSession.PathOf(c) + "/" + button)); }

	static void Sees(string text) { string screen = Show(); Assert.True(screen.Contains(text), text + "\n" + screen); }

	static T Wait<T>() where T : Component
	{
		Assert.True(GameSession.RunUntil(() => GameSession.Find<T>() != null, 10f), "no " + typeof(T).Name + "\n" + Show());
		GameSession.RunUntil(() => false, 0.5f);
		return GameSession.Find<T>();
	}

	static void WaitFor(eInGameStatus status, float seconds = 30f)
	{
		Assert.True(GameSession.RunUntil(() => Game != null && Game.IsGameStatus(status), seconds), "not " + status + "\n" + Show());
	}

	// The map screen with the second stage picked.
	static SelectMap_Ui OpenMap()
	{
		string nickname = GameSession.NewAccount();
		// A player who has been through the story: the server's record has the first chapters done.
		var state = (JsonObject)typeof(GameServer.Server).GetField("_state", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameSession.Server);
		state["tutorial"]["current_step"] = 2;
		GameSession.EnterNickname(nickname, "Angler");
		GameSession.WaitForLobby();
		Assert.StartsWith("tapped", GameSession.Command("tap " + GameSession.PathOf(GameSession.Find<LobbyViewController>()) + "/_fishingButton"));
		var map = Wait<SelectMap_Ui>();
		Tap(map, "Scroll/Content/slotMap_1/BtnSelect");
		return map;
	}

	// The stage started from the map, at the cast-ready spot after the intro on the boat.
	static void StartStage(SelectMap_Ui map)
	{
		Tap(map, "FishInfo/Button_Start");
		WaitFor(eInGameStatus.Cast_ready);
	}

	// Cast, stop the pin, wait for the bite, then pump the reel until the fish is landed.
	static void CastAndLand()
	{
		Tap(Game, "Button_Start");
		WaitFor(eInGameStatus.Cast_pinMove, 2f);
		Game.OnReelPress();
		WaitFor(eInGameStatus.Fighting);
		Assert.True(GameSession.RunUntil(() =>
		{
			if (Game.IsGameStatus(eInGameStatus.Fighting)) { Game.OnReelPress(); GameSession.RunUntil(() => false, 1f); Game.OnReelRelease(); }
			return Game.IsGameStatus(eInGameStatus.Landing);
		}, 60f), "no landing\n" + Show());
		Assert.True(GameSession.RunUntil(() => Game.popupResult.gameObject.activeInHierarchy, 10f), "no result\n" + Show());
	}

	[Fact]
	public void MapListsTheStagesAndTheStageFishAndStartsTheStage()
	{
		var map = OpenMap();
		Sees("slotMap_2");
		Sees("Text_MapName \"Quiet Lake\"");
		Sees("textFishName \"tb_Fish_name_2\"");
		Assert.Contains("/stage/select", GameSession.Server.Routes);
		StartStage(map);
		Sees("place_text \"Quiet Lake\"");
	}

	[Fact]
	public void CastBiteFightAndLandWithTheMenuAndPause()
	{
		StartStage(OpenMap());
		Game.OnBtnMenu();
		Tap(Wait<InGame_PopupMenu>(), "Button_Close");
		Tap(Game, "Button_Pause");
		Tap(Wait<InGame_PopupPause>(), "Button_Continue");
		CastAndLand();
		Assert.Contains("/fishing/bite", GameSession.Server.Routes);
		Sees("fish_name_landing \"tb_Fish_name_1\"");
	}

	[Fact]
	public void LandingResultLevelsUpRewardsAndSellsKeepsOrGivesTheFish()
	{
		StartStage(OpenMap());
		foreach (string route in new[] { "/fishing/sell", "/fishing/put", "/fishing/gift" })
		{
			CastAndLand();
			// Each catch's answer has the player at level 2, the other answers at level 1.
			var levelUp = Wait<Popup_LevelUp>();
			Sees("textNowLevel \"2\"");
			levelUp.BtnOk();
			Wait<Popup_LandingReward_Effect>().OnBtnOk();
			var reward = Wait<Popup_LandingReward>();
			Sees("textItemName \"Coins\"");
			reward.OnBtnOk();
			Game.popupResult.SendMessage(route == "/fishing/sell" ? "OnBtnSellFish" : route == "/fishing/put" ? "OnBtnContainFishTank" : "OnBtnPartnerGift");
			Wait<Popup_LandingFishHandleResult>().SendMessage("BtnOk");
			Assert.Contains(route, GameSession.Server.Routes);
			WaitFor(eInGameStatus.Cast_ready);
		}
	}
}
