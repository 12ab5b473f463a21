// A plain stand-in for the parts of Unity's UI and TextMeshPro that the scripts in src/ call.
namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor, disabledColor;
    }

    /// <summary>An option button; the start does its clicking.</summary>
    public class Button : Component
    {
        public ColorBlock colors;
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
