namespace BaseFrame
{
	/// <summary>
	/// Numbers of the contents tutorials, as the server lists them (contents_type).
	/// </summary>
	public static class TutorialConst
	{
		public static class CONTENTS_TYPE
		{
			public const int RANK = 10;
		}
	}
}
