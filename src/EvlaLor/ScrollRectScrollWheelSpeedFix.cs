/*
 * Sets the ScrollRect's scrollSensitivity to 32 at Start, so each wheel step moves the content 32
 * times Unity's default of 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
	[RequireComponent(typeof(ScrollRect))]
	public class ScrollRectScrollWheelSpeedFix : MonoBehaviour
	{
		ScrollRect scrollRect;
		void Awake()
		{
			scrollRect = GetComponent<ScrollRect>();
		}

		void Start()
		{
			// sensitivity relative to scene resolution
			// default is 1
			float scrollSensitivity = 32;

			scrollRect.scrollSensitivity = scrollSensitivity;
		}
	}
}
