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
			GameSession.BootToLobby("Missions");
		Tap(GameSession.PathOf(GameSession.Find<LobbyViewController>()) + "/" + lobbyButton);
		return Wait<T>();
	}

	static T Wait<T>() where T : Component
	{
		Assert.True(GameSession.RunUntil(() => GameSession.Find<T>() != null, 10f), "no " + typeof(T).Name + "\n" + Show());
		GameSession.RunUntil(() => false, 0.5f);
		return GameSession.Find<T>();
	}

	static void Tap(string path) { Assert.StartsWith("tapped", GameSession.Command("tap " + path)); }

	static string Show() { return GameSession.Command("show"); }

	static MissionDataInfo Daily(int index)
	{
		return BF_DataManager.Instance.missionData.GetMissionDataInfolist(eMissionType.Daily).Find(x => x.missionIndex == index);
	}

	[Fact]
	public void MissionPopupListsStageDailyAndAchievementMissions()
	{
		var popup = Open<Popup_Mission>("_missionButton");
		Assert.Contains("MissionTitle_10101", Show());
		popup.OnBtnMissionType(1);
		Assert.Contains("MissionTitle_30002", Show());
		popup.OnBtnMissionType(2);
		Assert.Contains("MissionTitle_20001", Show());
	}

	[Fact]
	public void ReceivingADailyRewardCompletesIt()
	{
		var popup = Open<Popup_Mission>("_missionButton");
		popup.OnBtnMissionType(1);
		Assert.Contains("Text_Progress \"1 / 2\"", Show());
		GameSession.Command("send " + GameSession.PathOf(popup.missionDailyObj) + "/Content/mission_0 OnBtnReward");
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_MissionRewardReceiveNotify>() != null, 10f), Show());
		Assert.Equal(eMissionStatus.Complete, Daily(30001).missionStatus);
		string screen = Show();
		Assert.Contains("Text_Progress \"2 / 2\"", screen);
		Assert.Contains("50 Coins", screen);
	}

	[Fact]
	public void DailyCompleteRewardShowsItsRewardsUntilAllAreDone()
	{
		var popup = Open<Popup_Mission>("_missionButton");
		popup.OnBtnMissionType(1);
		popup.missionDailyObj.OnBtnAllCompleteReward();
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_DailyCompleteReward>() != null, 5f), Show());
		string screen = Show();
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
		Assert.True(GameSession.RunUntil(() => Next(GameSession.Find<Popup_TutorialIntro>()) && Next(GameSession.Find<Popup_TutorialChapter>()), 30f), Show());
		var map = Open<SelectMap_Ui>("_fishingButton", false);
		Assert.StartsWith("sent", GameSession.Command("send " + GameSession.PathOf(map) + "/Scroll/Content/slotMap_2 OnBtnSelect"));
		GameSession.Find<SelectMapFishInfo>().OnBtnStartGame();
		Assert.True(GameSession.RunUntil(() => Next(GameSession.Find<Popup_MissionStageStory>()) && GameSession.Find<Popup_MissionStageInfo>() != null, 30f), Show());
		var stage = BF_DataManager.Instance.missionData.GetMissionDataInfolistForStage(2);
		GameSession.Find<Popup_MissionStageInfo>().OnBtnOk(1);
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_MissionStageInfo>() == null, 10f), Show());
		Assert.Equal(eMissionStatus.Progress, stage[0].missionStatus);
		Assert.Contains("Text_stageMissionTitle \"MissionTitle_10201\"", Show());
		GameSession.Find<FF_InGame_Ui>().OnBtnStageMissionInfo();
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_MissionStageInfo>() != null, 10f), Show());
		GameSession.Find<Popup_MissionStageInfo>().OnBtnGiveUp();
		Assert.True(GameSession.RunUntil(() => GameSession.Find<Popup_MissionStageInfo>() == null, 10f), Show());
		Assert.Empty(BF_DataManager.Instance.missionData.GetMissionDataInfolistForStage(2));
	}

	[Fact]
	public void AttendanceShowsTheDaysAfterTheCheck()
	{
		Open<AttendanceViewController>("_attendanceButton");
		Assert.NotNull(GameIoc.AttendanceViewModel.CurrentTime);
		string screen = Show();
		Assert.Contains("_title \"Attendance\"", screen);
		Assert.Contains("AttendanceItem007", screen);
	}

	[Fact]
	public void MailListsGiftsAndReceivesOneThenAll()
	{
		string mail = GameSession.PathOf(Open<MailViewController>("_mailButton"));
		var mails = BF_DataManager.Instance.mailData;
		Assert.Equal(3, mails.GetMailDataInfoListCount());
		Assert.Contains("500 Coins", Show());
		Tap(mail + "/ItemSheet/Contents/Item (0)/_receiveButton");
		Assert.True(GameSession.RunUntil(() => mails.GetMailDataInfoListCount() == 2, 10f), Show());
		Assert.DoesNotContain("500 Coins", Show());
		Tap(mail + "/ReceiveAllButton");
		Assert.True(GameSession.RunUntil(() => mails.GetMailDataInfoListCount() == 1, 10f), Show());
		Assert.Contains("Starter Rod x1", Show());
	}
}
