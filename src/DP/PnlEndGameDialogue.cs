/*
 * Runs the quit confirmation dialogue. Show prints a request line on the console and enables both
 * buttons. Confirm moves a state machine through two timed animation states, each printing a
 * console line, and reaching END quits the application. Cancel leaves through uiController.GoBack.
 * UpdateView advances the step timer, and Hide fires ON_RESET so the machine returns to INPUT from
 * any state.
 */
using Braravex.Unity.Engine.Animation;
using Braravex.Unity.Engine.Localization;
using Braravex.Unity.Engine.UI.ViewSystem;
using UnityEngine;
using UnityEngine.UI;
using System.Timers;
using Stateless;
using Braravex.Engine.UI;
using LorriDex.Engine;
using Braravex.Engine;
using Braravex.Engine.Input;
using System;

namespace Braravex.DP
{
	public class PnlEndGameDialogue : UIPanel
	{
		private Button btnConfirm;
		private Button btnCancel;

		// State Machine
		private enum State
		{
			INPUT,
			QUIT_ANIMATION_1,
			QUIT_ANIMATION_2,
			END,
			CANCEL,
		}

		private enum Trigger
		{
			ON_PROCEED,
			ON_CONFIRM,
			ON_CANCEL,
			ON_RESET
		}

		/// <summary>
		/// Seconds of accumulated DeltaTime per animation state. With two steps, the quit happens
		/// just over 4 seconds after confirming.
		/// </summary>
		private const float ANIMATION_STEP_DURATION = 2.0f;

		PolderUITextConsoleAnimator consoleAnimator;
		private float timer;
		private StateMachine<State, Trigger> sm;

		public override void Init(UIController uiController, bool alwaysVisible)
		{
			base.Init(uiController, alwaysVisible);


			// UI References
			btnConfirm = FindComponent<Button>("BtnConfirm");
			btnCancel  = FindComponent<Button>("BtnCancel");

			// Action bindings
			btnConfirm.onClick.AddListener(OnPressConfirm);
			btnCancel.onClick.AddListener(OnPressCancel);

			Text txtConsole = FindComponent<Text>("TxtConsole");
			consoleAnimator = new PolderUITextConsoleAnimator(txtConsole, 3);

			#region StateMachine
			// Every state permits ON_RESET, and INPUT takes it as reentry, so Hide can fire it
			// wherever the dialogue stands.
			sm = new StateMachine<State, Trigger>(State.INPUT);

			//INPUT
			sm.Configure(State.INPUT)
				.Permit(Trigger.ON_CONFIRM, State.QUIT_ANIMATION_1)
				.Permit(Trigger.ON_CANCEL, State.CANCEL)
				.PermitReentry(Trigger.ON_RESET);

			//CANCEL
			sm.Configure(State.CANCEL)
				.Permit(Trigger.ON_RESET, State.INPUT)
				.OnEntry(OnEnterStateCancel);

			//QUIT_ANIMATION_1
			sm.Configure(State.QUIT_ANIMATION_1)
				.Permit(Trigger.ON_PROCEED, State.QUIT_ANIMATION_2)
				.Permit(Trigger.ON_RESET, State.INPUT)
				.OnEntry(OnEnterStateQuitAnimation1);

			//QUIT_ANIMATION_2
			sm.Configure(State.QUIT_ANIMATION_2)
				.Permit(Trigger.ON_PROCEED, State.END)
				.Permit(Trigger.ON_RESET, State.INPUT)
				.OnEntry(OnEnterStateQuitAnimation2);

			//END
			sm.Configure(State.END)
				.Permit(Trigger.ON_RESET, State.INPUT)
				.OnEntry(OnEnterStateEnd);
			#endregion
		}

		public override void Show()
		{
			base.Show();
			consoleAnimator.Clear();
			consoleAnimator.Print(LocalizationKey.TXT_PNLENDGAME_CONSOLE_REQUEST_QUIT_1);

			// The buttons are re-enabled here because Confirm and Cancel both disable them.
			btnConfirm.enabled = true;
			btnCancel.enabled  = true;

			DPUIController.SetUIColorState(DPUIController.UIColorState.DEFAULT);
		}

		public override void Hide()
		{
			base.Hide();
			// Returns to INPUT so the next Show starts the dialogue again, with a fresh step timer.
			sm.Fire(Trigger.ON_RESET);
			timer = 0.0f;
			consoleAnimator.Stop();
		}

		public override void UpdateView()
		{
			base.UpdateView();

			consoleAnimator.Update();

			// Animation Timer
			if (sm.State == State.QUIT_ANIMATION_1 || sm.State == State.QUIT_ANIMATION_2)
			{
				timer += CustomTime.DeltaTime;

				// The timer is zeroed rather than reduced, so time past the 2 seconds is dropped
				// at each step.
				if (timer > ANIMATION_STEP_DURATION)
				{
					timer = 0.0f;
					sm.Fire(Trigger.ON_PROCEED);
				}
			}
		}

		private void OnPressConfirm()
		{
			sm.Fire(Trigger.ON_CONFIRM);
			// Disabling both buttons blocks a second Confirm or a Cancel during the animation; the
			// animation states do not permit those triggers.
			btnConfirm.enabled = false;
			btnCancel.enabled  = false;
		}

		private void OnPressCancel()
		{
			sm.Fire(Trigger.ON_CANCEL);
		}

		private void OnEnterStateCancel()
		{
			// Cancel's entry returns to the previous view and leaves the buttons disabled until
			// the next Show.
			uiController.GoBack();
			btnConfirm.enabled = false;
			btnCancel.enabled  = false;
		}

		private void OnEnterStateQuitAnimation1()
		{
			consoleAnimator.Print(LocalizationKey.TXT_PNLENDGAME_CONSOLE_EXECUTE_QUIT_1);
		}

		private void OnEnterStateQuitAnimation2()
		{
			consoleAnimator.Print(LocalizationKey.TXT_PNLENDGAME_CONSOLE_EXECUTE_QUIT_2);
		}

		private void OnEnterStateEnd()
		{
			Application.Quit();
		}
	}
}
