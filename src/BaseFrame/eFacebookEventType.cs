namespace BaseFrame
{
	/// <summary>
	/// The part of the game a Facebook app event comes from.
	/// </summary>
	public enum eFacebookEventType
	{
		Title,
		Player,
		Level,
		Stage,
		Item,
		Shop,
		Partner,
		Fishtank,
		Tutorial,
		Mastercup,
	}
}
