/*
 * Panel with no behaviour of its own; each override only calls the UIPanel base.
 */
using Braravex.Unity.Engine.UI.ViewSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.DP
{
	public class PnlMockup : UIPanel
	{
		public override void Init(UIController uiController, bool alwaysVisible)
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
