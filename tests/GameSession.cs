extern alias PlayerApp;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using Xunit;

// The game as the Player runs it, for the job tests: the server stand-in, a fresh data folder,
// the Entry scene and the player loop; the device's typed lines go through Command.
public static class GameSession
{
	public static GameServer.Server Server { get; private set; }
	public static string DataFolder { get; private set; }

	/// <summary>Starts the game on Entry (a new data folder unless one is given); runs it until the Title offers the login.</summary>
	public static void Start(string dataFolder = null, Func<bool> until = null)
	{
		Server?.Dispose();
		// One process runs every test: what a new start would have fresh is made fresh here.
		typeof(SceneController).GetField("_isLoadedBootstrap", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		ClearTables();
		PathologicalGames.PoolManager.Pools.Clear();
		// The screens of earlier starts never drop their broker subscriptions, nor their messenger registrations.
		((IDictionary)typeof(UniRx.MessageBroker).GetField("_subjects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UniRx.MessageBroker.Default)).Clear();
		GameMessenger.Instance = new GalaSoft.MvvmLight.Messaging.Messenger();
		BF_App.isMoregame = false;
		BF_DataManager.Instance.unlockContentsType = 0;
		DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "gamesession_" + Guid.NewGuid().ToString("N"));
		Directory.SetCurrentDirectory(RepoRoot());
		Server = PlayerApp::Player.PlayerBoot.Start(DataFolder, 0);
		Assert.True(RunUntil(() => Find<FlowNavigation>() != null, 10f), "no navigation");
		HookNavigation();
		until = until ?? (() => Find<CertificationViewController>()?.transform.Find("GuestButton").gameObject.activeInHierarchy == true);
		Assert.True(RunUntil(until, 60f), "the start stopped\n" + Command("show"));
	}

	/// <summary>Empties the tables' static row registries, as a new process has them; the loaders refuse a second copy of a row.</summary>
	public static void ClearTables()
	{
		foreach (var type in typeof(BaseTable).Assembly.GetTypes())
			if (typeof(BaseTable).IsAssignableFrom(type))
				(type.GetField("Manager", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as IDictionary)?.Clear();
	}

	/// <summary>FlowNavigationHelper hooks the navigation (made if none) in its static constructor, once per
	/// process; a test with a navigation of its own runs this again.</summary>
	public static void HookNavigation()
	{
		var hook = new DynamicMethod("hook", null, Type.EmptyTypes, typeof(FlowNavigationHelper).Module, true);
		hook.GetILGenerator().Emit(OpCodes.Call, typeof(FlowNavigationHelper).TypeInitializer);
		hook.GetILGenerator().Emit(OpCodes.Ret);
		hook.Invoke(null, null);
	}

	/// <summary>A new player: Guest, OK on the guest notice, the nickname typed, OK; then the lobby.</summary>
	public static void BootToLobby(string nickname = "tester", Action<JsonObject> prepare = null)
	{
		string popup = NewAccount();
		prepare?.Invoke(ServerState);
		EnterNickname(popup, nickname);
		WaitForLobby();
	}

	/// <summary>A new start up to the nickname popup (Guest, OK on the guest notice, no account); its path.</summary>
	public static string NewAccount()
	{
		Start();
		Do("tap GuestButton");
		Assert.True(RunUntil(() => Find<BasePopup>() != null, 10f), "no guest notice\n" + Command("show"));
		Do("tap " + PathOf(Find<BasePopup>()) + "/BtnOk");
		Assert.True(RunUntil(() => Find<Popup_InputNickName>() != null, 10f), "no nickname popup\n" + Command("show"));
		return PathOf(Find<Popup_InputNickName>());
	}

	public static void EnterNickname(string popup, string nickname)
	{
		Do("type " + popup + "/Input " + nickname);
		Do("tap " + popup + "/BtnOk");
		RunUntil(() => false, 1f);
	}

	public static void WaitForLobby()
	{
		Assert.True(RunUntil(() => Find<LobbyViewController>() != null && Find<LobbyViewController>().IsVisible, 30f), "no lobby\n" + Command("show"));
		RunUntil(() => false, 1f);
	}

	/// <summary>A player past the story (the server's record has the first chapters done): a new account
	/// at tutorial step 2, named Angler, in the lobby. <paramref name="prepare"/> may change the server's record first.</summary>
	public static void BootPastTheStory(Action<JsonObject> prepare = null)
	{
		string nickname = NewAccount();
		var state = ServerState;
		state["tutorial"]["current_step"] = 2;
		prepare?.Invoke(state);
		EnterNickname(nickname, "Angler");
		WaitForLobby();
	}

	/// <summary>The new player's story: the intro's lines, then the first chapter's line.</summary>
	public static void FinishIntro()
	{
		Assert.True(RunUntil(() => Next(Find<Popup_TutorialIntro>()) && Find<Popup_TutorialChapter>() != null, 20f), Show());
		Assert.True(RunUntil(() => Next(Find<Popup_TutorialChapter>()), 20f), Show());
	}

	/// <summary>A tap on the story popup's next button once it shows (none once it has closed); whether it has closed.</summary>
	public static bool Next(ViewController popup)
	{
		if (popup != null && popup.IsVisible)
			Tap(popup, "btnNext");
		return popup == null;
	}

	/// <summary>As BootPastTheStory, then the lobby's fishing button: the map screen with the stage of slotMap_1 picked.</summary>
	public static SelectMap_Ui OpenMap(Action<JsonObject> prepare = null)
	{
		BootPastTheStory(prepare);
		Tap(Lobby + "/_fishingButton");
		var map = Wait<SelectMap_Ui>();
		Tap(map, "Scroll/Content/slotMap_1/BtnSelect");
		return map;
	}

	/// <summary>A new player in the partner room, from the lobby's partner button; the room's path.</summary>
	public static string OpenPartnerRoom()
	{
		BootPastTheStory();
		Tap(Lobby + "/PartnerMenuObj/_partnerButton");
		Assert.True(RunUntil(() => Find<PartnerViewController>()?.IsVisible == true, 10f), Show());
		return PathOf(Find<PartnerViewController>());
	}

	/// <summary>In the partner room, a tap on the partner and then on that entry of its menu; the screen it opens.</summary>
	public static T PartnerOption<T>(string room, string button) where T : Component
	{
		Tap(room + "/_partner3dObjVc/_partnerClickBtn");
		Tap(room + "/_partner3dObjVc/_partnerOptionObj/" + button);
		return Wait<T>();
	}

	/// <summary>The server stand-in's record (its private _state), which a test may change.</summary>
	public static JsonObject ServerState
	{
		get { return (JsonObject)typeof(GameServer.Server).GetField("_state", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Server); }
	}

	public static string Command(string line) { return EngineHost.Command(line); }

	public static string Show() { return Command("show"); }

	/// <summary>The lobby screen's path.</summary>
	public static string Lobby { get { return PathOf(Find<LobbyViewController>()); } }

	/// <summary>The fishing screen, or null.</summary>
	public static FF_InGame_Ui Game { get { return Find<FF_InGame_Ui>(); } }

	/// <summary>Taps the button or toggle at that path (no listener may throw); the screen half a second later.</summary>
	public static string Tap(string path)
	{
		string result = Command("tap " + path);
		Assert.True((result.StartsWith("tapped") || result.StartsWith("toggled")) && !result.Contains("threw"), path + ": " + result);
		RunUntil(() => false, 0.5f);
		return Show();
	}

	public static string Tap(Component c, string button) { return Tap(PathOf(c) + "/" + button); }

	/// <summary>A finger put down on the fishing screen's reel area (the console's press).</summary>
	public static void PressReel() { Reel("press", "pressed"); }

	/// <summary>The finger lifted from the reel area; once the area has gone (the fish caught) it lifts from nothing.</summary>
	public static void ReleaseReel()
	{
		if (Game.transform.Find("uiButton_Reel").gameObject.activeInHierarchy)
			Reel("release", "released");
	}

	/// <summary>From the cast-ready spot: Start, the press that stops the casting pin, then the bite.</summary>
	public static void CastToBite()
	{
		Tap(Game, "Button_Start");
		WaitFor(eInGameStatus.Cast_pinMove, 2f);
		PressReel();
		WaitFor(eInGameStatus.Fighting);
	}

	/// <summary>Holds the reel a second at a time while the fight goes on, until DONE.</summary>
	public static bool PumpReelUntil(Func<bool> done, float seconds)
	{
		return RunUntil(() =>
		{
			if (Game.IsGameStatus(eInGameStatus.Fighting)) { PressReel(); RunUntil(() => false, 1f); ReleaseReel(); }
			return done();
		}, seconds);
	}

	static void Reel(string line, string done)
	{
		string result = Command(line + " " + PathOf(Game) + "/uiButton_Reel");
		Assert.True(result.StartsWith(done) && !result.Contains("threw"), result + "\n" + Show());
	}

	/// <summary>Presses the button under that object, for list cells whose paths are alike.</summary>
	public static void Press(Component on, string button)
	{
		var b = on.transform.Find(button).GetComponent<UnityEngine.UI.Button>();
		Assert.True(b.interactable, button + " disabled\n" + Show());
		b.onClick.Invoke();
	}

	/// <summary>Sends the method to the object at that path, as its unwired button would; half a second later.</summary>
	public static void Send(string path, string method)
	{
		Assert.StartsWith("sent", Command("send " + path + " " + method));
		RunUntil(() => false, 0.5f);
	}

	public static void Send(Component on, string method) { Send(PathOf(on), method); }

	/// <summary>The server has answered that route so many times within 10 s; the screen a second later.</summary>
	public static string Answered(string route, int times = 1)
	{
		Assert.True(RunUntil(() => Server.Routes.Count(r => r == route) >= times, 10f), "no " + route + "\n" + Show());
		RunUntil(() => false, 1f);
		return Show();
	}

	/// <summary>The screen shows that text within 10 s.</summary>
	public static void Sees(string text) { Assert.True(RunUntil(() => Show().Contains(text), 10f), text + "\n" + Show()); }

	/// <summary>The screen shows that text now (no frames run).</summary>
	public static void SeesNow(string text) { string screen = Show(); Assert.True(screen.Contains(text), text + "\n" + screen); }

	/// <summary>The active object of that type within the time, still there half a second later.</summary>
	public static T Wait<T>(float seconds = 10f) where T : Component
	{
		Assert.True(RunUntil(() => Find<T>() != null, seconds), "no " + typeof(T).Name + "\n" + Show());
		RunUntil(() => false, 0.5f);
		Assert.True(Find<T>() != null, "gone " + typeof(T).Name + "\n" + Show());
		return Find<T>();
	}

	/// <summary>The fishing screen in that status within the time.</summary>
	public static void WaitFor(eInGameStatus status, float seconds = 30f)
	{
		Assert.True(RunUntil(() => Find<FF_InGame_Ui>() != null && Find<FF_InGame_Ui>().IsGameStatus(status), seconds), "not " + status + "\n" + Show());
	}

	public static bool RunUntil(Func<bool> condition, float seconds) { return EngineHost.RunUntil(condition, seconds); }

	/// <summary>The active object of that type, or null.</summary>
	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>The object's path for a typed line, in quotes if it has spaces.</summary>
	public static string PathOf(Component c)
	{
		string path = c.name;
		for (var t = c.transform.parent; t != null; t = t.parent)
			path = t.name + "/" + path;
		return path.Contains(' ') ? "\"" + path + "\"" : path;
	}

	static void Do(string line)
	{
		string result = Command(line);
		Assert.False(result.StartsWith("nothing") || result.StartsWith("no ") || result.StartsWith("not ") || result.Contains("threw"), line + ": " + result);
	}

	static string RepoRoot([CallerFilePath] string here = "")
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, here })
			for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
					return dir.FullName;
		throw new DirectoryNotFoundException("src/Resources");
	}

	/// <summary>A copy of src/Resources that a test may change.</summary>
	public static string CopyResources()
	{
		string source = Path.Combine(RepoRoot(), "src", "Resources");
		string target = Path.Combine(Path.GetTempPath(), "resources_" + Guid.NewGuid().ToString("N"));
		foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(target, Path.GetRelativePath(source, file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		return target;
	}
}
