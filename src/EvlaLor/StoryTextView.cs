/*
 * Shows or hides the story text by switching its whole game object on or off.
 */
using UnityEngine;

namespace EvlaLor
{
	public class StoryTextView : MonoBehaviour
	{
		public void Show() {
			this.gameObject.SetActive(true);
		}
		
		public void Hide() {
			this.gameObject.SetActive(false);
		}
	}
}
