using BaseFrame;
using DorteTor;
using UnityEngine;
using Xunit;

// F14 missions, F15 attendance, F16 mail: reached from the lobby's buttons on a new player.
[Collection("EngineHost")]
public class MissionsTests
{
	static T Open<T>(string lobbyButton, bool boot = true) where T : Component
	{
		if (boot)
			GameSession.BootPastTheStory();
		string lobby = GameSession.PathOf(GameSession.Find<LobbyViewController>());
		// The sub menu's buttons show once the lobby's menu button opens it.
		if (lobbyButton.StartsWith("MenuObj/SubMenuObj/"))
			GameSession.Tap(lobby + "/MenuObj/_menuButton");
		GameSession.Tap(lobby + "/" + lobbyButton);
		return GameSession.Wait<T>();
	}

	static MissionDataInfo Daily(int index)
	{
		return BF_DataManager.Instance.missionData.GetMissionDataInfolist(eMissionType.Daily).Find(x => x.missionIndex == index);
	}

	[Fact]
	public void MissionPopupListsStageDailyAndAchievementMissions()
	{
		var popup = Open<Popup_Mission>("MenuObj/_missionButton");
		Assert.Contains("MissionTitle_10101", GameSession.Show());
		popup.OnBtnMissionType(1);
		Assert.Contains("MissionTitle_30002", GameSession.Show());
		popup.OnBtnMissionType(2);
		Assert.Contains("MissionTitle_20001", GameSession.Show());
	}

	[Fact]
	public void ReceivingADailyRewardCompletesIt()
	{
		var popup = Open<Popup_Mission>("MenuObj/_missionButton");
		popup.OnBtnMissionType(1);
		Assert.Contains("Text_Progress \"1 / 2\"", GameSession.Show());
		GameSession.Command("send " + GameSession.PathOf(popup.missionDailyObj) + "/Content/mission_0 OnBtnReward");
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_MissionRewardReceiveNotify>() != null, 10f), GameSession.Show());
		Assert.Equal(eMissionStatus.Complete, Daily(30001).missionStatus);
		string screen = GameSession.Show();
		Assert.Contains("Text_Progress \"2 / 2\"", screen);
		Assert.Contains("50 Coins", screen);
	}

	[Fact]
	public void DailyCompleteRewardShowsItsRewardsUntilAllAreDone()
	{
		var popup = Open<Popup_Mission>("MenuObj/_missionButton");
		popup.OnBtnMissionType(1);
		popup.missionDailyObj.OnBtnAllCompleteReward();
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_DailyCompleteReward>() != null, 5f), GameSession.Show());
		string screen = GameSession.Show();
		Assert.Contains("\"x1000\"", screen);
		Assert.Contains("\"x30\"", screen);
	}

	static bool Next(Component popup)
	{
		popup?.SendMessage("OnBtnNext");
		return popup == null;
	}

	// Stage 2's mission waits: entering the stage tells its story and offers it; the stage's mission button gives it up.
	[Fact]
	public void StageMissionIsAcceptedAndGivenUpInTheStage()
	{
		GameSession.BootToLobby("Missions");
		Assert.True(GameSession.RunUntil(() => Next(GameSession.Find<Popup_TutorialIntro>()) && Next(GameSession.Find<Popup_TutorialChapter>()), 30f), GameSession.Show());
		var map = Open<SelectMap_Ui>("_fishingButton", false);
		Assert.StartsWith("sent", GameSession.Command("send " + GameSession.PathOf(map) + "/Scroll/Content/slotMap_2 OnBtnSelect"));
		GameSession.Find<SelectMapFishInfo>().OnBtnStartGame();
		Assert.True(GameSession.RunUntil(() => Next(GameSession.Find<Popup_MissionStageStory>()) && GameSession.Find<Popup_MissionStageInfo>() != null, 30f), GameSession.Show());
		var stage = BF_DataManager.Instance.missionData.GetMissionDataInfolistForStage(2);
		GameSession.Find<Popup_MissionStageInfo>().OnBtnOk(1);
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_MissionStageInfo>() == null, 10f), GameSession.Show());
		Assert.Equal(eMissionStatus.Progress, stage[0].missionStatus);
		Assert.Contains("Text_stageMissionTitle \"MissionTitle_10201\"", GameSession.Show());
		GameSession.Find<FF_InGame_Ui>().OnBtnStageMissionInfo();
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_MissionStageInfo>() != null, 10f), GameSession.Show());
		GameSession.Find<Popup_MissionStageInfo>().OnBtnGiveUp();
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_MissionStageInfo>() == null, 10f), GameSession.Show());
		Assert.Empty(BF_DataManager.Instance.missionData.GetMissionDataInfolistForStage(2));
	}

	[Fact]
	public void AttendanceShowsTheDaysAfterTheCheck()
	{
		Open<AttendanceViewController>("MenuObj/SubMenuObj/_attendanceButton");
		Assert.NotNull(GameIoc.AttendanceViewModel.CurrentTime);
		string screen = GameSession.Show();
		Assert.Contains("_title \"Attendance\"", screen);
		Assert.Contains("AttendanceItem007", screen);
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
