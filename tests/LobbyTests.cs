using System.IO;
using BaseFrame;
using DorteTor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// F17-F24 and the lobby hub (help, back key): reached from the lobby of a new player.
[Collection("EngineHost")]
public class LobbyTests
{
	static string Lobby;

	// A new player, or one past the story, whose lobby shows its menus.
	static void Boot(bool pastTheStory = false)
	{
		if (pastTheStory)
			GameSession.BootPastTheStory();
		else
			GameSession.BootToLobby("Skipper");
		Lobby = GameSession.PathOf(GameSession.Find<LobbyViewController>());
	}

	// The new player's story: the intro's lines, then the first chapter's line.
	static void FinishIntro()
	{
		Assert.True(GameSession.RunUntil(() => Next(GameSession.Find<Popup_TutorialIntro>()) && GameSession.Find<Popup_TutorialChapter>() != null, 20f), GameSession.Show());
		Assert.True(GameSession.RunUntil(() => Next(GameSession.Find<Popup_TutorialChapter>()), 20f), GameSession.Show());
	}

	static bool Next(Component popup)
	{
		popup?.SendMessage("OnBtnNext");
		return popup == null;
	}

	static T Wait<T>() where T : Component
	{
		Assert.True(GameSession.RunUntil(() => GameSession.Find<T>() != null, 10f), "no " + typeof(T).Name + "\n" + GameSession.Show());
		GameSession.RunUntil(() => false, 0.5f);
		Assert.True(GameSession.Find<T>() != null, "gone " + typeof(T).Name + "\n" + GameSession.Show());
		return GameSession.Find<T>();
	}

	static string Tap(string path)
	{
		string result = GameSession.Command("tap " + path);
		Assert.True(result.StartsWith("tapped") || result.StartsWith("toggled"), result);
		GameSession.RunUntil(() => false, 0.5f);
		return GameSession.Show();
	}

	static string Path(Component c) { return GameSession.PathOf(c); }

	[Fact]
	public void FishBookShowsTheCatchAndSendsACollectionReward()
	{
		Boot(true);
		Tap(Lobby + "/MenuObj/_menuButton");
		Tap(Lobby + "/MenuObj/SubMenuObj/_fishBookButton");
		string book = Path(Wait<CollectionViewController>());
		Assert.Contains("Item (Fish_1)", GameSession.Show());
		Wait<Popup_ContentsTutorial>().OnBtnNext();
		Assert.True(GameSession.RunUntil(() => TutorialManager.Instance.contentsTutorialList[3].contents_state, 5f), GameSession.Show());
		Tap(book + "/TabReward");
		Assert.Contains("[toggle off]", GameSession.Show());
		Assert.Contains("_rewardedButton", Tap(book + "/Reward/content/Cell0/_receiveButton"));
		Assert.True(GameIoc.ViewModel.GetInstance<CollectionViewModel>().IsReceiveCompleteAchievementReward(3));
		GameSession.Find<BasePopup>().BtnOk();
		Tap(book + "/Reward/content/Cell0/_fishContent/Item (Fish_1)");
		Wait<FishInfomationViewController>();
		Assert.Contains("_worldRankerNickNameText \"Ace\"", GameSession.Show());
	}

	[Fact]
	public void RankingShowsTheSeasonItsRewardsAndPaysTheReward()
	{
		Boot(true);
		Assert.Contains("RankingText \"2nd\"", GameSession.Show());
		Tap(Lobby + "/RankingObj/RankUiShowBtn");
		string ranking = Path(Wait<RankingViewController>());
		Assert.Contains("NickNameText \"Ace\"", GameSession.Show());
		Tap(ranking + "/RewardInfoBtn");
		Assert.Contains("Count \"x500\"", Path(Wait<Ranking_PopupRewardInfo>()) + GameSession.Show());
		GameSession.Find<Ranking_PopupRewardInfo>().ButtonClose();
		Tap(ranking + "/RewardedBtn");
		Wait<BasePopup>();
	}

	[Fact]
	public void MasterCupIsJoinedIntoTheCupGame()
	{
		Boot(true);
		Tap(Lobby + "/MasterCupMenuObj/_masterButton");
		string cup = Path(Wait<MasterCupViewController>());
		Assert.Contains("_joinLevel \"Lv 10 ~ Lv 99\"", GameSession.Show());
		Tap(cup + "/RewardBtn");
		Assert.Contains("Count \"x3000\"", Path(Wait<MasterCup_PopupRankRewardInfo>()) + GameSession.Show());
		GameSession.Find<MasterCup_PopupRankRewardInfo>().ButtonClose();
		Tap(cup + "/EnterBtn");
		Assert.True(GameSession.RunUntil(() => SceneManager.GetActiveScene().name == "InGame", 20f), GameSession.Show());
		Assert.Equal(BF_Enum.eInGameType.MasterCup, BF_DataManager.Instance.inGameType);
	}

