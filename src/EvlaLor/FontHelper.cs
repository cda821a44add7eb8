/*
 * Maps the font settings in Main.Instance.GlobalSettings (size, line-height and style indices) to
 * concrete values and applies them to TextMeshPro and legacy UI Text components. Resource paths
 * and value tables are static fields, and each selector switches on an index from 0 to 2, falling
 * back to the first entry for any other value. Style changes load fonts and materials through
 * Resources.Load, using OpenDyslexic for style 1 and, in Murk mode, a Murk Crimson font in place
 * of the default sans font. Line heights are TextMeshPro percentages, rewritten inside rich-text
 * line-height tags.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EvlaLor
{
    public class FontHelper : MonoBehaviour
    {
        #region FONT PATHS

        /// <summary>
        /// Resources paths of TextMeshPro SDF font assets, loaded by AdjustTMPFontStyle;
        /// FONT_TMP_DYSLEXIC is also used as the path of a Material.
        /// </summary>
        public static string FONT_TMP_CRIMSON_REGULAR = "Fonts/CrimsonText-Regular SDF";
        public static string FONT_TMP_LIBERATION_SANS = "Fonts/LiberationSans SDF";
        public static string FONT_TMP_DYSLEXIC = "Fonts/OpenDyslexic-Regular SDF";
        public static string FONT_TMP_CRIMSON_REGULAR_MURK = "Fonts/CRIMSONTEXT-REGULAR-MURK SDF";

        /// <summary>
        /// Paths for legacy Font assets used by AdjustFontStyle; FONT_ARIAL alone is the name of a
        /// built-in resource rather than a Resources path.
        /// </summary>
        public static string FONT_CRIMSON_REGULAR = "Fonts/CrimsonText-Regular";
        public static string FONT_CRIMSON_BOLD = "Fonts/CrimsonText-Bold";
        public static string FONT_CRIMSON_SEMIBOLD = "Fonts/CrimsonText-Semibold";
        public static string FONT_DYSLEXIC = "Fonts/OpenDyslexic-Regular";
        public static string FONT_CRIMSON_REGULAR_MURK = "Fonts/CRIMSONTEXT-REGULAR-MURK";
        public static string FONT_ARIAL = "Arial.ttf";

        #endregion

        #region FONT SIZES

        /// <summary>
        /// Point sizes for fontSizeValue 0, 1 and 2.
        /// </summary>
        public static int SMALL_FONT = 24;
        public static int MEDIUM_FONT = 28;
        public static int LARGE_FONT = 32;

        /// <summary>
        /// Percentages for TMP line-height tags, chosen by lineHeightValue when the font style is
        /// not 1.
        /// </summary>
        public static int NORMAL_LH = 120;
        public static int LARGE_LH = 150;
        public static int EXTRA_LARGE_LH = 175;

        /// <summary>
        /// Tighter percentages used instead when fontStyleValue is 1.
        /// </summary>
        public static int NORMAL_LH_DYSLEXIC = 100;
        public static int LARGE_LH_DYSLEXIC = 110;
        public static int EXTRA_LARGE_LH_DYSLEXIC = 120;

        #endregion

        #region TMP METHODS

        /// <summary>
        /// A fontSizeValue outside 0 to 2 falls back to SMALL_FONT, the same table
        /// GetCurrentFontSize returns.
        /// </summary>
        public static void AdjustTMPFontSize(TextMeshProUGUI textComp)
        {
            int fontSize = SMALL_FONT;

            switch (Main.Instance.GlobalSettings.fontSizeValue)
            {
                case 0:
                    fontSize = SMALL_FONT;
                    break;
                case 1:
                    fontSize = MEDIUM_FONT;
                    break;
                case 2:
                    fontSize = LARGE_FONT;
                    break;
                default:
                    fontSize = SMALL_FONT;
                    break;
            }

            textComp.fontSize = fontSize;
        }
        public static int GetCurrentFontSize()
        {
            int fontSize = SMALL_FONT;

            switch (Main.Instance.GlobalSettings.fontSizeValue)
            {
                case 0:
                    fontSize = SMALL_FONT;
                    break;
                case 1:
                    fontSize = MEDIUM_FONT;
                    break;
                case 2:
                    fontSize = LARGE_FONT;
                    break;
                default:
                    fontSize = SMALL_FONT;
                    break;
            }

            return fontSize;
        }

        /// <summary>
        /// Example: fontStyleValue 1 with lineHeightValue 2 yields 120, while fontStyleValue 0 with
        /// the same setting yields 175.
        /// </summary>
        public static float GetCurrentLineHeight()
        {
            float lineHeight = NORMAL_LH;
            if (Main.Instance.GlobalSettings.fontStyleValue == 1)
            {
                switch (Main.Instance.GlobalSettings.lineHeightValue)
                {
                    case 0:
                        lineHeight = NORMAL_LH_DYSLEXIC;
                        break;
                    case 1:
                        lineHeight = LARGE_LH_DYSLEXIC;
                        break;
                    case 2:
                        lineHeight = EXTRA_LARGE_LH_DYSLEXIC;
                        break;
                    default:
                        lineHeight = NORMAL_LH_DYSLEXIC;
                        break;
                }
            }
            else
            {
                switch (Main.Instance.GlobalSettings.lineHeightValue)
                {
                    case 0:
                        lineHeight = NORMAL_LH;
                        break;
                    case 1:
                        lineHeight = LARGE_LH;
                        break;
                    case 2:
                        lineHeight = EXTRA_LARGE_LH;
                        break;
                    default:
                        lineHeight = NORMAL_LH;
                        break;
                }
            }
            return lineHeight;
        }

        public static void AdjustTMPLineHeightPercentage(TextMeshProUGUI textComp)
        {
            // Every tag with any of the six known percentages is rewritten to the current one, so
            // after repeated setting changes the tag is still found and replaced; a tag with any
            // other percentage stays as it is.
            textComp.text = textComp.text
                .Replace("<line-height=" + NORMAL_LH + "%>", "<line-height=" + GetCurrentLineHeight() + "%>")
                .Replace("<line-height=" + LARGE_LH + "%>", "<line-height=" + GetCurrentLineHeight() + "%>")
                .Replace("<line-height=" + EXTRA_LARGE_LH + "%>", "<line-height=" + GetCurrentLineHeight() + "%>")
                .Replace("<line-height=" + NORMAL_LH_DYSLEXIC + "%>", "<line-height=" + GetCurrentLineHeight() + "%>")
                .Replace("<line-height=" + LARGE_LH_DYSLEXIC + "%>", "<line-height=" + GetCurrentLineHeight() + "%>")
                .Replace("<line-height=" + EXTRA_LARGE_LH_DYSLEXIC + "%>", "<line-height=" + GetCurrentLineHeight() + "%>");
        }

        public static float FontSpacingToWorldUnits(TextMeshProUGUI textComp)
        {
            // Dividing by PointSize/fontSize rescales font-asset units to the component's size;
            // with PointSize 90, fontSize 30, font LineHeight 120 and a current 150%, the result
            // is (1.5·120 − 90)/3 = 30.
            float scaleFactor = (textComp.font.fontInfo.PointSize) / textComp.fontSize;
            return (((GetCurrentLineHeight() / 100f) * textComp.font.fontInfo.LineHeight) - textComp.font.fontInfo.PointSize) / scaleFactor;
        }

        /// <summary>
        /// Sets lineSpacing directly to 36, 42 or 50 for lineHeightValue 0 to 2, independent of the
        /// percentage tables and of the font style.
        /// </summary>
        public static void AdjustTMPFontLineHeight(TextMeshProUGUI textComp)
        {
            int lineHeight = 36;

            switch (Main.Instance.GlobalSettings.lineHeightValue)
            {
                case 0:
                    lineHeight = 36;
                    break;
                case 1:
                    lineHeight = 42;
                    break;
                case 2:
                    lineHeight = 50;
                    break;
                default:
                    lineHeight = 36;
                    break;
            }

            textComp.lineSpacing = lineHeight;
        }

        /// <summary>
        /// Style 1 always uses OpenDyslexic; other styles keep the requested font, except that
        /// LiberationSans becomes the Murk Crimson font when IsMurk is set.
        /// </summary>
        public static void AdjustTMPFontStyle(TextMeshProUGUI textComp, string font)
        {
            string fontPath = string.Empty;

            switch (Main.Instance.GlobalSettings.fontStyleValue)
            {
                case 0:
                    if (Main.Instance.IsMurk && font.Equals(FONT_TMP_LIBERATION_SANS))
                        fontPath = FONT_TMP_CRIMSON_REGULAR_MURK;
                    else
                        fontPath = font;
                    break;
                case 1:
                    fontPath = FONT_TMP_DYSLEXIC;
                    break;
                default:
                    if (Main.Instance.IsMurk && font.Equals(FONT_TMP_LIBERATION_SANS))
                        fontPath = FONT_TMP_CRIMSON_REGULAR_MURK;
                    else
                        fontPath = font;
                    break;
            }

            TMP_FontAsset fontAsset = Resources.Load(fontPath, typeof(TMP_FontAsset)) as TMP_FontAsset;
            textComp.font = fontAsset;
        }

        /// <summary>
        /// Outside Murk mode the material is replaced by the LiberationSans drop-shadow material,
        /// or by the OpenDyslexic material for style 1; in Murk mode only the font is changed.
        /// </summary>
        public static void AdjustTMPFontStyle(TextMeshProUGUI textComp, string font, bool dropShadow)
        {
            AdjustTMPFontStyle(textComp, font);
            if (Main.Instance.IsMurk)
                return;

            Material fontMaterial;
            switch (Main.Instance.GlobalSettings.fontStyleValue)
            {
                case 0:
                    fontMaterial = Resources.Load("Fonts & Materials/LiberationSans SDF - Drop Shadow", typeof(Material)) as Material;
                    break;
                case 1:
                    fontMaterial = Resources.Load<Material>(FONT_TMP_DYSLEXIC);
                    break;
                default:
                    fontMaterial = Resources.Load("Fonts & Materials/LiberationSans SDF - Drop Shadow", typeof(Material)) as Material;
                    break;
            }
            textComp.fontMaterial = fontMaterial;
        }
        #endregion

        #region UI METHODS

        /// <summary>
        /// Legacy Text counterpart of AdjustTMPFontStyle, with Arial as the font that the Murk
        /// Crimson replaces; it returns before touching the component when Main.Instance is null.
        /// </summary>
        public static void AdjustFontStyle(Text textComp, string font)
        {
            string fontPath = string.Empty;
            if (Main.Instance == null)
                return;

            switch (Main.Instance.GlobalSettings.fontStyleValue)
            {
                case 0:
                    if (Main.Instance.IsMurk && font.Equals(FONT_ARIAL))
                        fontPath = FONT_CRIMSON_REGULAR_MURK;
                    else
                        fontPath = font;
                    break;
                case 1:
                    fontPath = FONT_DYSLEXIC;
                    break;
                default:
                    if (Main.Instance.IsMurk && font.Equals(FONT_ARIAL))
                        fontPath = FONT_CRIMSON_REGULAR_MURK;
                    else
                        fontPath = font;
                    break;
            }

            Font fontAsset;
            //fixes a font bug when switching back to arial for some reason
            if (fontPath.Equals(FONT_ARIAL))
            {
                // On this path the material on textComp is left as it was.
                fontAsset = Resources.GetBuiltinResource<Font>(FONT_ARIAL);
            }
            else
            {
                // Other fonts load a Font and a Material from the same path, and both are assigned
                // to the component.
                fontAsset = Resources.Load<Font>(fontPath);
                Material fontMaterial = Resources.Load<Material>(fontPath);
                textComp.material = fontMaterial;
            }

            textComp.font = fontAsset;
        }
        #endregion
    }
}
