/*
 * Swaps the Image's displayed sprite for the entry in icons whose asset name exactly equals the
 * given type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor {
    [RequireComponent(typeof(Image))]
    public class NoteIconView : MonoBehaviour {
        private Image noteImage {
            get { return gameObject.GetComponent<Image>(); }
        }

        public Sprite[] icons;

        /// <summary>
        /// If no name matches, the current sprite stays; a null type throws on Equals.
        /// </summary>
        public void SetImage(string type) {
            foreach (var icon in icons) {
                if (type.Equals(icon.name)) {
                    noteImage.overrideSprite = icon;
                    break;
                }
            }
        }
    }
}
