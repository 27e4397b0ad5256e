using System.Collections.Generic;

namespace BaseFrame
{
	/// <summary>
	/// Reuses Parameters: Release empties one and keeps it for the next Get.
	/// </summary>
	public static class ParametersPool
	{
		static readonly Stack<Parameters> _pool = new Stack<Parameters>();

		public static Parameters Get()
		{
			return _pool.Count > 0 ? _pool.Pop() : new Parameters();
		}

		public static void Release(Parameters parameters)
		{
			if (parameters == null)
				return;
			parameters.Clear();
			_pool.Push(parameters);
		}
	}
}
