using System;
using System.Collections.Generic;
using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// 애니메이션 이벤트를 이름으로 받아 등록된 함수를 부른다.
	/// 애니메이션 클립의 이벤트는 OnAnimationEvent(이벤트 이름)를 부른다.
	/// </summary>
	public class AnimationEventObserver : MonoBehaviour
	{
		private readonly Dictionary<string, Action> events = new Dictionary<string, Action>();

		public void Register(string _eventName, Action _callback)
		{
			events[_eventName] = _callback;
		}

		public void Unregister(string _eventName)
		{
			events.Remove(_eventName);
		}

		public void OnAnimationEvent(string _eventName)
		{
			Action callback;
			if (events.TryGetValue(_eventName, out callback))
			{
				callback.CallSafe();
			}
		}
	}
}
