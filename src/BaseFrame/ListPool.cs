using System.Collections.Generic;

namespace BaseFrame
{
	/// <summary>
	/// Hands out the lists that response callbacks are collected in.
	/// </summary>
	public static class ListPool<T>
	{
		public static List<T> Get()
		{
			return new List<T>();
		}
	}
}
