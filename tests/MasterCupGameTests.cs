using BaseFrame;
using DorteTor;
using DorteTor.Service;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// F19 the master cup game: a player past the story joins the running cup from the cup screen and fishes
// the cup's stage until the cup's clock kills the fish, then lands it.
[Collection("EngineHost")]
public class MasterCupGameTests
{
	static FF_InGame_Ui Game { get { return GameSession.Find<FF_InGame_Ui>(); } }

	static T Wait<T>(System.Func<T, bool> until = null) where T : Component
	{
		Assert.True(GameSession.RunUntil(() => GameSession.Find<T>() != null && (until == null || until(GameSession.Find<T>())), 30f), "no " + typeof(T).Name + "\n" + GameSession.Show());
		GameSession.RunUntil(() => false, 0.5f);
		return GameSession.Find<T>();
	}

	[Fact]
	public void CupGameShowsTheCupRankingSendsTheCupOnTheBiteAndLandsWithTheCupResult()
	{
		GameSession.BootPastTheStory();
		GameSession.Tap(GameSession.PathOf(GameSession.Find<LobbyViewController>()) + "/MasterCupMenuObj/_masterButton");
		string cup = GameSession.PathOf(Wait<MasterCupViewController>());
		GameSession.Tap(cup + "/RankingViewBtn");
		Wait<MasterCup_PopupRankingInfo>().ButtonClose();
		GameSession.Tap(cup + "/EnterBtn");
		Assert.True(GameSession.RunUntil(() => SceneManager.GetActiveScene().name == "InGame", 20f), GameSession.Show());
		Wait<FF_InGame_Ui>(game => game.IsGameStatus(eInGameStatus.Cast_ready));
		GameSession.SeesNow("textNickName \"Ace\"");
		Assert.Contains("/mastercup/ranking/ig", GameSession.Server.Routes);
		GameSession.Tap(GameSession.PathOf(Game) + "/Button_Start");
		Game.OnReelPress();
		Wait<FF_InGame_Ui>(game => game.IsGameStatus(eInGameStatus.Fighting));
		// The bite request went with the cup's schedule index (the pooled request keeps its context).
		var bite = BitingFishService.Spawn();
		Assert.Equal(1, bite.Context.mts_idx);
		ProtocolServicePool.Despawn(bite);
		GameSession.SeesNow("textUffTime \"0:5");
		Assert.True(GameSession.RunUntil(() =>
		{
			if (Game.IsGameStatus(eInGameStatus.Fighting)) { Game.OnReelPress(); GameSession.RunUntil(() => false, 1f); Game.OnReelRelease(); }
			return Game.popupResult.gameObject.activeInHierarchy;
		}, 240f), "no landing\n" + GameSession.Show());
		GameSession.RunUntil(() => false, 2f);
		GameSession.SeesNow("Text_ResultValue1 \"2\"");
		GameSession.SeesNow("Text_ResultName2 \"MasterCup_Result_Dmg\"");
	}
}
