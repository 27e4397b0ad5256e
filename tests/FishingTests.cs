using System.Linq;
using System.Text.Json.Nodes;
using BaseFrame;
using DorteTor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// F2 stage selection, F3 fishing (cast, bite, fight, land) and F4 the landing result: a player past
// the story goes from the lobby's fishing button to the second stage.
[Collection("EngineHost")]
public class FishingTests
{
	// The stage started from the map, at the cast-ready spot after the intro on the boat.
	static void StartStage(SelectMap_Ui map)
	{
		GameSession.Tap(map, "FishInfo/Button_Start");
		GameSession.WaitFor(eInGameStatus.Cast_ready);
	}

	// Cast, stop the pin, wait for the bite, then pump the reel until the fish is landed.
	static void CastAndLand()
	{
		GameSession.CastToBite();
		Land();
	}

	static void Land()
	{
		Assert.True(GameSession.PumpReelUntil(() => GameSession.Game.IsGameStatus(eInGameStatus.Landing), 60f), "no landing\n" + GameSession.Show());
		Assert.True(GameSession.RunUntil(() => GameSession.Game.popupResult.gameObject.activeInHierarchy, 10f), "no result\n" + GameSession.Show());
	}

	// The star marks shown under that object of the map.
	static string Stars(SelectMap_Ui map, string under)
	{
		return string.Join(" ", map.transform.Find(under).GetComponentsInChildren<Image>().Select(i => i.name).Where(n => n.StartsWith("Star")));
	}

	[Fact]
	public void MapListsTheStagesUnlocksTheTierClaimsTheClearRewardAndStartsTheStage()
	{
		// Both fish of Quiet Lake caught, neither a boss: the stars for a catch and for all of its fish.
		var map = GameSession.OpenMap(state => ((JsonArray)state["routes"]["/stage/select"]["stage_extras"]).First(s => (int)s["stage_idx"] == 1)["fish_wrps"]
			= JsonNode.Parse("[ { \"fish_idx\": 1, \"player_max_length\": 30 }, { \"fish_idx\": 2, \"player_max_length\": 50 } ]"));
		GameSession.SeesNow("slotMap_2");
		GameSession.SeesNow("Text_MapName \"Quiet Lake\"");
		GameSession.SeesNow("textFishName \"Rainbow Trout\"");
		Assert.Contains("/stage/select", GameSession.Server.Routes);
		// Its cell shows the three star backgrounds with the two stars earned, as does the map's achievement.
		Assert.Equal("StarBg0 Star0 StarBg1 Star1 StarBg2", Stars(map, "Scroll/Content/slotMap_1"));
		Assert.Equal("Star0 Star1", Stars(map, "AchieveStar"));
		// The help shows each star in its own place: a catch, the boss, all the fish.
		Assert.DoesNotContain("AchieveHelp [image", GameSession.Show());
		Assert.Contains("AchieveHelp [image", GameSession.Tap(map, "Button_AchieveHelp"));
		Assert.Equal("Star0 Star2", Stars(map, "AchieveHelp"));
		GameSession.Tap(map, "Button_AchieveHelp");
		Assert.DoesNotContain("AchieveHelp [image", GameSession.Show());
		// Deep Sea is a tier-2 stage: its unlock raises the tier, and the redrawn map opens it.
		GameSession.Tap(map, "Scroll/Content/slotMap_2/_tierLocked/_unlockButton");
		GameSession.Tap(GameSession.Wait<Popup_ConfirmConsumption>(), "Ok");
		Assert.Contains("Tier 2 unlocked!", GameSession.Answered("/tierup"));
		GameSession.Tap(GameSession.Find<Popup_MissionRewardReceiveNotify>(), "Button_Ok");
		GameSession.Tap(map, "Scroll/Content/slotMap_2/BtnSelect");
		// Its three stars earn the clear reward, claimed once.
		GameSession.SeesNow("star2 [image Icon_star]");
		GameSession.Tap(map, "RewardInfo/btnReward");
		Assert.Contains("100 Coins", GameSession.Answered("/stage/clear/reward"));
		GameSession.SeesNow("btnReward [button, not interactable]");
		GameSession.Tap(GameSession.Find<Popup_MissionRewardReceiveNotify>(), "Button_Ok");
		GameSession.Tap(map, "Scroll/Content/slotMap_1/BtnSelect");
		StartStage(map);
		GameSession.SeesNow("place_text \"Quiet Lake\"");
	}

