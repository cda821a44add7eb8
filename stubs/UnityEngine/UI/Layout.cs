// Stand-in for UnityEngine.UI's ScrollRect, LayoutElement, the layout groups and CanvasScaler.
// There is no layout pass: these hold the values the game sets.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }
        public bool vertical { get; set; }
        public float scrollSensitivity { get; set; }
        public Vector2 velocity { get; set; }

        /// <summary>1 shows the content's top, 0 its bottom. The content is taken as hanging from the
        /// view's top: anchoredPosition.y 0 shows its top, (content height - view height) its bottom.</summary>
        public float verticalNormalizedPosition
        {
            set
            {
                float range = content.rect.height - GetComponent<RectTransform>().rect.height;
                if (range > 0f) content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1f - value) * range);
            }
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        public bool ignoreLayout { get; set; }
        public float preferredWidth { get; set; }
        public float preferredHeight { get; set; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding { get; set; }
        public TextAnchor childAlignment { get; set; }
        public float spacing { get; set; }
        public bool childForceExpandWidth { get; set; }
        public bool childForceExpandHeight { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class CanvasScaler : MonoBehaviour { }
}
