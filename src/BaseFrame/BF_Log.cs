using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// The game's log, written to the Unity console.
	/// </summary>
	public static class BF_Log
	{
		public static void Error(string message)
		{
			Debug.LogError(message);
		}
	}
}
