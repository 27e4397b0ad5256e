using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// A coroutine yields on this until the task it stands for calls Finish.
	/// </summary>
	public class WaitForTask : CustomYieldInstruction
	{
		bool _isRunning;

		public WaitForTask(bool isRunning)
		{
			_isRunning = isRunning;
		}

		public override bool keepWaiting
		{
			get { return _isRunning; }
		}

		public void Finish()
		{
			_isRunning = false;
		}
	}
}