	[Fact]
	public void ProfileShowsTheGradeAndChangesTheNickname()
	{
		Boot();
		FinishIntro();
		Tap("_vipButton");
		string profile = Path(Wait<MyProfileViewController>());
		Assert.Contains("textUserGradePoint \"0/2000\"", GameSession.Show());
		Tap(profile + "/buttonNickNameChange");
		string input = Path(Wait<Popup_InputNickName>());
		GameSession.Command("type " + input + "/Input Mariner");
		Tap(input + "/BtnChange");
		Assert.Contains("textPlayerNickName \"Mariner\"", GameSession.Show());
		Assert.Equal("Mariner", BF_DataManager.Instance.playerData.nickName);
	}

	[Fact]
	public void OptionsKeepMusicUnitAndLanguage()
	{
		Boot(true);
		Tap(Lobby + "/MenuObj/_menuButton");
		Tap(Lobby + "/MenuObj/SubMenuObj/_optionButton");
		string option = Path(Wait<OptionViewController>());
		Assert.DoesNotContain("Button_Gdpr", GameSession.Show());
		Tap(option + "/SetMusic/Off");
		Assert.Contains("Cm [toggle off]", Tap(option + "/Ft"));
		Assert.False(BF_Sound.Instance.LoadBGMOnOff());
		Assert.Equal(BF_Enum.eUnitType.ft, BF_DataManager.Instance.distanceUnitType);
		Tap(option + "/Button_Language");
		Wait<Popup_LanguageViewController>().transform.Find("objectListGrid").GetChild(3).GetComponent<Button>().onClick.Invoke();
		Assert.Equal((int)BF_Enum.eLanguage.Japanese, BF_App.Instance.LoadLanguage());
		Tap(option + "/Button_Cs");
		Wait<CsViewController>();
	}

	[Fact]
	public void NewPlayerStoryStepsUpToTheFirstChapter()
	{
		Boot();
		Assert.Contains("Welcome aboard", GameSession.Show());
		FinishIntro();
		Assert.Equal(1, TutorialManager.Instance.lastChapterIndex);
		Assert.DoesNotContain("Popup_Tutorial", GameSession.Show());
	}

	[Fact]
	public void MissionRewardLevelUpNoticeOpensTheUnlockedContents()
	{
		Boot(true);
		Tap(Lobby + "/MenuObj/_missionButton");
		Wait<Popup_Mission>().OnBtnMissionType(1);
		GameSession.Command("send " + Path(GameSession.Find<Popup_Mission>().missionDailyObj) + "/Content/mission_0 OnBtnReward");
		Assert.Contains("textNowLevel \"3\"", Path(Wait<Popup_LevelUp>()) + GameSession.Show());
		GameSession.Find<Popup_LevelUp>().BtnOk();
		GameSession.RunUntil(() => false, 0.5f);
		Assert.Contains("Partner fishing is open!", GameSession.Show());
		Assert.Equal(1, BF_DataManager.Instance.unlockContentsType);
	}

	[Fact]
	public void HelpOpensAndTheBackKeyAsksToQuit()
	{
		Boot(true);
		Tap(Path(Wait<AttendanceViewController>()) + "/_pageCloseBtn");
		Tap(Lobby + "/MenuObj/_menuButton");
		Tap(Lobby + "/MenuObj/SubMenuObj/_helpButton");
		Tap(Path(Wait<PopupViewController>()) + "/BtnClose");
		// The first back key closes the sub menu.
		GameSession.Command("key Escape");
		GameSession.RunUntil(() => false, 0.5f);
		GameSession.Command("key Escape");
		Assert.Contains("textInfo \"Quit the game?\"", Path(Wait<Popup_Lobby>()) + GameSession.Show());
		GameSession.Find<Popup_Lobby>().OnBtnOk();
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void PartnerRoomShareSavesTheScreenshot()
	{
		Boot(true);
		Tap(Lobby + "/PartnerMenuObj/_partnerButton");
		string room = Path(Wait<PartnerViewController>());
		Tap(room + "/_partnerFullViewBtn");
		Tap(room + "/_partnerShareBtn");
		Assert.True(File.Exists(System.IO.Path.Combine(Application.temporaryCachePath, "ffSharedImg.png")));
	}
}
