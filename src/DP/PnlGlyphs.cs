/*
 * Shows three glyph images whose sprites follow the current UI state. Init loads eight sprites
 * from Resources under three-character codes and maps some states to a triple of codes. When the
 * controller raises OnEnterUIState, the panel takes that state's triple, or three "000" codes for
 * an unmapped state, and assigns one sprite per image.
 */
using Braravex.Unity.Engine.UI.ViewSystem;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

namespace Braravex.DP
{
	public class PnlGlyphs: UIPanel
	{
	    private const string GLYPH_SPRITE_BASE_PATH = "Images/Sprites/UI/Glyphs/T_UI_sign_";

        private Dictionary<string, Sprite> glyphs;
		private Dictionary<UIState, string[]> glyphMap;

        private Image[] imgsGlyph;

        private string[] fallbackGlyphs;

		public override void Init(UIController uiController, bool alwaysVisible)
        {
            base.Init(uiController, alwaysVisible);

            glyphs = new Dictionary<string, Sprite>();
            // Each code is appended to the base path to form the resource path; a repeated code
            // would make Dictionary.Add throw.
            AddGlyph("000");
 			AddGlyph("010");
            AddGlyph("100");
            AddGlyph("001");
            AddGlyph("101");
            AddGlyph("110");
            AddGlyph("011");
            AddGlyph("111");

			glyphMap = new Dictionary<UIState, string[]>
			{
                { DPUIController.PersonalityScan,   new[] { "011", "101", "100" } },
                { DPUIController.AudioPlayback,     new[] { "101", "011", "010" } },
                { DPUIController.EndGameDialogue,   new[] { "000", "000", "000" } }
			};

            fallbackGlyphs = new[] { "000", "000", "000" };

            imgsGlyph = new[] {  FindComponent<Image>("ImgGlyph0"),
                                 FindComponent<Image>("ImgGlyph1"),
                                 FindComponent<Image>("ImgGlyph2") };

            this.uiController.OnEnterUIState += OnEnterState;

        }

		public override void Show()
		{
			base.Show();
		}

		public override void Hide()
		{
			base.Hide();
		}

		public override void UpdateView()
		{
			base.UpdateView();
		}

		private void OnEnterState(UIState uiState)
		{
		    string[] _glyphs = fallbackGlyphs;

		    if (this.glyphMap.ContainsKey(uiState))
		    {
		        _glyphs = this.glyphMap[uiState];
		    }

		    // The loop assumes every triple has three codes, one per image. Each code must be
		    // among the loaded keys, or the sprite lookup throws KeyNotFoundException.
		    for (int index = 0; index < 3; index++)
		    {
                string _glyph = _glyphs[index];
                Sprite sprite = this.glyphs[_glyph];

                this.imgsGlyph[index].sprite = sprite;
            }
        }

        private void AddGlyph(string name)
        {
            this.glyphs.Add(name, Resources.Load<Sprite>(GLYPH_SPRITE_BASE_PATH + name));
        }
    }
}
