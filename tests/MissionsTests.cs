using System.Linq;
using BaseFrame;
using DorteTor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// F14 missions, F15 attendance, F16 mail: reached from the lobby's buttons on a new player.
// A daily reward's payout and its level-up are in TutorialTests.
[Collection("EngineHost")]
public class MissionsTests
{
	static T Open<T>(string lobbyButton, bool boot = true) where T : Component
	{
		if (boot)
			GameSession.BootPastTheStory();
		// The sub menu's buttons show once the lobby's menu button opens it.
		if (lobbyButton.StartsWith("MenuObj/SubMenuObj/"))
			GameSession.Tap(GameSession.Lobby + "/MenuObj/_menuButton");
		GameSession.Tap(GameSession.Lobby + "/" + lobbyButton);
		return GameSession.Wait<T>();
	}

	// The stage mission in progress is given up from the list: the info popup closes and the list drops it.
	[Fact]
	public void MissionPopupListsStageDailyAndAchievementMissions()
	{
		var popup = Open<Popup_Mission>("MenuObj/_missionButton");
		Assert.Contains("Lake Catch", GameSession.Show());
		GameSession.Tap(popup, "MissionStageObj/Content/StageMissionListUnit001");
		GameSession.Tap(GameSession.Wait<Popup_MissionStageInfo>(), "MissionInfo/statusProgress/Button_GiveUp");
		GameSession.Answered("/mission/giveup");
		Assert.Null(GameSession.Find<Popup_MissionStageInfo>());
		Assert.DoesNotContain("Lake Catch", GameSession.Show());
		GameSession.Tap(popup, "Button_Tab_off_1");
		Assert.Contains("Catch 2 fish", GameSession.Show());
		GameSession.Tap(popup, "Button_Tab_off_2");
		Assert.Contains("Angler", GameSession.Show());
	}

	[Fact]
	public void DailyCompleteRewardShowsItsRewardsUntilAllAreDone()
	{
		var popup = Open<Popup_Mission>("MenuObj/_missionButton");
		GameSession.Tap(popup, "Button_Tab_off_1");
		GameSession.Tap(popup, "MissionDailyObj/Button_AllCompleteReward");
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_DailyCompleteReward>() != null, 5f), GameSession.Show());
		string screen = GameSession.Show();
		Assert.Contains("\"x1000\"", screen);
		Assert.Contains("\"x30\"", screen);
	}

	// Stage 2's mission waits: entering the stage tells its story and offers it; the stage's mission button gives it up.
	[Fact]
	public void StageMissionIsAcceptedAndGivenUpInTheStage()
	{
		GameSession.BootToLobby("Missions", state => state["player"]["tier"] = 2);
		GameSession.FinishIntro();
		var map = Open<SelectMap_Ui>("_fishingButton", false);
		GameSession.Tap(map, "Scroll/Content/slotMap_2/BtnSelect");
		GameSession.Tap(map, "FishInfo/Button_Start");
		Assert.True(GameSession.RunUntil(() => GameSession.Next(GameSession.Find<Popup_MissionStageStory>()) && GameSession.Find<Popup_MissionStageInfo>() != null, 30f), GameSession.Show());
		var stage = BF_DataManager.Instance.missionData.GetMissionDataInfolistForStage(2);
		GameSession.Tap(GameSession.Find<Popup_MissionStageInfo>(), "MissionInfo/statusWait/Button_Accept");
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_MissionStageInfo>() == null, 10f), GameSession.Show());
		Assert.Equal(eMissionStatus.Progress, stage[0].missionStatus);
		Assert.Contains("Text_stageMissionTitle \"Deep Sea Catch\"", GameSession.Show());
		GameSession.Tap(GameSession.Game, "Button_stageMissionInfo");
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_MissionStageInfo>() != null, 10f), GameSession.Show());
		GameSession.Tap(GameSession.Find<Popup_MissionStageInfo>(), "MissionInfo/statusProgress/Button_GiveUp");
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_MissionStageInfo>() == null, 10f), GameSession.Show());
		Assert.Empty(BF_DataManager.Instance.missionData.GetMissionDataInfolistForStage(2));
	}

	// The server's count is one day: the check marks day 1 received and plays its animation once; day 7 is the special reward.
	[Fact]
	public void AttendanceMarksTheCheckedDaysAndShowsEachDaysReward()
	{
		var days = Open<AttendanceViewController>("MenuObj/SubMenuObj/_attendanceButton").transform.Find("Content").GetComponentsInChildren<AttendanceBaseItemViewController>();
		Assert.Equal(new[] { true, false, false, false, false, false, false }, days.Select(d => d.transform.Find("_rewardedCheckObj").gameObject.activeSelf));
		Assert.True(days[0].Animator.enabled);
		Assert.False(days[1].Animator.enabled);
		Assert.Equal(new[] { false, false, false, false, false, false, true }, days.Select(d => d.transform.Find("_specialObj").gameObject.activeSelf));
		Assert.Equal(new[] { "100", "200", "300", "400", "500", "600", "10" }, days.Select(d => d.transform.Find("_textCount").GetComponent<Text>().text));
		GameSession.SeesNow("_Img [image Item_6301]");
	}

	[Fact]
	public void MailListsGiftsAndReceivesOneThenAll()
	{
		string mail = GameSession.PathOf(Open<MailViewController>("MenuObj/_mailButton"));
		var mails = BF_DataManager.Instance.mailData;
		Assert.Equal(3, mails.GetMailDataInfoListCount());
		Assert.Contains("500 Coins", GameSession.Show());
		GameSession.Tap(mail + "/ItemSheet/Contents/Item (0)/_receiveButton");
		Assert.True(GameSession.RunUntil(() => mails.GetMailDataInfoListCount() == 2, 10f), GameSession.Show());
		Assert.DoesNotContain("500 Coins", GameSession.Show());
		GameSession.Tap(mail + "/ReceiveAllButton");
		Assert.True(GameSession.RunUntil(() => mails.GetMailDataInfoListCount() == 1, 10f), GameSession.Show());
		Assert.Contains("Starter Rod x1", GameSession.Show());
	}
}
