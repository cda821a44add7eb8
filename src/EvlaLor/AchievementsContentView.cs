using UnityEngine;

namespace EvlaLor
{
	/// <summary>
	/// The achievements panel of the extras dialog; its AchievementViews are its children.
	/// </summary>
	public class AchievementsContentView : MonoBehaviour
	{
		public AchievementView[] achievementsArray
		{
			get { return GetComponentsInChildren<AchievementView>(); }
		}
	}
}
