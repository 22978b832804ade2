/*
 * Runs a hold-to-scan screen: the player holds the scan button for five seconds, then a timed
 * loading display plays before the panel reports completion to its UI controller. Two state
 * machines drive it. uiSM walks the input, loading, done and proceed phases in that order, and
 * UpdateView forwards each frame to the current phase's update callback. consoleSM only chooses
 * which message the input-phase console prints, and each print advances it. Pointer down and up on
 * the scan button feed both machines, and several counters are shared across phases.
 */
namespace Braravex.DP {
  using System;
  using Braravex;
  using Braravex.DP.AudioQuestSystem;
  using Braravex.Engine.StateMachine;
  using Braravex.Extensions;
  using Braravex.Unity.Engine.Animation;
  using Braravex.Unity.Engine.Audio;
  using Braravex.Unity.Engine.Localization;
  using Braravex.Unity.Engine.UI.ViewSystem;
  using Stateless;
  using UnityEngine;
  using UnityEngine.Events;
  using UnityEngine.EventSystems;
  using UnityEngine.UI;

  public class PnlPersonalityScan : UIPanel {

    /// <summary>
    /// Seconds the button must be held without release; an earlier release sends the hold counter
    /// back to zero in OnEndScan.
    /// </summary>
    private const float SCAN_HOLD_DURATION = 5f;

    /// <summary>
    /// The dot step interval shrinks from MAX to MIN as the hold progresses, so the dots speed up
    /// toward the end of the scan.
    /// </summary>
    private const float LOADING_DOTS_UPDATE_INTERVAL_MAX = 0.5f;
    private const float LOADING_DOTS_UPDATE_INTERVAL_MIN = 0.05f;

    private const float LOADING_DISPLAY_DURATION = 10;
    private const float LOADING_DISPLAY_SETBACK_VALUE_MIN = 1f; // In sec
    private const float LOADING_DISPLAY_SETBACK_VALUE_MAX = 3f; // In sec (random max for one timing sequence)
    private const float LOADING_DISPLAY_DONE_DURATION = 2f;

    private const float UPDATE_PROGRESS_BAR_INTERVAL = 0.05f; // In sec
    /// <summary>
    /// Compared against NextDouble, so 0.1 is a 10% chance per check; with a check every 0.05 s the
    /// bar jumps about twice per second on average.
    /// </summary>
    private const float CHANCE_UPDATE_PROGRESS_BAR = 0.1f; // In percent

    /// <summary>
    /// The icon's horizontal scale follows a sine whose phase speed rises from BASE to BASE plus
    /// EXTRA over the loading phase.
    /// </summary>
    private const float ICON_SIN_SPEED_BASE = 0;
    private const float ICON_SIN_SPEED_EXTRA = 10;

    /// <summary>
    /// Paces console rewrites in the input phase and message swaps in the loading phase;
    /// consoleUpdateCounter serves both and is zeroed at the handover.
    /// </summary>
    private const float CONSOLE_AUTO_UPDATE_INTERVAL = 2f; // In sec

    private float scanHoldCounter;
    private float loadingDotsAnimationCounter;
    private float consoleUpdateCounter;

    private float iconSinValue;
    private float iconSinSpeed;

    /// <summary>
    /// Counts up to the ten-second loading display, then OnEnterDone resets it and it times the
    /// two-second done display.
    /// </summary>
    private float timingCounter;

    private float loadingBarUpdateCounter;

    private bool isScanDown;

    private Text txtScanConsole;
    private Text txtLoadingConsole;
    private Text txtButtonContext;

    private Image imgButtonIcon;
    private Image imgLoadingBar;
    private Image imgLoadingDotsLeft;
    private Image imgLoadingDotsRight;

    private Button btnOpenLink;

    private Transform pnlInputPhase;
    private Transform pnlLoadingPhase;

    private UIEventListener btnScan;

    private UITextAnimator txtLoadingConsoleAnimator;

    /// <summary>
    /// Fill amounts the two dot bars step through while the scan is held; each pointer down
    /// restarts the sequence with SetIndex(0).
    /// </summary>
    private IndexedList<float> dotAnimationStates;

    private SoundClip loadingBeep;

    // Logic phases
    private StateMachine<MessageState, ConsoleTrigger> consoleSM;
    private StateMachine<UpdateableState, Trigger> uiSM;

    private enum ConsoleTrigger {
      ON_PROCEED,
      ON_START_SCAN,
      ON_END_SCAN,
    };
    private enum Trigger {
      ON_PROCEED,
    }

    // Randomness
    private System.Random rnd;

