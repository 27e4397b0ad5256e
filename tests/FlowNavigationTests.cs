using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using BaseFrame;
using DorteTor;
using DorteTor.Data;
using UnityEngine;
using Xunit;

// A screen that notes what the navigation tells it.
public class RecordingView : ViewController
{
	public Parameters ShownWith;
	public int ShownValue;
	public readonly List<string> Calls = new List<string>();

	public override void Show(Parameters parameters)
	{
		base.Show(parameters);
		ShownWith = parameters;
		ShownValue = parameters == null ? 0 : parameters.GetValueOrDefault("value", 0);
		Calls.Add("Show");
	}

	public override void OnBackground(string foregroundName)
	{
		base.OnBackground(foregroundName);
		Calls.Add("OnBackground " + foregroundName);
	}

	public override void OnForeground(string closedName)
	{
		base.OnForeground(closedName);
		Calls.Add("OnForeground " + closedName);
	}
}

// The engine host is static, so tests that run it must not run side by side.
[Collection("EngineHost")]
public class FlowNavigationTests
{
	// Screens open the way the game opens them: FlowNavigationHelper pushes through FlowNavigation,
	// whose spawn hook takes the screen from the Ui pool (paths from the Pool table, prefabs from
	// the data file).
	[Fact]
	public void PushPagePushPopupAndBackKeyGoThroughTheHistory()
	{
		string root = GameSession.CopyResources();
		try
		{
			File.WriteAllText(Path.Combine(root, "SceneData.json"), @"{
  ""prefabs"": {
    ""Prefabs/0_Pool/UI/Ranking_Ui"": { ""name"": ""Ranking_Ui"", ""components"": [ { ""type"": ""RecordingView"" } ] },
    ""Prefabs/0_Pool/UI/Popup_Help"": { ""name"": ""Popup_Help"", ""components"": [ { ""type"": ""RecordingView"" } ] },
    ""Prefabs/Test/UiManager"": { ""name"": ""BF_UiManager"", ""components"": [ { ""type"": ""BaseFrame.BF_UiManager"" } ] }
  }
}");
			Run(root);
		}
		finally
		{
			Directory.Delete(root, true);
		}
	}

	static void Run(string root)
	{
		EngineHost.Init(Path.Combine(root, "persistent"), root);
		// Earlier tests may have left table rows and singletons behind; the loaders refuse a
		// second copy of a row.
		GameSession.ClearTables();
		UnityEngine.Object.DestroyImmediate(TableData.Instance.gameObject);
		UnityEngine.Object.DestroyImmediate(BF_PoolManager.Instance.gameObject);
		XUpdate.Instance.Settings.eFileAccess = XUpdate.FileAccess.Resources;
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Test/UiManager"));
		TableData.Instance.LoadAsync();
		Assert.True(EngineHost.RunUntil(() => TableData.Instance.IsComplete(), 60f), "tables did not load");
		BF_PoolManager.Instance.Init(BF_UiManager.Instance, 0f, 1f);
		Assert.True(EngineHost.RunUntil(() => BF_PoolManager.Instance.bLoaded, 60f), "pools did not load");
		GameSession.HookNavigation();

		// A page is shown with its parameters.
		Parameters pageParameters = FlowNavigationHelper.SpawnParam();
		pageParameters["value"] = 7;
		FlowNavigationHelper.PushPage(ePageUi.Ranking_Ui, pageParameters);
		Assert.True(EngineHost.RunUntil(() => FlowNavigationHelper.HasPage(ePageUi.Ranking_Ui), 5f), "the page did not open");
		var page = FlowNavigationHelper.GetPageViewController<RecordingView>(ePageUi.Ranking_Ui);
		Assert.NotNull(page);
		Assert.True(page.IsVisible);
		Assert.True(page.gameObject.activeInHierarchy);
		Assert.Equal(7, page.ShownValue);
		Assert.Equal(1, FlowNavigationHelper.GetHistoryCount());

		// A popup over it puts the page in the background.
		Parameters popupParameters = FlowNavigationHelper.SpawnParam();
		popupParameters["value"] = 3;
		FlowNavigationHelper.PushPopup(ePopupUi.Popup_Help, popupParameters);
		Assert.True(EngineHost.RunUntil(() => FlowNavigationHelper.HasPopup(ePopupUi.Popup_Help), 5f), "the popup did not open");
		var popup = FlowNavigationHelper.GetPopupViewController<RecordingView>(ePopupUi.Popup_Help);
		Assert.Equal(3, popup.ShownValue);
		Assert.Equal(new[] { "Show", "OnBackground Popup_Help" }, page.Calls.ToArray());
		Assert.Equal(2, FlowNavigationHelper.GetHistoryCount());

		// The back key closes the popup and brings the page forward again.
		FlowNavigationHelper.BackKey();
		Assert.False(FlowNavigationHelper.HasPopup(ePopupUi.Popup_Help));
		Assert.False(popup.IsVisible);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal("OnForeground Popup_Help", page.Calls[page.Calls.Count - 1]);
		Assert.Equal(1, FlowNavigationHelper.GetHistoryCount());

		// Pop closes the page; its hide callback runs once it has hidden.
		FlowNavigationHelper.Pop(page);
		Assert.Equal(0, FlowNavigationHelper.GetHistoryCount());
		Assert.False(page.IsVisible);

		var hidden = new List<ViewController>();
		var again = FlowNavigationHelper.PushPage<RecordingView>(ePageUi.Ranking_Ui, null, view => hidden.Add(view));
		Assert.True(again.IsVisible);
		FlowNavigationHelper.BackKey();
		Assert.Equal(new ViewController[] { again }, hidden.ToArray());
	}
}
