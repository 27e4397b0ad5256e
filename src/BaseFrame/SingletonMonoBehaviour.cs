using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// The same single kept instance as MonoBehaviourSingleton, under the name some classes use.
	/// </summary>
	public class SingletonMonoBehaviour<T> : MonoBehaviourSingleton<T> where T : MonoBehaviour
	{
	}
}