    private SoundClip shortTick;

    /// <summary>
    /// One key is picked at random when the loading phase starts and again every two seconds while
    /// it runs.
    /// </summary>
    private LocalizationKey[] loadingConsoleMessages;

    // Animators
    private PolderUITextConsoleAnimator scanConsoleAnimator;

    // States
    private UpdateableState inputPhase;

    public override void Init(UIController uiController, bool alwaysVisible) {

      base.Init(uiController, alwaysVisible);

      this.rnd = new System.Random();

      this.shortTick = new SoundClip(SoundResourceLibrary.SHORT_TICK);

      this.loadingConsoleMessages = new LocalizationKey[] {
        LocalizationKey.TXT_CONSOLE_SCAN_LOADING_1,
        LocalizationKey.TXT_CONSOLE_SCAN_LOADING_2,
        LocalizationKey.TXT_CONSOLE_SCAN_LOADING_3,
        LocalizationKey.TXT_CONSOLE_SCAN_LOADING_4,
        LocalizationKey.TXT_CONSOLE_SCAN_LOADING_5,
        LocalizationKey.TXT_CONSOLE_SCAN_LOADING_6,
        LocalizationKey.TXT_CONSOLE_SCAN_LOADING_7,
        LocalizationKey.TXT_CONSOLE_SCAN_LOADING_8
      };

      // Retrieve prefab components
      // -------------------------

      this.pnlInputPhase = this.FindComponent<Transform>("PnlInputPhase");
      this.pnlLoadingPhase = this.FindComponent<Transform>("PnlLoadingPhase");
      // BtnScan is looked up on the panel itself rather than inside either phase panel, so it
      // stays visible after the input panel is hidden; the loading phase reuses its icon and
      // context text.
      this.btnScan = this.FindComponent<UIEventListener>("BtnScan");

      this.txtScanConsole = this.pnlInputPhase.FindComponent<Text>("TxtConsole");
      this.txtLoadingConsole = this.pnlLoadingPhase.FindComponent<Text>("TxtConsole");
      this.imgLoadingDotsLeft = this.pnlInputPhase.FindComponent<Image>("ImgVerticalLoadingDotsBarLeft");
      this.imgLoadingDotsRight = this.pnlInputPhase.FindComponent<Image>("ImgVerticalLoadingDotsBarRight");
      this.txtButtonContext = this.btnScan.transform.FindComponent<Text>("TxtContext");
      this.imgButtonIcon = this.btnScan.transform.FindComponent<Image>("ImgIcon");
      this.imgLoadingBar = this.pnlLoadingPhase.FindComponent<Image>("ImgLoadingBar");

      this.btnOpenLink = this.pnlLoadingPhase.FindComponent<Button>("BtnOpenLink");

      // -------------------------

      // Init components
      // -------------------------

      this.btnScan.SetOnPointerDown(this.OnStartScan);
      this.btnScan.SetOnPointerUp(this.OnEndScan);

      // The context label stays hidden until OnEnterLoadingPhase turns it on.
      this.txtButtonContext.gameObject.SetActive(false);
      this.txtLoadingConsole.text = string.Empty;

      this.btnOpenLink.onClick.AddListener(this.OpenLink);
      // -------------------------

      // Animators
      // -------------------------
      this.txtLoadingConsoleAnimator = new PolderUITextAnimator(this.txtLoadingConsole);
      this.scanConsoleAnimator = new PolderUITextConsoleAnimator(this.txtScanConsole, 3);
      // -------------
      this.dotAnimationStates = new IndexedList<float>(new float[] { 0.33f, 0.66f, 1f }, 0);
      this.loadingBeep = new SoundClip(SoundResourceLibrary.LOADING_BEEP);
      // -------------------------

      // Logic
      // -------------------------

      // States
      // -------------
      MessageState stateInit = new MessageState(LocalizationKey.TXT_CONSOLE_SCAN_INITIALIZING);
      MessageState stateWaiting = new MessageState(LocalizationKey.TXT_CONSOLE_WAITING_FOR_INPUT);
      MessageState stateScanning = new MessageState(LocalizationKey.TXT_CONSOLE_SCANNING);
      MessageState stateInterrupted = new MessageState(LocalizationKey.TXT_CONSOLE_SCAN_INTERRUPTED);
      MessageState stateReset = new MessageState(LocalizationKey.TXT_CONSOLE_SCAN_REINITIALIZING);
      // -------------

      // Console states
      // -------------
      this.consoleSM = new StateMachine<MessageState, ConsoleTrigger>(stateInit);

      // Trace of a released hold: ON_END_SCAN moves Scanning to Interrupted, the refresh prints
      // that message and fires ON_PROCEED into Reset, and two seconds later the reinitializing
      // message prints and the machine proceeds to Waiting. Waiting then reprints through reentry
      // every two seconds. ON_START_SCAN from any state but Scanning jumps straight to Scanning.
      this.consoleSM.Configure(stateInit)
        .Permit(ConsoleTrigger.ON_PROCEED, stateWaiting)
        .Permit(ConsoleTrigger.ON_START_SCAN, stateScanning);

      this.consoleSM.Configure(stateWaiting)
        .Permit(ConsoleTrigger.ON_START_SCAN, stateScanning)
        .PermitReentry(ConsoleTrigger.ON_PROCEED);

      this.consoleSM.Configure(stateScanning)
        .Permit(ConsoleTrigger.ON_END_SCAN, stateInterrupted)
        .PermitReentry(ConsoleTrigger.ON_PROCEED);

      this.consoleSM.Configure(stateInterrupted)
        .Permit(ConsoleTrigger.ON_PROCEED, stateReset)
        .Permit(ConsoleTrigger.ON_START_SCAN, stateScanning);

      this.consoleSM.Configure(stateReset)
        .Permit(ConsoleTrigger.ON_PROCEED, stateWaiting)
        .Permit(ConsoleTrigger.ON_START_SCAN, stateScanning);
      // -------------

      // UI states
      // -------------
      this.inputPhase = new UpdateableState(this.OnUpdateInputPhase);
      UpdateableState loadingPhase = new UpdateableState(this.OnUpdateLoadingPhase);
      UpdateableState donePhase = new UpdateableState(this.OnUpdateDone);
      UpdateableState proceedPhase = new UpdateableState();

      // inputPhase is kept as a field because the pointer handlers test against it; proceedPhase
      // permits no trigger, so the flow ends there.
      this.uiSM = new StateMachine<UpdateableState, Trigger>(this.inputPhase);

      this.uiSM.Configure(this.inputPhase)
        .Permit(Trigger.ON_PROCEED, loadingPhase);

      this.uiSM.Configure(loadingPhase)
        .Permit(Trigger.ON_PROCEED, donePhase)
        .OnEntry(this.OnEnterLoadingPhase);

      this.uiSM.Configure(donePhase)
        .Permit(Trigger.ON_PROCEED, proceedPhase)
        .OnEntry(this.OnEnterDone);

      this.uiSM.Configure(proceedPhase)
        .OnEntry(this.OnEnterProceed);
      // -------------

      this.pnlInputPhase.gameObject.SetActive(true);
      this.pnlLoadingPhase.gameObject.SetActive(false);
      // -------------------------
    }

