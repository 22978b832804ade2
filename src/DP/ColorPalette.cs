using System.Collections.Generic;
using UnityEngine;

namespace Braravex.DP
{
    /// <summary>
    /// Named UI colours, and aliases that point at one of them. ColorSetters show either by name.
    /// </summary>
    public class ColorPalette
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>
        {
            { "WHITE", Color.white },
            { "RED", Color.red },
            { "GREEN", Color.green },
            { "BUTTON_ENABLED", Color.green },
            { "BUTTON_DISABLED", new Color(0.5f, 0.5f, 0.5f) }
        };

        private readonly Dictionary<string, string> aliases = new Dictionary<string, string>
        {
            { "UI_DYNAMIC", "WHITE" }
        };

        /// <summary>
        /// An alias gives the colour it points at.
        /// </summary>
        public Color GetColor(string name)
        {
            string colorName;
            return colors[aliases.TryGetValue(name, out colorName) ? colorName : name];
        }

        /// <summary>
        /// Points the alias at another colour and recolours the active setters that show it;
        /// inactive ones take it when they are enabled.
        /// </summary>
        public void SwapAlias(string alias, string colorName)
        {
            aliases[alias] = colorName;

            foreach (var setter in Object.FindObjectsOfType<ColorSetter>())
            {
                if (setter.ColorName == alias)
                {
                    setter.Apply();
                }
            }
        }
    }
}
