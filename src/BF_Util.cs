using System;
using System.Collections;
using System.Globalization;
using System.IO;
using BaseFrame;
using UnityEngine;

/// <summary>
/// Shared helpers: random numbers, object lookup, dates, units, text checks and the network.
/// </summary>
public static class BF_Util
{
	#region 랜덤
	// The upper bound is excluded, as in Random.Range for ints.
	public static int RandomRange(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	public static float RandomRange(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}
	#endregion

	#region 오브젝트
	/// <summary>
	/// The first object named name under parent, searched through the whole hierarchy, or null.
	/// </summary>
	public static GameObject FindObject(this GameObject parent, string name, bool includeInactive = false)
	{
		foreach (Transform child in parent.GetComponentsInChildren<Transform>(includeInactive))
		{
			if (child.name == name)
				return child.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Length in seconds of the named clip of the animator's controller, or 0.
	/// </summary>
	public static float GetAnimationLength(Animator animator, string clipName)
	{
		if (animator == null || animator.runtimeAnimatorController == null)
			return 0f;
		foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
		{
			if (clip.name == clipName)
				return clip.length;
		}
		return 0f;
	}

	/// <summary>
	/// Waits in real time, so it runs on while the game is paused by timeScale.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float time)
	{
		float end = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < end)
			yield return null;
	}

	public static string GetPathForPersistent(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}
	#endregion

	#region 시간
	/// <summary>
	/// Reads a date the server sent; an empty or unreadable one gives DateTime.MinValue.
	/// </summary>
	public static DateTime GetDateTimeCheck(this string dateTime)
	{
		DateTime result;
		if (string.IsNullOrEmpty(dateTime) || !DateTime.TryParse(dateTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
			return DateTime.MinValue;
		return result;
	}

	/// <summary>
	/// With isServerTime, the last server time plus the seconds counted since it arrived;
	/// before any server time, and otherwise, the device time.
	/// </summary>
	public static DateTime GetNowDateTime(bool isServerTime = false)
	{
		if (isServerTime && !string.IsNullOrEmpty(BF_App.Instance.ServerTime))
			return GetDateTimeCheck(BF_App.Instance.ServerTime).AddSeconds(BF_App.Instance.FlowCompareServerTime);
		return BF_Time.GetNowDateTime();
	}
	#endregion

	#region 단위
	/// <summary>
	/// A length in centimetres in the given unit.
	/// </summary>
	public static float ConvertUnit(float centimetre, BF_Enum.eUnitType unitType)
	{
		switch (unitType)
		{
			case BF_Enum.eUnitType.ft: return centimetre / 30.48f;
			case BF_Enum.eUnitType.yd: return centimetre / 91.44f;
			case BF_Enum.eUnitType.m: return centimetre / 100f;
			default: return centimetre;
		}
	}

	/// <summary>
	/// A fish length in centimetres in the unit the player chose.
	/// </summary>
	public static float ConvertUnitFishSize(float centimetre)
	{
		return ConvertUnit(centimetre, BF_Singleton<BF_DataManager>.Instance.distanceUnitType);
	}

	public static string GetThousandCommaText(this int value)
	{
		return value.ToString("#,0", CultureInfo.InvariantCulture);
	}
	#endregion

	#region 문자열
	/// <summary>
	/// False when the text holds a lone Hangul consonant or vowel rather than whole syllables.
	/// </summary>
	public static bool CheckHangul(string text)
	{
		foreach (char c in text)
		{
			if ((c >= '\u1100' && c <= '\u11FF') || (c >= '\u3131' && c <= '\u318E'))
				return false;
		}
		return true;
	}

	/// <summary>
	/// True when the text holds anything but letters and digits (spaces included).
	/// </summary>
	public static bool ExistSpecialChar(string text)
	{
		foreach (char c in text)
		{
			if (!char.IsLetterOrDigit(c))
				return true;
		}
		return false;
	}
	#endregion

	#region 네트워크
	public static bool CheckConnectNetwork(bool isLog = false)
	{
		bool isConnected = Application.internetReachability != NetworkReachability.NotReachable;
		if (!isConnected && isLog)
			BF_Log.Error("Network is not reachable");
		return isConnected;
	}

	/// <summary>
	/// Tells the player the network is down; the task's value is 0 when they choose to retry.
	/// </summary>
	public static WaitForTask<int> SetNetworkErrorResult()
	{
		BF_UiManager.Instance.SetLoading(false);

		string title = BF_Localization.Instance.GetTextCommon("Common_Notify");
		string info = BF_Localization.Instance.GetProtocolResult(0);
		BasePopup popup = DorteTor.FlowNavigationHelper.PushSystem<BasePopup>("Popup");
		popup.Open(ePopupType.ButtonType1, info, title);
		return popup.WaitForRun;
	}

	public static string GetMarketUrl()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			return "itms-apps://itunes.apple.com/app/" + Application.identifier;
		return "market://details?id=" + Application.identifier;
	}
	#endregion
}
