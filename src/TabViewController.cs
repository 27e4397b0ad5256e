/*
 * Base view controller for a page of toggle tabs, each paired with a sheet that is shown and
 * hidden through its CanvasGroup. Awake hides every sheet and wires its toggle to a fade.
 * OnPrepareShow lets each sheet load in list order before the page shows, Show opens the tab at
 * _activePageIndex, and Hide tells every sheet to finish. Subclasses switch tabs through
 * SetActiveView.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using System.Collections.Generic;
using System;
using BaseFrame;
using System.Collections;

using static BaseFrame.BF_Enum;

public class TabViewController : ViewController
{
	[SerializeField]
	List<TabViewDesc> _tabViews;

	public List<TabViewDesc> TabViews
    {
        get
        {
			return _tabViews;
        }
    }

	/// <summary>
	/// -1 means no tab is open; otherwise this tab is activated on Show.
	/// </summary>
	[SerializeField]
	int _activePageIndex = -1;

	[Serializable]
	public class TabViewDesc
	{
		public Toggle tab;
		public TabSheetView sheetView;

		[HideInInspector]
		public Action<Toggle> onRebuildRenderOrder;

		public void Binding(Action complete = null)
        {
			tab.onValueChanged.AddListener((value) =>
			{
				BF_Sound.Instance.PlayEffect(eSound.FX_BT_Tab);
				onRebuildRenderOrder.CallSafe(tab);

				CanvasGroup canvasGroup = sheetView.GetComponent<CanvasGroup>();
				// Pauses any tween still running on the sheet's group before starting the new
				// fade.
				canvasGroup.DOPause();
				// 재생
				canvasGroup.DOFade(value? 1 : 0, value?0.05f:0.1f).OnComplete(() =>
				{
					// Raycasts change only when the fade ends, in both directions.
					canvasGroup.blocksRaycasts = value;
					if(value)
                    {
						sheetView.OnActiveSheet();
                    }
					complete.CallSafe();
				});
			});
		}

		public void Active()
		{
			// Setting isOn fires onValueChanged when the value changes, so the Binding listener
			// also runs. Alpha and raycasts are set here at once, without waiting for that fade.
			tab.isOn = true;
			CanvasGroup canvasGroup = sheetView.GetComponent<CanvasGroup>();
			canvasGroup.alpha = 1f;
			canvasGroup.blocksRaycasts = true;

			onRebuildRenderOrder.CallSafe(tab);
			sheetView.OnActiveSheet();
		}

		public void Deactive()
		{
			tab.isOn = false;
			CanvasGroup canvasGroup = sheetView.GetComponent<CanvasGroup>();
			canvasGroup.alpha = 0f;
			canvasGroup.blocksRaycasts = false;
		}
	}

	private void Awake()
    {
        foreach (var item in _tabViews)
        {
			item.Deactive();
			item.Binding();
			// Assigned after Binding; the listener reads this field only when the toggle changes.
			item.onRebuildRenderOrder = RebuildRenderOrder;
		}
    }

    protected override IEnumerator OnPrepareShow()
    {
        foreach (var item in _tabViews)
        {
			yield return StartCoroutine(item.sheetView.OnPrepareSheet());
        }
    }

    public override void Show(Parameters parameters)
    {
        base.Show(parameters);

		if(_activePageIndex >= 0)
        {
			_tabViews[_activePageIndex].Active();
        }
	}

    public override void Hide()
    {
        base.Hide();
        foreach (var item in _tabViews)
        {
			item.sheetView.OnFinishSheet();
        }
    }

	protected TabViewDesc[] GetTabViewDescs()
    {
		return _tabViews.ToArray();
    }

	protected void SetActiveView(int index)
	{
		if (_activePageIndex == index)
		{
			return;
		}
		if (_activePageIndex >= 0)
		{
			_tabViews[_activePageIndex].Deactive();
		}
		_tabViews[index].Active();
		_activePageIndex = index;
	}

	private void RebuildRenderOrder(Toggle selectedTab)
    {
        foreach (var item in _tabViews)
        {
			if(item.tab == selectedTab)
            {
				continue;
            }
			// Every other tab moves to the end in list order, then the selected tab last, so it
			// draws above the rest.
			item.tab.transform.SetAsLastSibling();
        }

		selectedTab.transform.SetAsLastSibling();
    }
}
