namespace BaseFrame
{
	/// <summary>
	/// Local push ids of the player's own events.
	/// </summary>
	public enum ADBRIX_LOCALPUSH_EVENT_TYPE
	{
		// Hooks are full again.
		Hook = 1,
	}
}
