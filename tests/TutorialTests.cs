using BaseFrame;
using DorteTor;
using UnityEngine;
using Xunit;

// F22/F23: the story's first chapter on the tutorial stage, and a mission reward's level-up with its
// unlock tour and contents tutorial.
[Collection("EngineHost")]
public class TutorialTests
{
	// A new player whose server record has the story at that step; the step-up answers the next.
	static void Boot(int step)
	{
		string nickname = GameSession.NewAccount();
		var state = GameSession.ServerState;
		state["tutorial"]["current_step"] = step;
		GameSession.EnterNickname(nickname, "Skipper");
		GameSession.WaitForLobby();
	}

	// The popup's lines, read and tapped through until it closes; the screen as it was shown.
	static string Read<T>() where T : ViewController
	{
		GameSession.Wait<T>(30f);
		GameSession.RunUntil(() => false, 1.5f);	// the line types out
		string screen = GameSession.Show();
		Assert.True(GameSession.RunUntil(() => GameSession.Next(GameSession.Find<T>()), 30f), GameSession.Show());
		return screen;
	}

	[Fact]
	public void FirstChapterGuidesTheTutorialStageThenStepsUpRewardsAndReturnsToTheLobby()
	{
		Boot(1);
		Assert.Contains("Tap Fishing", Read<Popup_TutorialChapter>());
		GameSession.Tap(GameSession.Lobby + "/_fishingButton");
		Assert.Contains("Pick the first chapter", Read<Popup_TutorialChapter>());
		var map = GameSession.Find<SelectMap_Ui>();
		Assert.Contains("textTitle \"First Cast\"", GameSession.Show());
		GameSession.Tap(map, "TutorialInfo/btnListUnit0/btnSelect");
		Assert.Contains("place_text \"Training Bay\"", Read<Popup_TutorialChapter>());
		GameSession.Tap(GameSession.Game, "Button_Start");
		Assert.True(GameSession.RunUntil(() => GameSession.Game.IsGameStatus(eInGameStatus.Cast_pinMove), 5f), GameSession.Show());
		GameSession.PressReel();
		GameSession.ReleaseReel();
		Assert.Contains("Wait for a bite", Read<Popup_TutorialChapter>());
		Assert.Contains("first bite", Read<Popup_TutorialChapter>());
		Assert.DoesNotContain("/fishing/bite", GameSession.Server.Routes);
		Assert.Contains("/tutorialstepup", GameSession.Server.Routes);
		var reward = GameSession.Wait<Popup_TutorialReward>(30f);
		Assert.Contains("Chapter 1</color> cleared!", GameSession.Show());
		GameSession.Tap(reward, "btnOk");
		Assert.Contains("Welcome back, <color", Read<Popup_TutorialChapter>());
		Assert.Equal(2, TutorialManager.Instance.lastChapterIndex);
		Assert.True(GameSession.Find<LobbyViewController>().IsVisible);
	}

	// A daily mission's reward: the mission completes, the reward's experience takes the player to level 3,
	// and level 3 opens partner fishing, whose tour leads from the lobby into it.
	[Fact]
	public void MissionRewardLevelsUpAndTheUnlockToursTheLobbyIntoPartnerFishing()
	{
		Boot(2);
		GameSession.Tap(GameSession.Lobby + "/MenuObj/_missionButton");
		var missions = GameSession.Wait<Popup_Mission>(30f);
		GameSession.Tap(missions, "Button_Tab_off_1");
		GameSession.SeesNow("Text_Progress \"1 / 2\"");
		GameSession.Tap(missions.missionDailyObj, "Content/mission_0/statusReward");
		var levelUp = GameSession.Wait<Popup_LevelUp>(30f);
		GameSession.SeesNow("textNowLevel \"3\"");
		GameSession.SeesNow("Text_Progress \"2 / 2\"");
		GameSession.SeesNow("50 Coins");
		Assert.Equal(eMissionStatus.Complete, BF_DataManager.Instance.missionData.GetMissionDataInfolist(eMissionType.Daily).Find(x => x.missionIndex == 30001).missionStatus);
		Assert.True(GameSession.RunUntil(() => levelUp.GetComponentInChildren<UnityEngine.UI.Button>().interactable, 5f), GameSession.Show());
		GameSession.Tap(levelUp, "btnTrans");
		var unlock = GameSession.Wait<Popup_MissionRewardReceiveNotify>(30f);
		GameSession.SeesNow("Partner fishing is open!");
		Assert.Equal(1, BF_DataManager.Instance.unlockContentsType);
		GameSession.Tap(unlock, "Button_Ok");
		GameSession.Wait<Popup_ContentsOpenGuide>(30f);
		Assert.Contains("Partner fishing opened at level 3. Go to the lobby?", GameSession.Show());
		GameSession.Tap(GameSession.Find<Popup_ContentsOpenGuide>(), "btnOk");
		var tour = GameSession.Wait<Popup_LobbyContentsOpen>(30f);
		Assert.Contains("Partner fishing is open. Let us take a look!", GameSession.Show());
		GameSession.Tap(tour, "storyObj");
		// The highlighted partner fishing button it then shows has no object in the scene data.
		tour.OnBtnNext();
		Assert.Contains("Your partner can fish", Read<Popup_ContentsTutorial>());
		Assert.NotNull(GameSession.Find<PartnerFishingViewController>());
		Assert.True(TutorialManager.Instance.contentsTutorialList.Find(x => x.contents_type == 8).contents_state);
		Assert.Equal(0, BF_DataManager.Instance.unlockContentsType);
	}
}
