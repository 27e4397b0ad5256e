namespace BaseFrame
{
	/// <summary>
	/// Device settings kept with the platform: whether push notices are on.
	/// </summary>
	public class BF_Platform : BF_Singleton_MonoBehaviour<BF_Platform>
	{
		const string KEY_SETTING_PUSH = "KEY_SETTING_PUSH";

		public bool bInit { get; private set; }

		public void Init()
		{
			bInit = true;
		}

		public bool LoadPushOnOff()
		{
			return BF_PlayerPrefs.GetBool(KEY_SETTING_PUSH, true);
		}

		public void SavePushOnOff(bool isOn)
		{
			BF_PlayerPrefs.SetBool(KEY_SETTING_PUSH, isOn);
		}

		/// <summary>
		/// Local pushes are registered only after Init and while the player has them on.
		/// </summary>
		public bool IsActivePush()
		{
			return bInit && LoadPushOnOff();
		}
	}
}
