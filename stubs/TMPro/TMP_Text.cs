// Stand-in for TextMeshPro: TMP_Text, TextMeshProUGUI, TMP_FontAsset with its FaceInfo, and the
// TextAlignmentOptions and FontStyles enums. Nothing is drawn; the components hold what the game sets.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32,
        Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512
    }

    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
        Left = 513, Center = 514, Right = 516, Justified = 520,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, BottomJustified = 1032,
        BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052,
        MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100,
        CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196
    }

    /// <summary>The font's metrics. Placeholder fonts have zeros until the start sets numbers.</summary>
    [Serializable]
    public class FaceInfo
    {
        public string Name;
        public float PointSize;
        public float LineHeight;
    }

    public class TMP_FontAsset : ScriptableObject
    {
        [SerializeField] FaceInfo m_fontInfo = new FaceInfo();
        [SerializeField] Material m_material;

        /// <summary>Settable in the stand-in, so placeholder fonts can be given metrics.</summary>
        public FaceInfo fontInfo { get { return m_fontInfo; } set { m_fontInfo = value; } }
        public Material material { get { return m_material; } set { m_material = value; } }
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";
        [SerializeField] TMP_FontAsset m_fontAsset;
        [SerializeField] Material m_fontMaterial;
        [SerializeField] float m_fontSize = 36f;
        [SerializeField] FontStyles m_fontStyle = FontStyles.Normal;
        [SerializeField] TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [SerializeField] float m_lineSpacing;
        [SerializeField] int m_maxVisibleLines = 99999;
        [SerializeField] bool m_isRichText = true;

        public virtual string text { get { return m_text; } set { m_text = value; } }

        /// <summary>Setting a font also takes its material (as TMP does), until fontMaterial is set.</summary>
        public TMP_FontAsset font
        {
            get { return m_fontAsset; }
            set
            {
                m_fontAsset = value;
                if (value != null) m_fontMaterial = value.material;
            }
        }

        public virtual Material fontMaterial { get { return m_fontMaterial; } set { m_fontMaterial = value; } }
        public virtual Material fontSharedMaterial { get { return m_fontMaterial; } set { m_fontMaterial = value; } }
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public FontStyles fontStyle { get { return m_fontStyle; } set { m_fontStyle = value; } }
        public TextAlignmentOptions alignment { get { return m_textAlignment; } set { m_textAlignment = value; } }
        public float lineSpacing { get { return m_lineSpacing; } set { m_lineSpacing = value; } }
        public int maxVisibleLines { get { return m_maxVisibleLines; } set { m_maxVisibleLines = value; } }
        public bool richText { get { return m_isRichText; } set { m_isRichText = value; } }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
