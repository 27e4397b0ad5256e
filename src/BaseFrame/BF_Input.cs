using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// Reads a pad or joystick: each direction gives how far the stick points that way, else 0.
	/// </summary>
	public class BF_Input : BF_Singleton_MonoBehaviour<BF_Input>
	{
		public bool isJoyStick()
		{
			foreach (string joystickName in Input.GetJoystickNames())
			{
				if (!string.IsNullOrEmpty(joystickName))
					return true;
			}
			return false;
		}

		public float GetAxisUp()
		{
			return Mathf.Max(0f, Input.GetAxis("Vertical"));
		}

		public float GetAxisDown()
		{
			return Mathf.Max(0f, -Input.GetAxis("Vertical"));
		}

		public float GetAxisRight()
		{
			return Mathf.Max(0f, Input.GetAxis("Horizontal"));
		}

		public float GetAxisLeft()
		{
			return Mathf.Max(0f, -Input.GetAxis("Horizontal"));
		}
	}
}
