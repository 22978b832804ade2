/*
 * Collects a fixed-length code from on-screen buttons: registered character buttons append to the
 * entry, an undo button removes the last character, and the target Text is redrawn after each
 * change. The length comes from the solution, Check compares the entry against it, and the
 * optional callbacks report whether each press was accepted.
 */
namespace Braravex {

	using System;
	using System.Collections.Generic;
	using System.Text;
	using UnityEngine;
	using UnityEngine.UI;

	public class UIPasswordField {

		private readonly Text target;
		private readonly int length;
		private readonly char blankChar;
		private readonly int spacing;
		private readonly string solution;
		private readonly bool isCaseSensitive;

		private Action onValidInput;
		private Action onInvalidInput;

		private List<char> data;

		private List<Button> registeredButtons;

		public UIPasswordField(Text target, char blankChar, int spacing, string solution, bool isCaseSensitive, Action onValidInput = null, Action onInvalidInput = null) {

			this.target = target;
			// solution must not be null; its length fixes how many characters can be entered.
			this.length = solution.Length;
			this.blankChar = blankChar;
			this.spacing = spacing;
			this.solution = solution;
			this.isCaseSensitive = isCaseSensitive;

			this.onValidInput = onValidInput;
			this.onInvalidInput = onInvalidInput;

			this.data = new List<char>();

			this.registeredButtons = new List<Button>();

			this.UpdateDisplayString();
		}

		/// <summary>
		/// Also overwrites the button's label with the character, so the button needs a Text in its
		/// hierarchy. Returns this for chaining.
		/// </summary>
		public UIPasswordField RegisterButton(Button button, char character) {

			button.onClick.AddListener(
				() => {
					this.RegisterInput(character);
				}
			);

			Text buttonTextComponent = button.GetComponentInChildren<Text>();
			buttonTextComponent.text = character.ToString();

			this.registeredButtons.Add(button);

			return this;
		}
		public UIPasswordField RegisterUndoButton(Button button) {

			button.onClick.AddListener(
				() => {
					this.Delete();
				}
			);

			this.registeredButtons.Add(button);

			return this;
		}

		public void RegisterInput(char character) {

			Debug.Log("RegisterInput:" + character + ", CountBefore: " + this.data.Count + ", MaxCount: " + this.length);

			// A full entry rejects the press and reports it as invalid without changing the
			// display.
			if (this.data.Count >= this.length) {

				if (this.onInvalidInput != null) { this.onInvalidInput(); }
				return;

			}

			this.data.Add(character);

			this.UpdateDisplayString();

			if (this.onValidInput != null) { this.onValidInput(); }

		}
		public void Delete() {

			if (this.data.Count == 0) {

				if (this.onInvalidInput != null) { this.onInvalidInput(); }
				return;
				
			}

			this.data.RemoveAt(this.data.Count - 1);
			this.UpdateDisplayString();

			if (this.onValidInput != null) { this.onValidInput(); }
		}

		public void Clear() {
			this.data.Clear();
			this.UpdateDisplayString();
		}

		/// <summary>
		/// RemoveAllListeners drops every listener added from code on these buttons, not only the
		/// ones this field added.
		/// </summary>
		public void Destroy() {

			this.Clear();
			this.onInvalidInput = null;
			this.onValidInput = null;

			foreach (var btn in this.registeredButtons) {
				btn.onClick.RemoveAllListeners();
			}
		}

		/// <summary>
		/// Can be called at any fill level; a partial entry never matches because it is shorter
		/// than the solution. Case-insensitive mode upper-cases both sides first.
		/// </summary>
		public bool Check() {

			var checkingString = new string(this.data.ToArray());
			var solutionString = this.solution;

			if (!this.isCaseSensitive) {

				checkingString = checkingString.ToUpper();
				solutionString = solutionString.ToUpper();
			}

			return checkingString == solutionString;
		}

		/// <summary>
		/// Example: solution length 4, spacing 1, blank '_' and entry "AB" gives "A B _ _ ", with a
		/// trailing space after the last slot.
		/// </summary>
		private void UpdateDisplayString() {

			var stringBuilder = new StringBuilder();

			for (int i = 0; i < this.length; i++) {

				if (this.data.Count > i) {
					stringBuilder.Append(this.data[i]);
				}
				else {
					stringBuilder.Append(this.blankChar);
				}

				for (int spaceIdx = 0; spaceIdx < this.spacing; spaceIdx++) {
					stringBuilder.Append(" ");
				}
			}

			this.target.text = stringBuilder.ToString();
		}
	}
}
