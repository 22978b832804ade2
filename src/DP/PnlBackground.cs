/*
 * Every override only calls the base UIPanel method, so this panel adds no behavior beyond
 * UIPanel's own init, show, hide and view update.
 */
using Braravex.Unity.Engine.UI.ViewSystem;

namespace Braravex.DP {
    using UnityEngine;
    using UnityEngine.UI;

    public class PnlBackground : UIPanel {
        public PnlBackground() {
        }

        public override void Init(UIController uiController, bool alwaysVisible) {
            base.Init(uiController, alwaysVisible);
        }

        public override void Show() {
            base.Show();
        }

        public override void Hide() {
            base.Hide();
        }

        public override void UpdateView() {
            base.UpdateView();
        }
    }
}