    /// <summary>
    /// The first show prints the initializing message and moves consoleSM on to Waiting.
    /// </summary>
    public override void Show() {

      base.Show();

      this.ClearDotAnimation();
      this.RefreshScanConsole();

      DPUIController.SetUIColorState(DPUIController.UIColorState.DEFAULT);
    }
    /// <summary>
    /// Only the text animators are stopped; the state machines and counters keep their values.
    /// </summary>
    public override void Hide() {

      base.Hide();
      this.scanConsoleAnimator.Stop();
      this.txtLoadingConsoleAnimator.Stop();
    }

    public override void UpdateView() {
      base.UpdateView();

      this.uiSM.State.Update();
    }

    #region Update
    private void OnUpdateInputPhase() {
      this.scanConsoleAnimator.Update();
      this.consoleUpdateCounter += LorriDex.Engine.CustomTime.DeltaTime;

      if (this.consoleUpdateCounter > CONSOLE_AUTO_UPDATE_INTERVAL) {
        this.RefreshScanConsole();
      }

      // Scan process
      if (this.isScanDown && this.scanHoldCounter < SCAN_HOLD_DURATION) {

        // The block only runs while the counter is below the full duration, so once it is clamped
        // at SCAN_HOLD_DURATION this block stops running.
        this.scanHoldCounter += LorriDex.Engine.CustomTime.DeltaTime;

        float ratioHoldDown = this.scanHoldCounter / SCAN_HOLD_DURATION;


        // Dots loading animation
        float interval = Mathf.Lerp(LOADING_DOTS_UPDATE_INTERVAL_MAX, LOADING_DOTS_UPDATE_INTERVAL_MIN, ratioHoldDown);
        // Example: halfway through the hold the interval is Lerp(0.5, 0.05, 0.5) = 0.275 s;
        // subtracting the interval rather than zeroing carries any overshoot into the next step.
        this.loadingDotsAnimationCounter += LorriDex.Engine.CustomTime.DeltaTime;

        if (this.loadingDotsAnimationCounter > interval) {
          this.loadingDotsAnimationCounter -= interval;
          this.StepDotAnimation();
        }

        // Check if done
        if (this.scanHoldCounter > SCAN_HOLD_DURATION) {
          // OnScanComplete moves uiSM to the loading phase, after which the pointer handlers
          // ignore the release.
          this.scanHoldCounter = SCAN_HOLD_DURATION;
          this.OnScanComplete();
        }
      }

    }
    private void OnUpdateLoadingPhase() {
      this.timingCounter += LorriDex.Engine.CustomTime.DeltaTime;
      this.loadingBarUpdateCounter += LorriDex.Engine.CustomTime.DeltaTime;

      this.txtLoadingConsoleAnimator.Update();

      this.UpdateLoadingConsole();

      // Example: after 5 s the ratio is 0.5, so the icon's phase speed is 0 + 10 * 0.5 = 5 radians
      // per second.
      float ratioComplete = this.timingCounter / LOADING_DISPLAY_DURATION;

      this.iconSinSpeed = ICON_SIN_SPEED_BASE + (ICON_SIN_SPEED_EXTRA * ratioComplete);
      this.UpdateIconRotation();

      if (this.loadingBarUpdateCounter > UPDATE_PROGRESS_BAR_INTERVAL) {
        this.loadingBarUpdateCounter -= UPDATE_PROGRESS_BAR_INTERVAL;

        // A failed roll leaves the bar where it was, so it lags the real ratio between jumps; each
        // jump plays the tick at a pitch of 1 plus half a NextFloat draw.
        if (this.rnd.NextDouble() < CHANCE_UPDATE_PROGRESS_BAR) {
          this.imgLoadingBar.fillAmount = ratioComplete;

          this.shortTick.SetPitch(1f + this.rnd.NextFloat() * 0.5f);
          GameController.Self.SoundSystem.Play(this.shortTick);
        }
      }

      // Check if animation is complete
      if (this.timingCounter >= LOADING_DISPLAY_DURATION) {
        // Entering donePhase resets timingCounter, so the done display starts from zero on the
        // next frame.
        this.uiSM.Fire(Trigger.ON_PROCEED);
      }
    }
    /// <summary>
    /// Keeps the icon flipping at full speed and, after two seconds, fires ON_PROCEED so
    /// proceedPhase reports completion.
    /// </summary>
    private void OnUpdateDone() {

      this.UpdateIconRotation();
      this.txtLoadingConsoleAnimator.Update();

      this.timingCounter += LorriDex.Engine.CustomTime.DeltaTime;

      if (this.timingCounter >= LOADING_DISPLAY_DONE_DURATION) {
        this.uiSM.Fire(Trigger.ON_PROCEED);
      }
    }
    #endregion

