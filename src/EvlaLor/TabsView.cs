/*
 * Tags a tab button with the panel type it opens and exposes its required Button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
	[RequireComponent(typeof(Button))]
	public class TabsView : MonoBehaviour
	{
		public TabPanelTypes type;
		
		public Button tabBtn {
			get { return GetComponent<Button>(); }
		}
	}
}
