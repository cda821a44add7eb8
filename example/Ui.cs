using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>Small helpers for building UI in code.</summary>
    static class Ui
    {
        public static GameObject Node(string name, Transform parent, params System.Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in components) go.AddComponent(c);
            return go;
        }

        public static Text Label(Transform parent, string name, string text = "")
        {
            var t = Node(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static TMPro.TextMeshProUGUI Tmp(Transform parent, string name, string text = "")
        {
            var t = Node(name, parent).AddComponent<TMPro.TextMeshProUGUI>();
            t.text = text;
            return t;
        }

        public static Button Button(Transform parent, string name, string label, UnityEngine.Events.UnityAction onClick = null)
        {
            var go = Node(name, parent, typeof(Image));
            var b = go.AddComponent<UnityEngine.UI.Button>();
            Label(go.transform, "Text", label);
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        public static CanvasGroup Group(Transform parent, string name)
        {
            return Node(name, parent).AddComponent<CanvasGroup>();
        }

        public static T Get<T>(GameObject go) where T : Component
        {
            var c = go.GetComponent<T>();
            return c != null ? c : go.AddComponent<T>();
        }
    }
}
