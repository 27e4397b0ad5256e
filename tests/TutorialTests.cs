using BaseFrame;
using DorteTor;
using UnityEngine;
using Xunit;

// F22/F23: the story's first chapter on the tutorial stage, and a level-up's unlock tour with its
// contents tutorial.
[Collection("EngineHost")]
public class TutorialTests
{
	static FF_InGame_Ui Game { get { return GameSession.Find<FF_InGame_Ui>(); } }

	static string Lobby { get { return GameSession.PathOf(GameSession.Find<LobbyViewController>()); } }

	// A new player whose server record has the story at that step; the step-up answers the next.
	static void Boot(int step)
	{
		string nickname = GameSession.NewAccount();
		var state = GameSession.ServerState;
		state["tutorial"]["current_step"] = step;
		state["routes"]["/tutorialstepup"]["tutorial"]["current_step"] = step + 1;
		state["routes"]["/contentstutoriastate"]["contentstutorial"]["contents_type"] = 8;
		GameSession.EnterNickname(nickname, "Skipper");
		GameSession.WaitForLobby();
	}

	static T Wait<T>() where T : Component
	{
		Assert.True(GameSession.RunUntil(() => GameSession.Find<T>() != null, 30f), "no " + typeof(T).Name + "\n" + GameSession.Show());
		GameSession.RunUntil(() => false, 2f);
		return GameSession.Find<T>();
	}

	// The popup's lines, read and tapped through until it closes; the screen as it was shown.
	static string Read<T>() where T : Component
	{
		Wait<T>();
		string screen = GameSession.Show();
		Assert.True(GameSession.RunUntil(() => { GameSession.Find<T>()?.SendMessage("OnBtnNext"); GameSession.RunUntil(() => false, 0.5f); return GameSession.Find<T>() == null; }, 30f), GameSession.Show());
		return screen;
	}

	[Fact]
	public void FirstChapterGuidesTheTutorialStageThenStepsUpRewardsAndReturnsToTheLobby()
	{
		Boot(1);
		Assert.Contains("Tap Fishing", Read<Popup_TutorialChapter>());
		Assert.StartsWith("tapped", GameSession.Command("tap " + Lobby + "/_fishingButton"));
		Assert.Contains("Pick the first chapter", Read<Popup_TutorialChapter>());
		var map = GameSession.Find<SelectMap_Ui>();
		Assert.Contains("textTitle \"First Cast\"", GameSession.Show());
		GameSession.Command("send " + GameSession.PathOf(map) + "/TutorialInfo/btnListUnit0 OnBtnSelect");
		Assert.Contains("place_text \"Training Bay\"", Read<Popup_TutorialChapter>());
		GameSession.Command("tap " + GameSession.PathOf(Game) + "/Button_Start");
		Assert.True(GameSession.RunUntil(() => Game.IsGameStatus(eInGameStatus.Cast_pinMove), 5f), GameSession.Show());
		Game.OnReelPress();
		Game.OnReelRelease();
		Assert.Contains("Wait for a bite", Read<Popup_TutorialChapter>());
		Assert.Contains("first bite", Read<Popup_TutorialChapter>());
		Assert.DoesNotContain("/fishing/bite", GameSession.Server.Routes);
		Assert.Contains("/tutorialstepup", GameSession.Server.Routes);
		var reward = Wait<Popup_TutorialReward>();
		Assert.Contains("Chapter 1</color> cleared!", GameSession.Show());
		reward.OnBtnOk();
		Assert.Contains("Welcome back, <color", Read<Popup_TutorialChapter>());
		Assert.Equal(2, TutorialManager.Instance.lastChapterIndex);
		Assert.True(GameSession.Find<LobbyViewController>().IsVisible);
	}

	[Fact]
	public void LevelUpUnlockToursTheLobbyIntoPartnerFishingAndItsContentsTutorial()
	{
		Boot(2);
		GameSession.Command("tap " + Lobby + "/MenuObj/_missionButton");
		Wait<Popup_Mission>().OnBtnMissionType(1);
		GameSession.Command("send " + GameSession.PathOf(GameSession.Find<Popup_Mission>().missionDailyObj) + "/Content/mission_0 OnBtnReward");
		Wait<Popup_LevelUp>().BtnOk();
		Wait<Popup_MissionRewardReceiveNotify>().OnBtnOk();
		Wait<Popup_ContentsOpenGuide>();
		Assert.Contains("Partner fishing opened at level 3. Go to the lobby?", GameSession.Show());
		GameSession.Command("tap " + GameSession.PathOf(GameSession.Find<Popup_ContentsOpenGuide>()) + "/btnOk");
		var tour = Wait<Popup_LobbyContentsOpen>();
		Assert.Contains("Partner fishing is open. Let us take a look!", GameSession.Show());
		tour.OnBtnNext();
		tour.OnBtnNext();
		Assert.Contains("Your partner can fish", Read<Popup_ContentsTutorial>());
		Assert.NotNull(GameSession.Find<PartnerFishingViewController>());
		Assert.True(TutorialManager.Instance.contentsTutorialList.Find(x => x.contents_type == 8).contents_state);
		Assert.Equal(0, BF_DataManager.Instance.unlockContentsType);
	}
}
