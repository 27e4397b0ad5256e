using System;
using System.Collections;
using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// Base of every screen and popup. FlowNavigation shows a pushed screen with its parameters,
	/// tells it when another screen covers or uncovers it and hides it when it is popped; views
	/// inside a screen are shown and hidden by their owner directly.
	/// </summary>
	public class ViewController : MonoBehaviour
	{
		public delegate void HideCompleteDelegate(ViewController viewController);

		public bool IsVisible { get; private set; }

		/// <summary>
		/// Runs from Show until the view has hidden; a popup stores its answer in it first.
		/// </summary>
		public WaitForTask<int> WaitForRun { get; private set; }

		/// <summary>
		/// Set by FlowNavigation while the view is in its history; runs once, when it has hidden.
		/// </summary>
		internal Action onHidden;

		public void Show()
		{
			Show(null);
		}

		public virtual void Show(Parameters parameters)
		{
			gameObject.SetActive(true);
			IsVisible = true;
			// A second Show while open (a popup's Open after its push) keeps the same task.
			if (WaitForRun == null || !WaitForRun.keepWaiting)
				WaitForRun = new WaitForTask<int>(true);
		}

		public virtual void Hide()
		{
			IsVisible = false;
			OnHideComplete();
		}

		protected virtual void OnHideComplete()
		{
			gameObject.SetActive(false);
			if (WaitForRun != null)
				WaitForRun.Finish();

			Action hidden = onHidden;
			onHidden = null;
			if (hidden != null)
				hidden();
		}

		/// <summary>
		/// Called by FlowNavigation when this is the top screen and the back key is pressed.
		/// </summary>
		public virtual void OnBackKey()
		{
			Pop();
		}

		public virtual bool IsCloseableAsBackKey()
		{
			return true;
		}

		/// <summary>
		/// This screen is on top again after the screen named closedName closed.
		/// </summary>
		public virtual void OnForeground(string closedName)
		{
		}

		/// <summary>
		/// The screen named foregroundName opened over this one.
		/// </summary>
		public virtual void OnBackground(string foregroundName)
		{
		}

		/// <summary>
		/// Runs before Show when the screen is pushed asynchronously, to load what it shows.
		/// </summary>
		protected virtual IEnumerator OnPrepareShow()
		{
			yield break;
		}

		internal IEnumerator PrepareShow()
		{
			return OnPrepareShow();
		}

		public void Pop()
		{
			FlowNavigation.Instance.Pop(this);
		}
	}
}
