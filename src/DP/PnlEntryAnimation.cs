/*
 * Plays the launch sequence in three timed phases: a 4 second title, 8 seconds of loading with a
 * progress bar and loading dots, and a 2 second done phase. After that it fires
 * DPUIController.OnEntryAnimationComplete. A Stateless machine holds UpdateableState objects, and
 * UpdateView calls the current state's Update. Each phase update advances the shared
 * displayCounter and fires PROCEED when its duration is reached. Entry actions reset the counter
 * for the next phase, while Show resets it for the title. Throughout, the icon's x scale follows a
 * sine whose speed rises during loading.
 */
using Braravex.Engine.UI;
using Braravex.Unity.Engine.Animation;
using Braravex.Unity.Engine.Audio;
using Braravex.Unity.Engine.Localization;
using Braravex.Unity.Engine.UI.ViewSystem;
using Stateless;
using UnityEngine;
using UnityEngine.UI;
using LorriDex.Engine;
using System;
using Braravex.Engine.StateMachine;
using Braravex.Extensions;

namespace Braravex.DP
{
    public class PnlEntryAnimation : UIPanel
    {
        private const bool DEBUG_SKIP = false;

        private const float TITLE_DISPLAY_DURATION = 4.0f;
        private const float LOADING_DISPLAY_DURATION = 8.0f;
		private const float DONE_DISPLAY_DURATION = 2.0f;

        /// <summary>
        /// Equals the three phase durations added up: 4 + 8 + 2 = 14 seconds.
        /// </summary>
        public static float TotalAnimationDuration => ANIMATION_DURATION;

        private float displayCounter;
		private float updateProgressBarCounter;
		private float updateLoadingDotsCounter;

        private const float UPDATE_PROGRESS_BAR_INTERVAL = 0.1f;
        private const float CHANCE_UPDATE_PROGRESS_BAR = 0.2f;
        private const float UPDATE_LOADING_DOTS_INTERVAL = 0.33f;

		/// <summary>
		/// Keeps the bar just short of full even at the end of loading.
		/// </summary>
		private const float PROGRESS_BAR_MAX_FILL_AMOUNT = 0.99f;
		private const float FILL_LOADING_DOTS_STEP = 0.2f;
		private const float ANIMATION_DURATION = 14.0f;

		private enum Trigger
		{
			PROCEED
		}

        private StateMachine<UpdateableState, Trigger> stateMachine;
        private System.Random rnd;

        private Transform pnlTitle;
        private Transform pnlLoading;

        private Image imgIcon;
        private Image imgHorizontalProgressBar;
	    private Image imgVerticalLoadingDotsBar;

        private UITextAnimator txtConsoleAnimator;
	    /// <summary>
	    /// iconSinValue is the sine's running phase, and iconSinSpeed is its rate per second of
	    /// DeltaTime.
	    /// </summary>
	    private float iconSinValue;
	    private float iconSinSpeed;

		private float fillLoadingDots;

	    private SoundClip shortTick;

		public override void Init(UIController uiController, bool alwaysVisible)
        {
            base.Init(uiController, alwaysVisible);

			this.rnd = new System.Random();

            // One clip is kept and reused for every progress tick, with its pitch changed before
            // each play.
            shortTick     = new SoundClip(SoundResourceLibrary.SHORT_TICK);

            // state machine to handle the animations of the three different panels
            UpdateableState titlePhase   = new UpdateableState(UpdateTitle);
            UpdateableState loadingPhase = new UpdateableState(UpdateLoading);
            UpdateableState donePhase    = new UpdateableState(UpdateDone);
            // end has no update action; its entry hands control back to the UI controller.
            UpdateableState end          = new UpdateableState();

            this.stateMachine = new StateMachine<UpdateableState, Trigger>(titlePhase);

            this.stateMachine.Configure(titlePhase)
                             .Permit(Trigger.PROCEED, loadingPhase);

            this.stateMachine.Configure(loadingPhase)
                             .Permit(Trigger.PROCEED, donePhase)
                             .OnEntry(OnEnterLoading);

            this.stateMachine.Configure(donePhase)
                             .Permit(Trigger.PROCEED, end)
                             .OnEntry(OnEnterDone);

            this.stateMachine.Configure(end)
                             .OnEntry(OnEnterNextView);

            // load references
            this.pnlTitle                = FindComponent<Transform>("PnlTitle");
            this.pnlLoading              = FindComponent<Transform>("PnlLoading");
            this.imgIcon                 = FindComponent<Image>("ImgIcon");
            // These lookups are scoped to pnlLoading.
            this.imgHorizontalProgressBar = pnlLoading.FindComponent<Image>("ImgHorizontalProgressBar");
			this.imgVerticalLoadingDotsBar = pnlLoading.FindComponent<Image>("ImgVerticalLoadingDotsBar");
		    this.txtConsoleAnimator       = new PolderUITextAnimator(pnlLoading.FindComponent<Text>("TxtConsole"));

            // init panels
            this.pnlTitle.gameObject.SetActive(true);
            this.pnlLoading.gameObject.SetActive(false);

            // Both bars start empty, and the loading phase fills them.
            this.imgHorizontalProgressBar.fillAmount = 0.0f;
            this.imgVerticalLoadingDotsBar.fillAmount = 0.0f;

            this.iconSinSpeed = 1.0f;
        }

        public override void Show()
        {
            DPUIController.SetUIColorState(DPUIController.UIColorState.DEFAULT);
            base.Show();

            // Restarts the title phase timer.
            this.displayCounter = 0.0f;

            SoundClip soundClip = new SoundClip(SoundResourceLibrary.APPLICATION_LAUNCH);

            GameController.Self.SoundSystem.Play(soundClip);
        }

