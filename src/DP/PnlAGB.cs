/*
 * Panel with the confirm button for accepting the AGB. Init finds the button, disables it,
 * attaches the confirm handler and then enables it straight away, which also switches the UI color
 * state to positive and recolors the button's image and text. Pressing confirm records acceptance
 * through AGBScreenControlSystem, which saves the flag and fires the proceed trigger. The handler
 * then returns the color state to default and hides the panel.
 */
using Braravex.Engine;
using Braravex.Extensions;
using Braravex.Unity.Engine.UI.ViewSystem;

namespace Braravex.DP {
    using UnityEngine;
    using UnityEngine.UI;

    public class PnlAGB : UIPanel {
        private const bool ALWAYS_ALLOW_CONFIRM = true;

        Button btnConfirm;


        public PnlAGB() {
        }

        public override void Init(UIController uiController, bool alwaysVisible = false) {
            base.Init(uiController, alwaysVisible);

            // Get references
            btnConfirm = FindComponent<Button>("BtnConfirm");
            btnConfirm.interactable = false;
            btnConfirm.onClick.AddListener(HandleOnBtnConfirmPressed);

            EnableBtnConfirm();
        }

        public override void Show() {
            base.Show();
        }

        public override void Hide() {
            base.Hide();
        }

        private void HandleOnBtnConfirmPressed() {
            Main.GetSystem<AGBScreenControlSystem>().AcceptAGB();

            // This runs after AcceptAGB has already fired the proceed trigger, so the color reset
            // and the hide follow the state change.
            DPUIController.SetUIColorState(DPUIController.UIColorState.DEFAULT);

            Hide();
        }

        private void HandleOnScrollRectValueChanged(Vector2 value) {
            Debug.Log("HandleOnScrollRectValueChanged@PnlAGB: value=" + value.x + "/" + value.y);

            if (btnConfirm.interactable) {
                return;
            }

            if (value.y <= 0.05f) {
                EnableBtnConfirm();
            }
        }

        /// <summary>
        /// Sets both the color state and the button's own image and text colors, so enabling always
        /// changes the panel's look along with its interactivity.
        /// </summary>
        private void EnableBtnConfirm() {
            DPUIController.SetUIColorState(DPUIController.UIColorState.POSITIVE);

            btnConfirm.interactable = true;
            btnConfirm.transform.FindComponent<ImageColorSetter>().SetColor("BUTTON_ENABLED");
            btnConfirm.transform.FindComponent<TextColorSetter>().SetColor("BUTTON_ENABLED");
        }
    }
}
