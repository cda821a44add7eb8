/*
 * Greys out an achievement button when the stored achievement data shows it has not been earned,
 * and on handheld devices shrinks its label when the dyslexic font is selected. On Start,
 * UpdateIcon runs first and then UpdateFontSize.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
  public class AchievementView : MonoBehaviour
  {
    #region Methods

    // Use this for initialization
    void Start()
    {
      UpdateIcon();
      UpdateFontSize();
    }

    public void UpdateIcon()
    {
      // When saved achievement JSON exists, it overwrites the existing achievements object in
      // place. Otherwise a new default Achievement replaces it.
      if (!Main.Instance.LocalStorage.achievementsJSON.Equals(string.Empty))
      {
        JsonUtility.FromJsonOverwrite(Main.Instance.LocalStorage.achievementsJSON, this.achievements);
      }
      else
      {
        this.achievements = new Achievement();
      }

      string achievement = this.achIcon.GetComponent<Image>().sprite.name.ToUpper();
      // The icon sprite's name, upper-cased, must exactly match the name of a bool field on
      // Achievement. Reflection then reads that field from the loaded data.
      bool isAchieved = (bool)achievements.GetType().GetField(achievement).GetValue(achievements);

      if (!isAchieved)
      {
        this.achIcon.interactable = false;
      }
    }

    public void UpdateFontSize()
    {
      // Adjust Font Size

      if (Main.Instance.GlobalSettings.fontStyleValue == (int)FONT_STYLE_BUTTONS.OPEN_DYSLEXIC)
      {
        if (SystemInfo.deviceType == DeviceType.Handheld)
        {
          achText.fontSize = 18f;
        }
      }
    }
    #endregion

    #region Properties

    private Button achIcon
    {
      // Both properties look up the first matching child component on every access, and nothing is
      // cached.
      get { return GetComponentInChildren<Button>(); }
    }

    private TextMeshProUGUI achText
    {
      get { return GetComponentInChildren<TextMeshProUGUI>(); }
    }

    #endregion

    #region Variables

    private Achievement achievements = new Achievement();

    #endregion
  }
}
