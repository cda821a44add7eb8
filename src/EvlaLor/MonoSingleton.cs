using UnityEngine;

namespace EvlaLor
{
	/// <summary>
	/// Base for a component that lives once for the whole run. The first instance to wake becomes
	/// Instance and its object is kept across scene loads; any later copy destroys its own object.
	/// </summary>
	public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
	{
		private static T _instance;

		/// <summary>
		/// Null until the first instance wakes, and null again once it has been destroyed.
		/// </summary>
		public static T Instance
		{
			get { return _instance; }
		}

		protected virtual void Awake()
		{
			if (_instance == null)
			{
				_instance = (T)this;
				DontDestroyOnLoad(gameObject);
			}
			else if (_instance != this)
			{
				Destroy(gameObject);
			}
		}
	}
}
