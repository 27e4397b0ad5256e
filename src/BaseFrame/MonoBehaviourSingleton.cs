using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// One instance of T for the whole run: the one placed in a scene or prefab, else one made on
	/// first use. It is kept across scene loads; a later copy destroys itself.
	/// </summary>
	public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
					if (_instance == null)
						_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return _instance;
			}
		}

		protected virtual void Awake()
		{
			if (_instance == null)
			{
				_instance = this as T;
			}
			else if (_instance != this)
			{
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(transform.root.gameObject);
		}
	}
}
