/*
 * Adjusts a UI button each frame: in Murk mode with a non-zero font style its label is set to size
 * 18, and on handheld devices the whole button is enlarged once to 1.1 scale.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
    public class ButtonScaler : MonoBehaviour
    {
        #region Private Fields

        private Button button;
        Text btnText;
        bool isScaled = false;

        #endregion

        #region UI Unity Methods

        void Awake()
        {
            btnText = GetComponentInChildren<Text>();
            button = GetComponent<Button>();
        }

        void Update()
        {
            if (Main.Instance.IsMurk && Main.Instance.GlobalSettings.fontStyleValue != 0)
            {
                btnText.fontSize = 18;
            }

            if (SystemInfo.deviceType != DeviceType.Handheld)
            {
                return;
            }

            // isScaled makes the scale change happen on the first handheld frame only, so later
            // frames leave the transform alone.
            if (!isScaled)
            {
                gameObject.transform.localScale = new Vector3(1.1f, 1.1f);
                isScaled = true;
            }
        }

        #endregion
    }
}
