// Stand-in for TextMeshPro: TMP_Text, TextMeshProUGUI, TMP_FontAsset with its FaceInfo, and the
// TextAlignmentOptions and FontStyles enums. Nothing is drawn; the components hold what the game sets.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum FontStyles { Italic = 2 }

    public enum TextAlignmentOptions { Right = 516, BottomRight = 1028, MidlineLeft = 4097 }

    /// <summary>The font's metrics. Placeholder fonts have zeros until the start sets numbers.</summary>
    public class FaceInfo
    {
        public float PointSize;
        public float LineHeight;
    }

    public class TMP_FontAsset : UnityEngine.Object
    {
        /// <summary>Settable in the stand-in, so placeholder fonts can be given metrics.</summary>
        public FaceInfo fontInfo { get; set; } = new FaceInfo();
    }

    public abstract class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public Material fontMaterial { get; set; }
        public float fontSize { get; set; } = 36f;
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; }
        public float lineSpacing { get; set; }
        /// <summary>Nothing limits the lines.</summary>
        public int maxVisibleLines { get; } = 99999;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
