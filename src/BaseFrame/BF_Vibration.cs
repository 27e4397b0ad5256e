using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// Vibrates the device at fishing moments, unless the player turned vibration off.
	/// </summary>
	public static class BF_Vibration
	{
		const string KEY_SETTING_VIBRATION = "KEY_SETTING_VIBRATION";

		public static bool LoadOnOff()
		{
			return BF_PlayerPrefs.GetBool(KEY_SETTING_VIBRATION, true);
		}

		public static void SaveOnOff(bool isOn)
		{
			BF_PlayerPrefs.SetBool(KEY_SETTING_VIBRATION, isOn);
		}

		public static void Biting()
		{
			Vibrate();
		}

		public static void BitePredator()
		{
			Vibrate();
		}

		public static void Struggle()
		{
			Vibrate();
		}

		public static void DamageTensionLine()
		{
			Vibrate();
		}

		public static void RunAway_PinStop()
		{
			Vibrate();
		}

		/// <summary>
		/// Only a brake that caught the fish (Good or Perfect) is felt.
		/// </summary>
		public static void RunAway_Brake(eBrakeResult result)
		{
			if (result != eBrakeResult.Miss)
				Vibrate();
		}

		public static void Success()
		{
			Vibrate();
		}

		public static void Fail()
		{
			Vibrate();
		}

		static void Vibrate()
		{
			if (LoadOnOff())
				Handheld.Vibrate();
		}
	}
}
