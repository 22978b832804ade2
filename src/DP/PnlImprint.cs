/*
 * Shows a scrollable page with a back button. Pressing back scrolls the content to the top and
 * returns to the previous view through the global UI controller.
 */
using Braravex.Unity.Engine.Audio;
using Braravex.Unity.Engine.UI.ViewSystem;
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Braravex.DP
{
	public class PnlImprint : UIPanel
	{
	    private ScrollRect scrollRect;

		public override void Init(UIController uiController, bool alwaysVisible = false)
		{
			base.Init(uiController, alwaysVisible);

		    // UI References
            Button btnBack = FindComponent<Button>(null);

            // Action bindings
            btnBack.onClick.AddListener(HandleOnBtnBackPressed);

            this.scrollRect = FindComponent<ScrollRect>(null);
		}

	    private void HandleOnBtnBackPressed()
	    {
            // A normalized position of one is the top of a vertical ScrollRect, so the page opens
            // at its start next time.
            this.scrollRect.normalizedPosition = Vector2.one;
	        GameController.Self.UIController.GoBack();
	    }
    }
}