    #region EnterState
    /// <summary>
    /// iconSinValue starts at 0.5 rad, so with speed 0 the icon's x scale first holds at sin(0.5) ≈
    /// 0.48.
    /// </summary>
    private void OnEnterLoadingPhase() {
      this.pnlInputPhase.gameObject.SetActive(false);
      this.pnlLoadingPhase.gameObject.SetActive(true);

      this.scanConsoleAnimator.Stop();

      this.txtButtonContext.gameObject.SetActive(true);
      this.iconSinSpeed = ICON_SIN_SPEED_BASE;
      this.imgLoadingBar.fillAmount = 0f;
      this.iconSinValue = 0.5f;

      // Zeroed so the first loading message lasts the full two seconds before UpdateLoadingConsole
      // swaps it.
      this.consoleUpdateCounter = 0;

      string loadingMessage = this.loadingConsoleMessages.Random().GetTranslation();

      this.RefreshLoadingConsole(loadingMessage);
    }
    /// <summary>
    /// Pins the bar full and the icon at top speed for the done display.
    /// </summary>
    private void OnEnterDone() {
      this.timingCounter = 0;
      this.imgLoadingBar.fillAmount = 1f;
      this.iconSinSpeed = ICON_SIN_SPEED_EXTRA;

      this.txtLoadingConsoleAnimator.SetText(LocalizationKey.TXT_CONSOLE_SCAN_LOADING_DONE.GetTranslation());
    }
    private void OnEnterProceed() {

      this.uiController.FireUITrigger(DPUIController.OnPersonalityScanComplete);
    }
    #endregion

