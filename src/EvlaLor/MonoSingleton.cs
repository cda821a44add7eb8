using UnityEngine;

namespace EvlaLor
{
	/// <summary>
	/// Base for a component that lives once for the whole run. The first instance to wake becomes
	/// Instance and its object is kept across scene loads; any later copy destroys its own object.
	/// </summary>
	public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
	{
		/// <summary>
		/// Null until the first instance wakes, and null again once it has been destroyed.
		/// </summary>
		public static T Instance { get; private set; }

		void Awake()
		{
			if (Instance == null)
			{
				Instance = (T)this;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}
}