	// Past tier 2's unlock level (5) the unlock's cost has shrunk to nothing.
	[Fact]
	public void TierUnlockPastItsLevelCostsNothing()
	{
		var map = GameSession.OpenMap(state => state["player"]["level"] = 7);
		Assert.Equal("0", map.transform.Find("Scroll/Content/slotMap_2/_tierLocked").GetComponentsInChildren<Text>().First(t => t.name == "_currencyAmount").text);
	}

	[Fact]
	public void CastBiteFightAndLandWithTheMenuAndPause()
	{
		// Without the partner's auto skill, whose damage may land the fish before it runs.
		StartStage(GameSession.OpenMap(state =>
		{
			var skills = (JsonArray)state["routes"]["/partner/partnerinfoAll"]["user_skill"];
			skills.Remove(skills.First(s => (int)s["skill_type"] == 2));
		}));
		GameSession.Tap(GameSession.Game, "uiButtons_Ready/Button_Menu");
		GameSession.Tap(GameSession.Wait<InGame_PopupMenu>(), "Button_Close");
		GameSession.Tap(GameSession.Game, "Button_Pause");
		GameSession.Tap(GameSession.Wait<InGame_PopupPause>(), "Button_Continue");
		GameSession.CastToBite();
		// The reel held past the line's top tension: the fish runs, and the partner brakes it with the weapon in its right hand.
		GameSession.PressReel();
		Assert.True(GameSession.RunUntil(() => GameObject.Find("Weapon_Right")?.transform.childCount > 0, 60f), "no brake\n" + GameSession.Show());
		GameSession.ReleaseReel();
		Land();
		Assert.Contains("/fishing/bite", GameSession.Server.Routes);
		GameSession.SeesNow("fish_name_landing \"Bluegill\"");
	}

	[Fact]
	public void LandingResultLevelsUpRewardsAndSellsKeepsOrGivesTheFish()
	{
		StartStage(GameSession.OpenMap());
		foreach (string route in new[] { "/fishing/sell", "/fishing/put", "/fishing/gift" })
		{
			CastAndLand();
			// Each catch's answer has the player at level 2, the other answers at level 1.
			var levelUp = GameSession.Wait<Popup_LevelUp>();
			GameSession.SeesNow("textNowLevel \"2\"");
			// Its button takes the tap once the level-up animation has played.
			Assert.True(GameSession.RunUntil(() => levelUp.GetComponentInChildren<UnityEngine.UI.Button>().interactable, 5f), GameSession.Show());
			GameSession.Tap(levelUp, "btnTrans");
			GameSession.Tap(GameSession.Wait<Popup_LandingReward_Effect>(), "Button_Ok");
			var reward = GameSession.Wait<Popup_LandingReward>();
			GameSession.SeesNow("textItemName \"Coins\"");
			GameSession.Tap(reward, "Button_Ok");
			GameSession.Tap(GameSession.Game, "PopupResult/Success/Buttons/" + (route == "/fishing/sell" ? "Button_SellFish" : route == "/fishing/put" ? "Button_ContainFishTank" : "Button_PartnerGift"));
			GameSession.Tap(GameSession.Wait<Popup_LandingFishHandleResult>(), "Button_Bg");
			Assert.Contains(route, GameSession.Server.Routes);
			GameSession.WaitFor(eInGameStatus.Cast_ready);
		}
	}
}
