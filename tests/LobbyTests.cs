/*
 * Exercises the lobby's menus for a new player or one past the story. Boot starts the session and
 * stores the lobby's path in the static Lobby field, which every tap path is built from. The tests
 * then open each view by its button path and check three things: the screen dump, view models or
 * managers (TutorialManager, BF_DataManager, BF_Sound, BF_App), and outside effects such as the
 * active scene, a written file or a quit request.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// F17-F24 and the lobby hub (help, back key): reached from the lobby of a new player.
// The mission reward's level-up is in TutorialTests, the master cup's entry in MasterCupGameTests.
[Collection("EngineHost")]
public class LobbyTests
{
	/// <summary>
	/// Static, and set by Boot in each test; a test must call Boot before building paths, or it
	/// would use the previous test's value.
	/// </summary>
	static string Lobby;

	// A new player, or one past the story, whose lobby shows its menus.
	static void Boot(bool pastTheStory = false)
	{
		// A past-the-story player skips the intro. The other branch boots the player "Skipper"
		// with the intro still pending, which the profile and story tests finish themselves.
		if (pastTheStory)
			GameSession.BootPastTheStory();
		else
			GameSession.BootToLobby("Skipper");
		Lobby = GameSession.Lobby;
	}

	[Fact]
	public void ContentsTutorialsShowOnceAndTheFishBookSendsACollectionReward()
	{
		Boot(true);
		// The bag's tutorial, read through, shows no more; the fish book's still shows.
		GameSession.Tap(Lobby + "/MenuObj/_tackleButton");
		string bag = GameSession.PathOf(GameSession.Wait<Inventory_Ui>());
		GameSession.Wait<Popup_ContentsTutorial>();
		// Next advances the contents tutorial on each pass, and RunUntil repeats it until Next
		// returns true or 10 seconds pass.
		Assert.True(GameSession.RunUntil(() => GameSession.Next(GameSession.Find<Popup_ContentsTutorial>()), 10f), GameSession.Show());
		GameSession.Tap(bag + "/Button_Close");
		GameSession.Tap(Lobby + "/MenuObj/_tackleButton");
		Assert.Null(GameSession.Find<Popup_ContentsTutorial>());
		GameSession.Tap(bag + "/Button_Close");
		GameSession.Tap(Lobby + "/MenuObj/_menuButton");
		GameSession.Tap(Lobby + "/MenuObj/SubMenuObj/_fishBookButton");
		string book = GameSession.PathOf(GameSession.Wait<CollectionViewController>());
		Assert.Contains("Item (Fish_1)", GameSession.Show());
		GameSession.Wait<Popup_ContentsTutorial>();
		Assert.True(GameSession.RunUntil(() => GameSession.Next(GameSession.Find<Popup_ContentsTutorial>()), 10f), GameSession.Show());
		// Waits until the tutorial entry at index 3 has contents_state set before the reward tab
		// is used.
		Assert.True(GameSession.RunUntil(() => TutorialManager.Instance.contentsTutorialList[3].contents_state, 5f), GameSession.Show());
		GameSession.Tap(book + "/TabReward");
		Assert.Contains("[toggle off]", GameSession.Show());
		// Tap returns the screen after the tap, where the receive button has turned into
		// _rewardedButton.
		Assert.Contains("_rewardedButton", GameSession.Tap(book + "/Reward/content/Cell0/_receiveButton"));
		Assert.True(GameIoc.ViewModel.GetInstance<CollectionViewModel>().IsReceiveCompleteAchievementReward(3));
		// A BasePopup covers the book after the reward; BtnBlindOk closes it so the fish cell can
		// be tapped.
		GameSession.Tap(GameSession.Find<BasePopup>(), "BtnBlindOk");
		GameSession.Tap(book + "/Reward/content/Cell0/_fishContent/Item (Fish_1)");
		GameSession.Wait<FishInfomationViewController>();
		Assert.Contains("_worldRankerNickNameText \"Ace\"", GameSession.Show());
	}

	[Fact]
	public void RankingShowsTheSeasonItsRewardsAndPaysTheReward()
	{
		Boot(true);
		Assert.Contains("RankingText \"2nd\"", GameSession.Show());
		GameSession.Tap(Lobby + "/RankingObj/RankUiShowBtn");
		string ranking = GameSession.PathOf(GameSession.Wait<RankingViewController>());
		Assert.Contains("NickNameText \"Ace\"", GameSession.Show());
		GameSession.Tap(ranking + "/RewardInfoBtn");
		// C# evaluates the operands left to right, so Wait finishes before Show captures the
		// screen; the path only adds to the string searched.
		Assert.Contains("Count \"x500\"", GameSession.PathOf(GameSession.Wait<Ranking_PopupRewardInfo>()) + GameSession.Show());
		GameSession.Find<Ranking_PopupRewardInfo>().ButtonClose();
		// The season has ended unrewarded: the claim goes to the server and its success is told.
		GameSession.Tap(ranking + "/RewardedBtn");
		GameSession.Answered("/ranking/season/reward");
		GameSession.SeesNow("TextInfoCenter \"Your season reward was sent to your mailbox.\"");
	}

	[Fact]
	public void ProfileShowsTheGradeAndChangesTheNickname()
	{
		Boot();
		GameSession.FinishIntro();
		GameSession.Tap("_vipButton");
		string profile = GameSession.PathOf(GameSession.Wait<MyProfileViewController>());
		// A new player's grade starts at 0 of 2000 points with the grade 1 picture.
		Assert.Contains("textUserGradePoint \"0/2000\"", GameSession.Show());
		Assert.Contains("imageUserGradeThumbnail [image UserGrade_1]", GameSession.Show());
		// An open grade's picture, chosen from the grid, shows at the top.
		Assert.Contains("imageUserGradeThumbnail [image UserGrade_2]", GameSession.Tap(profile + "/Grade/grid/Item(Clone)#2/buttonGrade"));
		GameSession.Tap(profile + "/buttonNickNameChange");
		string input = GameSession.PathOf(GameSession.Wait<Popup_InputNickName>());
		// The type command puts "Mariner" into the input field at that path before the change
		// button is tapped.
		GameSession.Command("type " + input + "/Input Mariner");
		Assert.Contains("textPlayerNickName \"Mariner\"", GameSession.Tap(input + "/BtnChange"));
		// The new name is stored in playerData as well as shown on the profile.
		Assert.Equal("Mariner", BF_DataManager.Instance.playerData.nickName);
	}

	// On an EU device (a German locale) the options end with the GDPR button, whose Gdpr scene goes on to the title.
	[Fact]
	public void OptionsKeepMusicUnitAndLanguage()
	{
		// The UI culture is saved here and restored in finally, so a failing Options call does not
		// leave de-DE for later tests.
		var locale = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
		try { Options(); } finally { CultureInfo.CurrentUICulture = locale; }
	}

	static void Options()
	{
		Boot(true);
		GameSession.Tap(Lobby + "/MenuObj/_menuButton");
		GameSession.Tap(Lobby + "/MenuObj/SubMenuObj/_optionButton");
		string option = GameSession.PathOf(GameSession.Wait<OptionViewController>());
		GameSession.Tap(option + "/SetMusic/Off");
		// Choosing Ft turns the Cm toggle off; both the stored sound setting and the distance unit
		// are checked next.
		Assert.Contains("Cm [toggle off]", GameSession.Tap(option + "/Ft"));
		Assert.False(BF_Sound.Instance.LoadBGMOnOff());
		Assert.Equal(BF_Enum.eUnitType.ft, BF_DataManager.Instance.distanceUnitType);
		GameSession.Tap(option + "/Button_Language");
		// Item(Clone)#4 in the language grid is the one the next assertion expects to be saved as
		// Japanese.
		GameSession.Tap(GameSession.Wait<Popup_LanguageViewController>(), "objectListGrid/Item(Clone)#4");
		Assert.Equal((int)BF_Enum.eLanguage.Japanese, BF_App.Instance.LoadLanguage());
		GameSession.Tap(option + "/Button_Cs");
		GameSession.Wait<CsViewController>();
		// The back key closes the Cs view; RunUntil allows up to 5 seconds for it to disappear.
		GameSession.Command("key Escape");
		Assert.True(GameSession.RunUntil(() => GameSession.Find<CsViewController>() == null, 5f), GameSession.Show());
		GameSession.Tap(option + "/Button_Gdpr");
		// Under de-DE the GDPR button can be tapped, and its flow must reach the Title scene
		// within 10 seconds.
		Assert.True(GameSession.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 10f), GameSession.Show());
	}

	[Fact]
	public void NewPlayerStoryStepsUpToTheFirstChapter()
	{
		Boot();
		Assert.Contains("Welcome aboard", GameSession.Show());
		GameSession.FinishIntro();
		Assert.Equal(1, TutorialManager.Instance.lastChapterIndex);
		Assert.DoesNotContain("Popup_Tutorial", GameSession.Show());
	}

	[Fact]
	public void HelpOpensAndTheBackKeyAsksToQuit()
	{
		Boot(true);
		// For a player past the story, attendance opens over the lobby and is closed before the
		// menu is used.
		GameSession.Tap(GameSession.Wait<AttendanceViewController>(), "_pageCloseBtn");
		GameSession.Tap(Lobby + "/MenuObj/_menuButton");
		GameSession.Tap(Lobby + "/MenuObj/SubMenuObj/_helpButton");
		var help = FlowNavigationHelper.GetPopupViewController<Popup_Help>(ePopupUi.Popup_Help);
		Assert.True(help != null && help.IsVisible, GameSession.Show());
		var helpRows = TableData.Instance.GetHelpList();
		// Every row of the help table must have exactly one active entry under List.
		Assert.Equal(helpRows.Count, help.transform.Find("List").Cast<Transform>().Count(t => t.gameObject.activeSelf));
		Assert.Equal(BF_Localization.Instance.GetText(helpRows[0].Name, eTextCategory.Help), help.transform.Find("TextTitle").GetComponent<Text>().text);
		GameSession.Tap(help, "List/slot1");
		// slot1 selects the second row, whose detail text is looked up as that row's name plus
		// "_1".
		Assert.Equal(BF_Localization.Instance.GetText(helpRows[1].Name + "_1", eTextCategory.Help), help.transform.Find("TextDetail").GetComponent<Text>().text);
		GameSession.Tap(help, "BtnClose");
		Assert.False(FlowNavigationHelper.HasPopup(ePopupUi.Popup_Help));
		// The first back key closes the sub menu.
		GameSession.Command("key Escape");
		// Runs half a second between the two keys, so the second Escape is handled after the sub
		// menu has closed.
		GameSession.RunUntil(() => false, 0.5f);
		GameSession.Command("key Escape");
		Assert.Contains("textInfo \"Quit the game?\"", GameSession.PathOf(GameSession.Wait<Popup_Lobby>()) + GameSession.Show());
		GameSession.Tap(GameSession.Find<Popup_Lobby>(), "btnOk");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void PartnerRoomShareSavesTheScreenshot()
	{
		Boot(true);
		GameSession.Tap(Lobby + "/PartnerMenuObj/_partnerButton");
		string room = GameSession.PathOf(GameSession.Wait<PartnerViewController>());
		GameSession.Tap(room + "/_partnerFullViewBtn");
		GameSession.Tap(room + "/_partnerShareBtn");
		// Sharing writes ffSharedImg.png into Unity's temporaryCachePath.
		Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "ffSharedImg.png")));
	}

	[Fact]
	public void TheCoinLabelEndsOnTheLatestAmount()
	{
		Boot(true);
		GameSession.Tap(GameSession.Wait<AttendanceViewController>(), "_pageCloseBtn");
		// A large gain counts up over a second; a small change arrives before it ends.
		GameIoc.PlayerViewModel.SetCoin(11000);
		GameSession.RunUntil(() => false, 0.3f);
		GameIoc.PlayerViewModel.SetCoin(10990);
		GameSession.RunUntil(() => false, 2f);
		GameSession.SeesNow("_coinLabel \"10990\"");
	}
}
