/*
 * Builds a three-state test UI on the view system. MockController creates a TestUIController in
 * Start, and the base constructor then finds the four panels, makes the triggers and states, wires
 * the transitions and fires LaunchGame to enter StateA. Each state shows one of panels A, B or C
 * together with the global panel, so state changes swap only the numbered panel. Panel buttons
 * fire the static triggers through the controller, and the global panel shows the current state
 * name and the history stack as they change.
 */
using Braravex;
using Braravex.Extensions;
using Braravex.Unity.Engine.UI.ViewSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex
{
    public class MockController : MonoBehaviour
    {
        
        private UIController uiController;
        /// <summary>
        /// The controller's constructor looks for a GameObject named UIRoot, so that object has to
        /// be in the scene when Start runs.
        /// </summary>
        void Start()
        {
            uiController = new TestUIController();
        }
        
    }

    public class TestUIController : UIController
    {

        /// <summary>
        /// These are static so that panels can reach the states and triggers through the type
        /// without holding a controller, and each new TestUIController overwrites them.
        /// </summary>
        private static UIState stateA;
        private static UIState stateB;
        private static UIState stateC;

        private static UITrigger launchGame;
        private static UITrigger gotoA;
        private static UITrigger gotoB;
        private static UITrigger gotoC;

        private TestUIPanelA panelA;
        private TestUIPanelB panelB;
        private TestUIPanelC panelC;
        private TestUIPanelGlobal panelGlobal;

        public static UIState StateA
        {
            get { return stateA; }
        }

        public static UIState StateB
        {
            get { return stateB; }
        }

        public static UIState StateC
        {
            get { return stateC; }
        }

        public static UITrigger LaunchGame
        {
            get { return launchGame; }
        }

        public static UITrigger GotoA
        {
            get { return gotoA; }
        }

        public static UITrigger GotoB
        {
            get { return gotoB; }
        }

        public static UITrigger GotoC
        {
            get { return gotoC; }
        }

        protected override void InitializePrimaryPanels()
        {
            base.InitializePrimaryPanels();
            // Panels are fetched first because the base constructor calls this before
            // InitializeStates, which puts them into states.
            panelA = this.GetPanel<TestUIPanelA>();
            panelB = this.GetPanel<TestUIPanelB>();
            panelC = this.GetPanel<TestUIPanelC>();
            panelGlobal = this.GetPanel<TestUIPanelGlobal>();
        }

        protected override void InitializeStates()
        {
            base.InitializeStates();
            stateA = new UIState("StateA", panelA, panelGlobal);
            stateB = new UIState("StateB", panelB, panelGlobal);
            stateC = new UIState("StateC", panelC, panelGlobal);
        }

        protected override void InitializeTriggers()
        {
            base.InitializeTriggers();
            launchGame = new UITrigger("LaunchGame");
            gotoA = new UITrigger("GotoA");
            gotoB = new UITrigger("GotoB");
            gotoC = new UITrigger("GotoC");
        }

        protected override void InitializeStateMachine()
        {
            base.InitializeStateMachine();
            // Traced from launch: INITIALIZING to A pushes nothing, GotoB pushes A, and GotoC
            // pushes B, giving history B over A. GO_BACK from C then pops B and then A, stopping
            // at its destination A with an empty history.
            stateMachine.Configure(INITIALIZING).Permit(launchGame, stateA);
            // A permits no GO_BACK either, so a back press in A is resolved from history or, when
            // history is empty, reaches OnBackFromEmptyStack.
            stateMachine.Configure(stateA).Permit(gotoB, stateB).Permit(gotoC, stateC);
            // B permits no GO_BACK, so it goes through OnUnhandledTrigger and is resolved from
            // history.
            stateMachine.Configure(stateB).Permit(gotoA, stateA).Permit(gotoC, stateC);
            stateMachine.Configure(stateC).Permit(gotoA, stateA).Permit(gotoB, stateB).Permit(GO_BACK, stateA);
        }

        protected override void FireInitialTrigger()
        {
            // This runs after every panel is initialized, so the global panel's handlers already
            // see this first transition.
            base.FireInitialTrigger();
            stateMachine.Fire(launchGame);
        }
    }

    public class TestUIPanelA : UIPanel
    {
        private Button btnToB;
        private Button btnToC;

        public override void Init(UIController uiController, bool alwaysVisible = false)
        {
            base.Init(uiController, alwaysVisible);
            btnToB = this.FindComponent<Button>("BtnToTestB");
            btnToC = this.FindComponent<Button>("BtnToTestC");

            // The delegate reads TestUIController.GotoB at click time, so it fires whichever
            // trigger the latest controller stored.
            btnToB.onClick.AddListener(delegate { this.FireUITrigger(TestUIController.GotoB); });
            btnToC.onClick.AddListener(delegate { this.FireUITrigger(TestUIController.GotoC); });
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

    public class TestUIPanelB : UIPanel
    {
        private Button btnToA;
        private Button btnToC;

        public override void Init(UIController uiController, bool alwaysVisible = false)
        {
            base.Init(uiController, alwaysVisible);
            btnToA = this.FindComponent<Button>("BtnToTestA");
            btnToC = this.FindComponent<Button>("BtnToTestC");

            btnToA.onClick.AddListener(delegate { this.FireUITrigger(TestUIController.GotoA); });
            btnToC.onClick.AddListener(delegate { this.FireUITrigger(TestUIController.GotoC); });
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

    public class TestUIPanelC : UIPanel
    {
        private Button btnToA;
        private Button btnToB;

        public override void Init(UIController uiController, bool alwaysVisible = false)
        {
            base.Init(uiController, alwaysVisible);
            btnToA = this.FindComponent<Button>("BtnToTestA");
            btnToB = this.FindComponent<Button>("BtnToTestB");

            btnToA.onClick.AddListener(delegate { this.FireUITrigger(TestUIController.GotoA); });
            btnToB.onClick.AddListener(delegate { this.FireUITrigger(TestUIController.GotoB); });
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

    /// <summary>
    /// Every state lists this panel, so it stays shown across all their transitions.
    /// </summary>
    public class TestUIPanelGlobal : UIPanel
    {
        private Button btnBack;
        private Text txtUiStack;
        private Text txtCurrentState;

        public override void Init(UIController uiController, bool alwaysVisible = false)
        {
            base.Init(uiController, alwaysVisible);
            btnBack = this.FindComponent<Button>("BtnBack");
            txtUiStack = this.FindComponent<Text>("TxtCallStack");
            txtCurrentState = this.FindComponent<Text>("TxtCurrentState");

            // Cleared here so the texts stay blank until the first stack update and state entry.
            txtUiStack.text = string.Empty;
            txtCurrentState.text = string.Empty;

            btnBack.onClick.AddListener(Back);

            // Subscribed during Init, which the controller runs before its initial trigger, so the
            // launch transition already updates both texts.
            this.uiController.OnUIStackUpdated += OnUIStackUpdated;
            this.uiController.OnEnterUIState += OnEnterUIState;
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

        private void Back()
        {
            // Fires GO_BACK; a state without a GO_BACK route resolves it from history.
            uiController.GoBack();
        }

        private void OnUIStackUpdated(System.Collections.Generic.Stack<UIState> uiStack)
        {
            // Receives the controller's own history stack, with the most recent source state on
            // top.
            var stackString = uiStack.ToFormattedString() ;
            txtUiStack.text = stackString;
        }

        private void OnEnterUIState(UIState state)
        {
            txtCurrentState.text = state.Name;
        }
    }
}
