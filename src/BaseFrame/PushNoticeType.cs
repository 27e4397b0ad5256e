namespace BaseFrame
{
	/// <summary>
	/// Local push ids of the partners' events.
	/// </summary>
	public enum PushNoticeType
	{
		// Partner fishing has finished.
		Partner_Fishing = 4,
	}
}