        public override void Hide()
        {
            base.Hide();

            this.txtConsoleAnimator.Stop();
        }

        public override void UpdateView()
        {
            base.UpdateView();

            this.stateMachine.State.Update();

			// Impose a sin curve on the Ø-X axis of the icon
			this.iconSinValue += CustomTime.DeltaTime * iconSinSpeed;

			// The sine runs from -1 to 1, so the icon narrows to zero width and mirrors when
			// negative, which reads as a spin around its vertical axis.
			float sinScale = Mathf.Sin(iconSinValue);

	        Vector3 previousLocalScale = this.imgIcon.transform.localScale;

			this.imgIcon.transform.localScale = new Vector3(sinScale, previousLocalScale.y, previousLocalScale.z);

			// Random icon color
			Color32 randomIconColor = new Color32((byte)UnityEngine.Random.Range(0, 255), (byte)UnityEngine.Random.Range(0,255), (byte)UnityEngine.Random.Range(0,255), 255);

            // Update Text Displays
            this.txtConsoleAnimator.Update();
        }

        private void UpdateTitle()
        {
	        this.displayCounter += CustomTime.DeltaTime;

            if (this.displayCounter >= TITLE_DISPLAY_DURATION)
            {
				this.stateMachine.Fire(Trigger.PROCEED);
            }
        }

        private void UpdateLoading()
        {
			displayCounter += CustomTime.DeltaTime;

			updateProgressBarCounter += CustomTime.DeltaTime;

            // Calculate Percentage From Display Duration
			float percentage = (displayCounter / LOADING_DISPLAY_DURATION) * PROGRESS_BAR_MAX_FILL_AMOUNT;

			// Adjust Rotation Speed
			this.iconSinSpeed = 1.0f + 5.0f * percentage;

            // Update progress bar
            if (this.updateProgressBarCounter > UPDATE_PROGRESS_BAR_INTERVAL)
			{
                // Subtracting the interval keeps leftover time, so checks stay about 0.1 seconds
                // apart. Each check has a 20 percent chance to move the bar, which makes it jump
                // unevenly.
                this.updateProgressBarCounter -= UPDATE_PROGRESS_BAR_INTERVAL;

	            if (this.rnd.NextDouble() < CHANCE_UPDATE_PROGRESS_BAR)
	            {
		            this.imgHorizontalProgressBar.fillAmount = percentage;

		            // Play SFX
					shortTick.SetPitch(1.0f + this.rnd.NextFloat() * 0.5f);
		            GameController.Self.SoundSystem.Play(shortTick);
	            }
			}

            // update loading bar
	        this.updateLoadingDotsCounter += CustomTime.DeltaTime;
			if (this.updateLoadingDotsCounter > UPDATE_LOADING_DOTS_INTERVAL)
			{
				this.updateLoadingDotsCounter -= UPDATE_LOADING_DOTS_INTERVAL;
				// The dots fill rises by 0.2 every 0.33 seconds and drops to 0 once it goes past
				// 1.0.
				this.fillLoadingDots += FILL_LOADING_DOTS_STEP;

				if (fillLoadingDots > 1.0f)
				{
					fillLoadingDots = 0.0f;
				}

				this.imgVerticalLoadingDotsBar.fillAmount = fillLoadingDots;
			}

			// Screen Transition
			if (this.displayCounter >= LOADING_DISPLAY_DURATION)
			{
                // Snaps the bar to its maximum, since the random updates may have left it lower.
                this.imgHorizontalProgressBar.fillAmount = PROGRESS_BAR_MAX_FILL_AMOUNT;
				this.stateMachine.Fire(Trigger.PROCEED);
			}
        }

		private void UpdateDone()
        {
			displayCounter += CustomTime.DeltaTime;

			// Screen Transition
			if (this.displayCounter >= DONE_DISPLAY_DURATION)
			{
				// The fire happens before the dot update, so the dot code still runs on the frame
				// the view hands off.
				this.stateMachine.Fire(Trigger.PROCEED);
			}

	         // update loading bar
	        this.updateLoadingDotsCounter += CustomTime.DeltaTime;
			if (this.updateLoadingDotsCounter > UPDATE_LOADING_DOTS_INTERVAL)
			{
				this.updateLoadingDotsCounter -= UPDATE_LOADING_DOTS_INTERVAL;

				// In the done phase the dots blink between full and empty every 0.33 seconds
				// instead of filling step by step.
				if (this.fillLoadingDots >= 1.0f)
				{
					this.fillLoadingDots = 0.0f;
				}
				else
				{
					this.fillLoadingDots = 1.0f;
				}

				this.imgVerticalLoadingDotsBar.fillAmount   = fillLoadingDots;
			}
        }

        private void OnEnterLoading()
        {
			displayCounter = 0.0f;
			this.pnlTitle.gameObject.SetActive(false);
			this.pnlLoading.gameObject.SetActive(true);
            // The console animator receives the loading text here and advances it each frame from
            // UpdateView.
            txtConsoleAnimator.SetText(LocalizationKey.TXT_LOADING_CONSOLE, true);
        }

		private void OnEnterDone()
        {
            this.displayCounter = 0.0f;
			// The done phase starts with a fast sine speed of 10 and empty dots, so the first
			// blink fills them.
			this.iconSinSpeed = 10.0f;
			this.fillLoadingDots = 0.0f;
		}

        private void OnEnterNextView()
        {
            this.uiController.FireUITrigger(DPUIController.OnEntryAnimationComplete);
        }
    }
}
