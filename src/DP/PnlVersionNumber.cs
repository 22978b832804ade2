/*
 * Makes the version number panel clickable: a click on its button logs and asks the game's UI
 * controller to show the imprint.
 */
namespace Braravex.DP {
  using Braravex.Unity.Engine.UI.ViewSystem;
  using UnityEngine;
  using UnityEngine.Events;
  using UnityEngine.UI;

  public class PnlVersionNumber : UIPanel {

    public override void Init(UIController uiController, bool alwaysVisible = false) {

      base.Init(uiController, alwaysVisible);

      // The button is looked up by type alone.
      Button btnImprint = this.FindComponent<Button>();
      btnImprint.onClick.AddListener(this.HandleOnBtnImprintPressed);
    }

    private void HandleOnBtnImprintPressed() {

      Debug.Log("HandleOnBtnImprintPressed");

      GameController.Self.UIController.FireUITrigger(DPUIController.OnShowImprint);
    }

  }
}
