using BaseFrame;
using DorteTor;
using DorteTor.Service;
using UnityEngine.SceneManagement;
using Xunit;

// F19 the master cup game: a player past the story joins the running cup from the cup screen and fishes
// the cup's stage until the cup's clock kills the fish, then lands it.
[Collection("EngineHost")]
public class MasterCupGameTests
{
	[Fact]
	public void CupGameShowsTheCupRankingSendsTheCupOnTheBiteAndLandsWithTheCupResult()
	{
		GameSession.BootPastTheStory();
		GameSession.Tap(GameSession.Lobby + "/MasterCupMenuObj/_masterButton");
		string cup = GameSession.PathOf(GameSession.Wait<MasterCupViewController>());
		GameSession.SeesNow("_joinLevel \"Lv 10 ~ Lv 99\"");
		GameSession.Tap(cup + "/RewardBtn");
		var rewards = GameSession.Wait<MasterCup_PopupRankRewardInfo>();
		GameSession.SeesNow("Count \"x3000\"");
		rewards.ButtonClose();
		GameSession.Tap(cup + "/RankingViewBtn");
		GameSession.Tap(GameSession.Wait<MasterCup_PopupRankingInfo>(), "_closeBtn");
		GameSession.Tap(cup + "/EnterBtn");
		Assert.True(GameSession.RunUntil(() => SceneManager.GetActiveScene().name == "InGame", 20f), GameSession.Show());
		Assert.Equal(BF_Enum.eInGameType.MasterCup, BF_DataManager.Instance.inGameType);
		GameSession.WaitFor(eInGameStatus.Cast_ready);
		GameSession.SeesNow("textNickName \"Ace\"");
		Assert.Contains("/mastercup/ranking/ig", GameSession.Server.Routes);
		GameSession.CastToBite();
		// The bite request went with the cup's schedule index (the pooled request keeps its context).
		var bite = BitingFishService.Spawn();
		Assert.Equal(1, bite.Context.mts_idx);
		ProtocolServicePool.Despawn(bite);
		GameSession.Sees("textUffTime \"0:5");
		Assert.True(GameSession.PumpReelUntil(() => GameSession.Game.popupResult.gameObject.activeInHierarchy, 240f), "no landing\n" + GameSession.Show());
		GameSession.RunUntil(() => false, 2f);
		GameSession.SeesNow("Text_ResultValue1 \"2\"");
		GameSession.SeesNow("Text_ResultName2 \"Damage\"");
	}

	[Fact]
	public void TheRunningCupCountsTheWholeDaysLeftIntoItsHours()
	{
		GameSession.BootPastTheStory();
		GameSession.Tap(GameSession.Lobby + "/MasterCupMenuObj/_masterButton");
		GameSession.Wait<MasterCupViewController>();
		// The stand-in's cup runs until 2099, far more than a day's 24 hours from now.
		var left = new System.Text.RegularExpressions.Regex("RemainTime \"(\\d+)h");
		Assert.True(GameSession.RunUntil(() => left.IsMatch(GameSession.Show()), 10f), GameSession.Show());
		Assert.True(int.Parse(left.Match(GameSession.Show()).Groups[1].Value) > 24, GameSession.Show());
	}

	[Fact]
	public void ASinglePreparingCupIsSelected()
	{
		GameSession.BootPastTheStory(state => state["routes"]["/mastercup"]["mastercup_schedules"][0]["status"] = (int)MasterCupStatus.PREPARING);
		GameSession.Tap(GameSession.Lobby + "/MasterCupMenuObj/_masterButton");
		GameSession.Wait<MasterCupViewController>();
		GameSession.Sees("RemainTime \"Coming soon\"");
		GameSession.SeesNow("MasterCupName \"Damage Cup\"");
	}
}
