namespace BaseFrame
{
	/// <summary>
	/// A task that hands back a value, read through ReturnValue once it has finished.
	/// </summary>
	public class WaitForTask<T> : WaitForTask
	{
		public T ReturnValue { get; private set; }

		public WaitForTask(bool isRunning) : base(isRunning)
		{
		}

		public void SetReturnValue(T value)
		{
			ReturnValue = value;
		}
	}
}
