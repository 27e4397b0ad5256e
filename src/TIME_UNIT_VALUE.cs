namespace TableEnum
{
	/// <summary>
	/// How many of one time unit make the next.
	/// </summary>
	public enum TIME_UNIT_VALUE
	{
		SECONDS_IN_A_MINUTE = 60,
		MINUTE_IN_A_HOUR = 60,
		HOUR_IN_A_DAY = 24,
	}
}
