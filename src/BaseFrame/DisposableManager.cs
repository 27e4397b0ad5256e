using System;
using System.Collections.Generic;

namespace BaseFrame
{
	/// <summary>
	/// Keeps subscriptions by owner so the owner can drop all of its own at once.
	/// </summary>
	public static class DisposableManager
	{
		static readonly Dictionary<object, List<IDisposable>> _disposables = new Dictionary<object, List<IDisposable>>();

		public static void Add(object owner, IDisposable disposable)
		{
			List<IDisposable> list;
			if (!_disposables.TryGetValue(owner, out list))
			{
				list = new List<IDisposable>();
				_disposables.Add(owner, list);
			}
			list.Add(disposable);
		}

		public static void Dispose(object owner)
		{
			List<IDisposable> list;
			if (!_disposables.TryGetValue(owner, out list))
				return;
			_disposables.Remove(owner);
			foreach (IDisposable disposable in list)
				disposable.DisposeSafe();
		}
	}
}