    #region Refresh
    private void UpdateLoadingConsole() {

      this.consoleUpdateCounter += LorriDex.Engine.CustomTime.DeltaTime;

      if (this.consoleUpdateCounter > CONSOLE_AUTO_UPDATE_INTERVAL) {
        string loadingMessage = this.loadingConsoleMessages.Random().GetTranslation();
        this.RefreshLoadingConsole(loadingMessage);
      }
    }
    /// <summary>
    /// Only the x axis follows the sine, so the icon narrows and mirrors while the sine is
    /// negative; y and z keep their current values.
    /// </summary>
    private void UpdateIconRotation() {
      this.iconSinValue += LorriDex.Engine.CustomTime.DeltaTime * this.iconSinSpeed;

      float sinScale = Mathf.Sin(this.iconSinValue);

      Vector3 size = this.imgButtonIcon.transform.localScale;
      this.imgButtonIcon.transform.localScale = new Vector3(sinScale, size.y, size.z);
    }
    /// <summary>
    /// While the console text is inactive this does nothing, leaving the counter and consoleSM as
    /// they are. Otherwise each print fires ON_PROCEED: Init and Reset go to Waiting, Interrupted
    /// goes to Reset, and Waiting and Scanning reenter.
    /// </summary>
    private void RefreshScanConsole() {
      if (!this.txtScanConsole.IsActive()) {
        return;
      }

      this.consoleUpdateCounter = 0;
      string text = this.consoleSM.State.Message;

      this.scanConsoleAnimator.Print(text);

      this.consoleSM.Fire(ConsoleTrigger.ON_PROCEED);
    }
    private void RefreshLoadingConsole(string message) {
      if (!this.txtLoadingConsole.IsActive()) {
        return;
      }

      this.consoleUpdateCounter = 0;
      this.txtLoadingConsoleAnimator.SetText(message);
    }

    /// <summary>
    /// The fill shown is the entry that was current before GetNext advances the list; every step
    /// also plays the loading beep.
    /// </summary>
    private void StepDotAnimation() {
      float dotProgress = this.dotAnimationStates.GetCurrent();
      this.dotAnimationStates.GetNext();

      this.imgLoadingDotsLeft.fillAmount = dotProgress;
      this.imgLoadingDotsRight.fillAmount = dotProgress;

      GameController.Self.SoundSystem.Play(this.loadingBeep);
    }
    private void ClearDotAnimation() {
      this.imgLoadingDotsLeft.fillAmount = 0;
      this.imgLoadingDotsRight.fillAmount = 0;
    }
    #endregion

    /// <summary>
    /// ON_START_SCAN is fired before the refresh so the console prints the scanning message at
    /// once.
    /// </summary>
    private void OnStartScan(PointerEventData eventData) {
      if (!this.uiSM.IsInState(this.inputPhase)) {
        return;
      }
      this.consoleSM.Fire(ConsoleTrigger.ON_START_SCAN);

      this.isScanDown = true;

      this.dotAnimationStates.SetIndex(0);

      this.RefreshScanConsole();
    }
    /// <summary>
    /// Any release during the input phase counts as an interruption: the next hold must last the
    /// full five seconds again.
    /// </summary>
    private void OnEndScan(PointerEventData eventData) {
      if (!this.uiSM.IsInState(this.inputPhase)) {
        return;
      }

      this.consoleSM.Fire(ConsoleTrigger.ON_END_SCAN);

      this.isScanDown = false;
      this.scanHoldCounter = 0;
      this.ClearDotAnimation();
      this.RefreshScanConsole();

      GameController.Self.SoundSystem.Play(new SoundClip(SoundResourceLibrary.ERROR));
    }
    /// <summary>
    /// Firing first runs OnEnterLoadingPhase, so the panels swap before the success sound plays.
    /// </summary>
    private void OnScanComplete() {
      this.uiSM.Fire(Trigger.ON_PROCEED);

      GameController.Self.SoundSystem.Play(new SoundClip(SoundResourceLibrary.SUCCESS));
    }
    private void OnLoadingComplete() {
      this.uiSM.Fire(Trigger.ON_PROCEED);

      GameController.Self.SoundSystem.Play(new SoundClip(SoundResourceLibrary.SUCCESS));
    }

    /// <summary>
    /// The link target is itself a localized string, so each language can point to its own address.
    /// </summary>
    private void OpenLink() {
      string url = LocalizationKey.LNK_PNLPERSONALITYSCAN_ADVERTISEMENT.GetTranslation();

      Application.OpenURL(url);
    }
  }
}
