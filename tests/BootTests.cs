using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using BaseFrame;
using DorteTor;
using Xunit;

// Entry -> Gdpr -> Title -> Lobby as a player starts the game: a new account, then the next start.
[Collection("EngineHost")]
public class BootTests
{
	[Fact]
	public void NewPlayerNamesTheAccountAndReachesTheLobby()
	{
		GameSession.BootToLobby("Skipper");

		Assert.Equal(new[] { "/ci", "/gameRun", "/user/at/reg", "/lobby", "/partner/partnerinfoAll" },
			GameSession.Server.Routes.Take(5));
		Assert.Equal("Skipper", BF_DataManager.Instance.playerData.nickName);
		// A new player starts in the tutorial: its intro greets the player by name over the lobby.
		string screen = GameSession.Command("show");
		Assert.Contains("Lobby_Ui", screen);
		Assert.Contains("Popup_TutorialIntro", screen);
		Assert.Contains("Skipper", screen);
	}

	[Fact]
	public void AKoreanDeviceAgreesToThePrivacyPolicyAndTheTermsFirst()
	{
		var language = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
		try
		{
			GameSession.Start(until: () => GameSession.Show().Contains("_explainLabel \"Privacy policy\""));
			// The notice that both are agreed to shows only after the second.
			Assert.DoesNotContain("CompleteAgreeInfo", GameSession.Show());
			GameSession.Tap("AgreeInfo/_confirmButton");
			GameSession.Sees("_explainLabel \"Terms of use\"");
			GameSession.Tap("AgreeInfo/_confirmButton");
			GameSession.Sees("CompleteAgreeInfo");
			Assert.True(GameSession.RunUntil(() => GameSession.Find<CertificationViewController>()?.transform.Find("GuestButton").gameObject.activeInHierarchy == true, 60f), GameSession.Show());
			Assert.DoesNotContain("CompleteAgreeInfo", GameSession.Show());
		}
		finally { CultureInfo.CurrentUICulture = language; }
	}

	[Fact]
	public void TheNicknameCheckRefusesSpecialCharacters()
	{
		string popup = GameSession.NewAccount();
		GameSession.EnterNickname(popup, "Bad!");

		Assert.Contains("The nickname contains characters that are not allowed.", GameSession.Command("show"));
		Assert.NotNull(GameSession.Find<Popup_InputNickName>());
		Assert.DoesNotContain("/user/at/reg", GameSession.Server.Routes);
	}

	[Fact]
	public void TheNextStartLogsStraightIn()
	{
		GameSession.BootToLobby("Skipper");

		// The lobby set "MoreGame": the next start shows the more-games page before it logs in.
		GameSession.Start(GameSession.DataFolder, () => GameSession.Find<MoreButton>() != null);
		GameSession.Tap(GameSession.PathOf(GameSession.Find<MoreButton>()));
		GameSession.WaitForLobby();

		Assert.Contains("/gameRun", GameSession.Server.Routes);
		Assert.DoesNotContain("/user/at/reg", GameSession.Server.Routes);
		Assert.Equal("Skipper", BF_DataManager.Instance.playerData.nickName);
	}

	[Fact]
	public void AFailedClientInitOffersARetry()
	{
		GameSession.BootToLobby("Skipper");

		// The next start asks for the client setup only after the more-games page; the server is busy once.
		GameSession.Start(GameSession.DataFolder, () => GameSession.Find<MoreButton>() != null);
		GameSession.ServerState["routes"]["/ci"] = new JsonObject { ["code"] = 1003 };
		GameSession.Tap(GameSession.PathOf(GameSession.Find<MoreButton>()));
		GameSession.Sees("The server is busy. Please try again.");
		GameSession.ServerState["routes"].AsObject().Remove("/ci");
		GameSession.Tap("popupNetworkConnectError/btnOk");
		GameSession.WaitForLobby();
	}
}
