/*
 * Shows a minimal UIPanel subclass: each override only calls its base. Init therefore stores the
 * controller and flag, and Show and Hide toggle the panel's GameObject.
 */
using Braravex.Unity.Engine.UI.ViewSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.Unity.Engine.UI.ViewSystem.Examples
{
    public class ExamplePanel : UIPanel
    {
        public override void Init(UIController uiController, bool alwaysVisible = false)
        {
            base.Init(uiController, alwaysVisible);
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
    }

}
