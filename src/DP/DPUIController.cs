/*
 * Drives the app's screens through a UI state machine. The overrides fetch panels, build UIStates
 * from them, create named UITriggers and wire the transitions between states. Panels must exist
 * before states are built, since each UIState takes panel references, and transitions need both
 * states and triggers. States and triggers are static, so other code can reach them through the
 * public getters once initialization has run. The runtime context decides whether launch goes to
 * the entry animation or straight to the audio quest list, and acceptance of the AGB decides the
 * path out of the personality scan.
 */
using Braravex.Engine;
using Braravex.Engine.Map;
using Braravex.Engine.RuntimeContext;
using Braravex.Unity.Engine.UI.ViewSystem;
using UnityEngine;

namespace Braravex.DP
{
    public class DPUIController : UIController
    {
		public DPUIController() {
			// for some reason, we can't use the GameController.Self here
			var cam = Camera.main;
			
			// JNI exists on Android only. The using block releases the JNI reference to
			// Build.VERSION once SDK_INT has been read.
			if (Application.platform == RuntimePlatform.Android)
			using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
			{
				// SDK_INT is the device's API level; for example, an API 16 device is below 17 and
				// gets the digital noise effect disabled.
				int sdkVersion = version.GetStatic<int>("SDK_INT");
				
				Debug.Log("SdkVersion: " + sdkVersion);
				
				if (sdkVersion < 17) {
					// < JellyBeans Android 4.2
					// BlitDigitalNoiseGS not working
					
					var video = cam.GetComponent<VideoGlitches.VideoGlitchNoiseDigital>();
					// The main camera must carry a VideoGlitchNoiseDigital component here, because
					// the result is used without a null check.
					video.enabled = false;
				}
			}
			
			
		}
		
		/// <summary>
		/// Target of onGameLaunched when the context sets DoStartAtSpecialEntryPoint; it returns
		/// the audio quest list state.
		/// </summary>
		static private UIState SpecialEntryPoint { get { return audioQuestList; } }
		
		// states
		static private UIState entryAnimation, personalityScan, audioPlayback, endGameDialogue, compass, audioQuestList, audioQuestEnding, audioQuestChoice, agb, imprint;
		/// <summary>
		/// Only these four states are public; the others are reached only through the transitions
		/// configured in InitializeStateMachine.
		/// </summary>
		static public UIState EntryAnimation { get { return entryAnimation; } }
		static public UIState PersonalityScan { get { return personalityScan; } }
		static public UIState AudioPlayback { get { return audioPlayback; } }
		static public UIState EndGameDialogue { get { return endGameDialogue; } }
		
		// triggers
		static private UITrigger onGameLaunched, onEntryAnimationComplete, onEventStarted, onEventEnded, onPasscodeConfirmed, onPersonalityScanComplete, onTutorialComplete, onPlaybackComplete, onGenericBack, onTargetLocationReached, onAudioQuestSelected, onGlobalAudioQuestSelected, onAudioQuestPlaybackStarted, onAudioQuestCompleted, onAudioNodeCompleted, onAudioChoiceSelected, onProceed, onShowImprint;
		/// <summary>
		/// Each getter returns null until InitializeTriggers has run.
		/// </summary>
		static public UITrigger OnGameLaunched { get { return onGameLaunched; } }
		static public UITrigger OnEntryAnimationComplete { get { return onEntryAnimationComplete; } }
		static public UITrigger OnEventStarted { get { return onEventStarted; } }
		static public UITrigger OnEventEnded { get { return onEventEnded; } }
		static public UITrigger OnPasscodeConfirmed { get { return onPasscodeConfirmed; } }
		static public UITrigger OnPersonalityScanComplete { get { return onPersonalityScanComplete; } }
		static public UITrigger OnTutorialComplete { get { return onTutorialComplete; } }
		static public UITrigger OnPlaybackComplete { get { return onPlaybackComplete; } }
		static public UITrigger OnGenericBack { get { return onGenericBack; } }
		static public UITrigger OnAudioQuestSelected { get { return onAudioQuestSelected; } }
		static public UITrigger OnGlobalAudioQuestSelected { get { return onGlobalAudioQuestSelected; } }
		static public UITrigger OnAudioQuestPlaybackStarted { get { return onAudioQuestPlaybackStarted; } }
		static public UITrigger OnAudioQuestCompleted { get { return onAudioQuestCompleted; } }
		static public UITrigger OnAudioNodeCompleted { get { return onAudioNodeCompleted; } }
		static public UITrigger OnAudioChoiceSelected { get { return onAudioChoiceSelected; } }
		static public UITrigger OnProceed { get { return onProceed; } }
		static public UITrigger OnShowImprint { get { return onShowImprint; } }
		
