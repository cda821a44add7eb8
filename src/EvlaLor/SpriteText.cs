using UnityEngine;

namespace EvlaLor
{
	/// <summary>
	/// This is attached to selectionIndicator (attack & movement) tile in battlescenes. 
	/// </summary>
	public class SpriteText : MonoBehaviour
	{
		/// <summary>
		/// Needs a Renderer on both this object and its parent, or this throws. It runs once, so
		/// later changes to the parent's sorting are not followed.
		/// </summary>
		void Start()
		{
			// Sort this sprite with another sprite making this sprite appear in front of the parent sprite

			var parentRenderer = transform.parent.GetComponent<Renderer>();

			// Refering this sprite
			var currentRenderer = GetComponent<Renderer>();

			// Setting this sprite sortingLayer same as refering sprite sortingLayer
			currentRenderer.sortingLayerID = parentRenderer.sortingLayerID;

			// Setting this sprite sortingOrder 1 higher than refering sprite sortingOrder
			currentRenderer.sortingOrder = parentRenderer.sortingOrder + 1;
		}
	}
}
