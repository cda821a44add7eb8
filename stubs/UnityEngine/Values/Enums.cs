// Stand-in for the small UnityEngine enums the game and the start use: KeyCode, DeviceType, TextAnchor.
namespace UnityEngine
{
    /// <summary>The keys the game reads, with Unity's numbers.</summary>
    public enum KeyCode { Escape = 27 }

    public enum DeviceType { Handheld = 1, Desktop = 3 }

    public enum TextAnchor { MiddleLeft = 3 }
}
