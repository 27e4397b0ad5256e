namespace BaseFrame
{
	/// <summary>
	/// Names shared by code and data.
	/// </summary>
	public static class BF_Const
	{
		/// <summary>
		/// Prefabs of the Object pool, by prefab name.
		/// </summary>
		public enum eObjects
		{
			RodContainer,
		}
	}
}