		public enum UIColorState {
			DEFAULT,
			POSITIVE,
			NEGATIVE,
		}
		
		/// <summary>
		/// Points the UI_DYNAMIC palette alias at WHITE, GREEN or RED for DEFAULT, POSITIVE or
		/// NEGATIVE; any other value leaves the alias unchanged.
		/// </summary>
		static public void SetUIColorState(UIColorState state) {
			switch(state) {
				case UIColorState.DEFAULT: {
					GameController.Self.Palette.SwapAlias ( "UI_DYNAMIC", "WHITE" );
					break;
				}
				
				case UIColorState.NEGATIVE: {
					GameController.Self.Palette.SwapAlias ( "UI_DYNAMIC", "RED" );
					break;
				}
				
				case UIColorState.POSITIVE: {
					GameController.Self.Palette.SwapAlias ( "UI_DYNAMIC", "GREEN" );
					break;
				}
				
				default: {
					break;
				}
			}
		}
		
		// panels ---------------
		
		private UIPanel 
		pnlBackground,
				pnlEntryAnimation,
				pnlPersonalityScan,
				pnlAudioPlayback,
				pnlEndGameDialogue,
				pnlGlyphs, pnlTitleGlitch,
				pnlVersionNumber, pnlCompass, pnlAudioQuestList, pnlAudioQuestChoice, pnlAudioQuestEnding, pnlAGB, pnlImprint, pnlMockup;
		
		/// <summary>
		/// Looks up each screen panel by its type; this must run before InitializeStates, which
		/// builds states from these references.
		/// </summary>
		protected override void InitializePrimaryPanels() {
			Debug.Log ( "InitializePrimaryPanels" );
			
			base.InitializePrimaryPanels();
			
			pnlEntryAnimation = GetPanel<PnlEntryAnimation>();
			pnlPersonalityScan = GetPanel<PnlPersonalityScan>();
			pnlAudioPlayback = GetPanel<PnlAudioPlayback>();
			pnlEndGameDialogue = GetPanel<PnlEndGameDialogue>();
			pnlGlyphs = GetPanel<PnlGlyphs>();
			pnlMockup = GetPanel<PnlMockup>();
			pnlVersionNumber = GetPanel<PnlVersionNumber>();
			pnlCompass = GetPanel<PnlCompass>();
			pnlAudioQuestList = GetPanel<PnlAudioQuestList>();
			pnlAudioQuestChoice = GetPanel<PnlAudioQuestChoice>();
			pnlAudioQuestEnding = GetPanel<PnlAudioQuestEnding>();
			pnlAGB = GetPanel<PnlAGB>();
			pnlImprint = GetPanel<PnlImprint>();
			pnlTitleGlitch = GetPanel<PnlTitleGlitch>(true);
			
		}
		
		/// <summary>
		/// Each UIState takes a name and its panels. pnlGlyphs is in every state except the entry
		/// animation, and the compass and the three audio quest states also include the version
		/// number.
		/// </summary>
		protected override void InitializeStates() {
			Debug.Log ( "InitializeStates" );
			
			base.InitializeStates();
			
			entryAnimation = new UIState ( "EntryAnimation", pnlEntryAnimation );
			personalityScan = new UIState ( "personalityScan", pnlPersonalityScan, pnlGlyphs );
			audioPlayback = new UIState ( "audioPlayback", pnlAudioPlayback, pnlGlyphs );
			endGameDialogue = new UIState ( "endGameDialogue", pnlEndGameDialogue, pnlGlyphs );
			compass = new UIState ( "compass", pnlCompass, pnlGlyphs, pnlVersionNumber );
			
			audioQuestList = new UIState ( "audioQuestList", pnlAudioQuestList, pnlGlyphs , pnlVersionNumber );
			audioQuestChoice = new UIState ( "audioQuestChoice", pnlAudioQuestChoice, pnlGlyphs , pnlVersionNumber );
			audioQuestEnding = new UIState ( "audioQuestEnding", pnlAudioQuestEnding, pnlGlyphs , pnlVersionNumber );
			agb = new UIState ( "agb", pnlAGB, pnlGlyphs );
			imprint = new UIState ( "imprint", pnlImprint, pnlGlyphs );
		}
		
