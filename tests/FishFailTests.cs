using System.Linq;
using System.Text.Json.Nodes;
using BaseFrame;
using DorteTor;
using UnityEngine;
using Xunit;

// F3/F4 the lost fish: a player past the story who never reels lets the fish swim to the line's end
// (FF_InGame_FishInfo.CheckMaxLineDistance); the fail result then offers retry, give up and restart.
[Collection("EngineHost")]
public class FishFailTests
{
	// Stage 1 at the cast-ready spot. The partner has not learned its auto skill: that skill (and its
	// bleeding) would kill the 100 HP fish on its way out, and a dead fish waits to be reeled in.
	static void ToCastReady()
	{
		var map = GameSession.OpenMap(state =>
		{
			var skills = (JsonArray)state["routes"]["/partner/partnerinfoAll"]["user_skill"];
			skills.Remove(skills.First(s => (int)s["skill_type"] == 2));
		});
		GameSession.Tap(map, "FishInfo/Button_Start");
		GameSession.WaitFor(eInGameStatus.Cast_ready);
	}

	// Cast, stop the pin, and after the bite never touch the reel: the fish runs out the 150 m line.
	static void CastAndLoseTheFish()
	{
		GameSession.CastToBite();
		GameSession.WaitFor(eInGameStatus.Fail, 400f);
		Assert.True(GameSession.RunUntil(() => GameSession.Game.popupResult.gameObject.activeInHierarchy, 10f), "no result\n" + GameSession.Show());
		Assert.Contains("/fishing/fail", GameSession.Server.Routes);
		GameSession.Sees("fish_name_fail \"Bluegill\"");
		GameSession.Sees("Text_retry_cost_count \"10\"");
	}

	[Fact]
	public void FishRunsOutTheLineAndRestartCastsAgain()
	{
		ToCastReady();
		CastAndLoseTheFish();
		GameSession.Tap(GameSession.Game, "PopupResult/Fail/Button_Restart");
		GameSession.WaitFor(eInGameStatus.Cast_ready);
		Assert.False(GameSession.Game.popupResult.gameObject.activeSelf);
	}

	[Fact]
	public void RetryPaysPearlsAndGiveUpEndsTheRetry()
	{
		ToCastReady();
		CastAndLoseTheFish();
		GameSession.Tap(GameSession.Game, "PopupResult/Fail/Button_Retry");
		GameSession.Tap(GameSession.Find<BasePopup>(), "BtnOk");
		GameSession.WaitFor(eInGameStatus.Cast_ready);
		Assert.Contains("/fishing/retry", GameSession.Server.Routes);
		GameSession.Sees("_pearlLabel \"90\"");
		GameSession.Sees("comment \"We are trying again. Do not let it get away this time!\"");
		CastAndLoseTheFish();
		GameSession.Tap(GameSession.Game, "PopupResult/Fail/Button_GiveUp");
		GameSession.WaitFor(eInGameStatus.Cast_ready);
		Assert.Contains("/fishing/retryEnd", GameSession.Server.Routes);
	}
}
