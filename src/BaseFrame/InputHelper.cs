using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// The pointer: the mouse, which a touch screen drives through its first touch.
	/// </summary>
	public static class InputHelper
	{
		public static bool GetDown()
		{
			return Input.GetMouseButtonDown(0);
		}

		public static Vector3 GetPosition()
		{
			return Input.mousePosition;
		}
	}
}
