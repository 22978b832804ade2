using UnityEngine;
using UnityEngine.UI;

namespace Braravex.DP
{
    /// <summary>
    /// Colours a Graphic on its own object with a palette colour or alias, by name. It shows
    /// UI_DYNAMIC until SetColor names another.
    /// </summary>
    public abstract class ColorSetter : MonoBehaviour
    {
        private static readonly ColorPalette colorPalette = new ColorPalette();

        private string colorName = "UI_DYNAMIC";

        /// <summary>
        /// The one palette that every setter reads.
        /// </summary>
        public static ColorPalette ColorPalette { get { return colorPalette; } }

        public string ColorName { get { return colorName; } }

        protected abstract Graphic Target { get; }

        /// <summary>
        /// Applies at once, also before the object has woken.
        /// </summary>
        public void SetColor(string name)
        {
            colorName = name;
            Apply();
        }

        public void Apply()
        {
            Target.color = colorPalette.GetColor(colorName);
        }

        protected void OnEnable()
        {
            Apply();
        }
    }

    public class ImageColorSetter : ColorSetter
    {
        protected override Graphic Target { get { return GetComponent<Image>(); } }
    }

    public class TextColorSetter : ColorSetter
    {
        protected override Graphic Target { get { return GetComponent<Text>(); } }
    }
}
