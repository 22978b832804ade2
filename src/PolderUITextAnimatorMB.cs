/*
 * Runs a PolderUITextAnimator over the Text on this object or a child. The text found at Awake is
 * stored and, when enabled, replayed each time the object is enabled. Subclasses hook animation
 * start through OnStartAnimation and animation end through OnEndAnimation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Braravex
{
	public class PolderUITextAnimatorMB : MonoBehaviour
	{
		[SerializeField]
		private bool animateOnEnable = true;

		private PolderUITextAnimator uiTextAnimator;
		private string content;

		public void AddText(string text)
		{
			OnStartAnimation();
			uiTextAnimator.AddText(text, false, true);
		}

		public void SetText(string text)
		{
			OnStartAnimation();
			uiTextAnimator.SetText(text, true);
		}

		/// <summary>
		/// Called before each text change; empty here, for subclasses to override.
		/// </summary>
		protected virtual void OnStartAnimation()
		{
		}

		protected virtual void OnEndAnimation()
		{
		}

// All Awake/OnEnable/OnDisable/Start/Update/LateUpdate statements ###
		protected void Awake()
		{
			// Needs a Text on this object or an active child, otherwise reading its text throws.
			var txtComponent = gameObject.GetComponentInChildren<Text>();
			// The authored text is captured once, so later edits to the Text component are not
			// replayed on enable.
			content = txtComponent.text;

			// OnEndAnimation is handed over as the stop callback, so subclasses learn when the
			// animation ends.
			uiTextAnimator = new PolderUITextAnimator(txtComponent,
				null,
				OnEndAnimation);
		}

		/// <summary>
		/// Unity runs Awake before the first OnEnable, so the animator already exists here.
		/// </summary>
		private void OnEnable()
		{
			if(animateOnEnable)
			{
				SetText(content);
			}
		}

		/// <summary>
		/// Stopping reports the animation stopped, which ends its looping sound; OnEnable starts it
		/// again.
		/// </summary>
		private void OnDisable()
		{
			uiTextAnimator.Stop();
		}

		private void Update()
		{
			// The animator has no update loop of its own and advances only through this call.
			uiTextAnimator.Update();
		}
	}
}
