using BaseFrame;
using DorteTor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

[Collection("EngineHost")]
public class QaProbeTests
{
	readonly ITestOutputHelper o;
	public QaProbeTests(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Probe()
	{
		GameSession.BootToLobby("Skipper");
		for (int i = 0; i < 10; i++) { GameSession.Command("key Escape"); GameSession.RunUntil(() => false, 1f); }
		GameSession.Command("send Lobby_Ui001 OnBtnMenuType 2"); GameSession.RunUntil(() => false, 2f);
		GameSession.Command("send Popup_Mission001 OnBtnMissionType 2"); GameSession.RunUntil(() => false, 1f);
		o.WriteLine(GameSession.Command("send AchieveMissionListUnit001 OnBtnReward")); GameSession.RunUntil(() => GameSession.Find<Popup_LevelUp>() != null, 5f);
		var p = GameSession.Find<Popup_LevelUp>();
		var an = p.GetComponent<Animator>();
		o.WriteLine("ctrl " + (an.runtimeAnimatorController?.animationClips?.Length) + " clip0 " + an.runtimeAnimatorController?.animationClips?[0]?.name + " ev " + an.runtimeAnimatorController?.animationClips?[0]?.events.Length);
		GameSession.RunUntil(() => false, 2f);
		o.WriteLine(GameSession.Command("show"));
	}
}