		protected override void InitializeTriggers() {
			base.InitializeTriggers();
			
			onGameLaunched = new UITrigger ( "onGameLaunched" );
			onEntryAnimationComplete = new UITrigger ( "onEntryAnimationComplete" );
			onEventStarted = new UITrigger ( "onEventStarted" );
			onEventEnded = new UITrigger ( "onEventEnded" );
			onPasscodeConfirmed = new UITrigger ( "onPasscodeConfirmed" );
			onPersonalityScanComplete = new UITrigger ( "onPersonalityScanComplete" );
			onTutorialComplete = new UITrigger ( "onTutorialComplete" );
			onPlaybackComplete = new UITrigger ( "onPlaybackComplete" );
			// The trigger's name string is onBack, which differs from its field name.
			onGenericBack = new UITrigger ( "onBack" );
			onTargetLocationReached = new UITrigger ( "onTargetLocationReached" );
			onAudioQuestSelected = new UITrigger ( "onAudioQuestSelected" );
			onGlobalAudioQuestSelected = new UITrigger ( "onGlobalAudioQuestSelected" );
			onAudioQuestPlaybackStarted = new UITrigger ( "onAudioQuestPlaybackStarted" );
			onAudioQuestCompleted = new UITrigger ( "onAudioQuestCompleted" );
			onAudioNodeCompleted = new UITrigger ( "onAudioNodeCompleted" );
			onAudioChoiceSelected = new UITrigger ( "onAudioChoiceSelected" );
			onProceed = new UITrigger ( "onProceed" );
			onShowImprint = new UITrigger ( "onShowImprint" );
		}
		
		protected override void InitializeStateMachine() {
			
			base.InitializeStateMachine();
			
			// DPRuntimeContextSystem must be registered and hold a context by now, since the
			// context picks the launch target.
			var context = Main.GetSystem<DPRuntimeContextSystem>().Context;
			
			if ( context.DoStartAtSpecialEntryPoint) {
				stateMachine.Configure ( INITIALIZING ).Permit ( onGameLaunched, SpecialEntryPoint );
			}else {
				stateMachine.Configure ( INITIALIZING ).Permit ( onGameLaunched, entryAnimation );
			}
			
			stateMachine.Configure ( entryAnimation ).Permit ( onEntryAnimationComplete, personalityScan );
			
			// The target is decided when the trigger fires, not at setup. A player who has
			// accepted the AGB goes straight to the audio quest list; otherwise the agb screen
			// comes first, and its onProceed leads on to the list.
			stateMachine.Configure ( personalityScan ).PermitDynamic ( onPersonalityScanComplete, () => {
				return Main.GetSystem<AGBScreenControlSystem>().HasAcceptedAGB ? audioQuestList : agb;
			});
			stateMachine.Configure ( agb ).Permit ( onProceed, audioQuestList );
			// From the quest list, a location quest leads to the compass and a global quest goes
			// straight to playback. This is the only state that permits onGenericBack, which leads
			// to the end game dialogue.
			stateMachine.Configure ( audioQuestList ).Permit ( onAudioQuestSelected, compass ).Permit ( onGlobalAudioQuestSelected, audioPlayback ).Permit ( onShowImprint, imprint ).Permit ( onGenericBack, endGameDialogue );
			stateMachine.Configure ( compass ).Permit ( onAudioQuestPlaybackStarted, audioPlayback ).Permit ( onShowImprint, imprint );
			// Playback loops with the choice screen: a finished node opens the choice, and a
			// selected choice returns to playback. A finished quest goes to the ending, whose
			// onProceed returns to the list.
			stateMachine.Configure ( audioPlayback ).Permit ( onAudioNodeCompleted, audioQuestChoice ).Permit ( onAudioQuestCompleted, audioQuestEnding ).Permit ( onShowImprint, imprint );
			stateMachine.Configure ( audioQuestChoice ).Permit ( onAudioChoiceSelected, audioPlayback ).Permit ( onShowImprint, imprint );
			stateMachine.Configure ( audioQuestEnding ).Permit ( onProceed, audioQuestList ).Permit ( onShowImprint, imprint );
		}

		/// <summary>
		/// Resets the palette to white before the first screen appears; onGameLaunched then moves
		/// out of INITIALIZING to the target chosen in InitializeStateMachine.
		/// </summary>
		protected override void FireInitialTrigger() {
			
			base.FireInitialTrigger();
			
			SetUIColorState ( UIColorState.DEFAULT );
			
			stateMachine.Fire ( onGameLaunched );
		}
		
		public override void Update() {
			
			
			base.Update();
			
			// when back is pressed:
			if (Input.GetKeyDown(KeyCode.Escape)) {
				FireUITrigger ( onGenericBack );
			}
		}
    }
}
