/*
 * Sets up a two-state controller. State A shows no panel, and state B shows ExamplePanel. Trigger
 * AB moves from A to B, and BA moves from B to A. The initial trigger reuses BA, which
 * INITIALIZING also permits, to enter A.
 */
using Braravex.Unity.Engine.UI.ViewSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.Unity.Engine.UI.ViewSystem.Examples
{
    public class ExampleUIController : UIController
    {
        private UIState exampleStateA;
        private UIState exampleStateB;

        private UITrigger exampleTriggerAB;
        private UITrigger exampleTriggerBA;

        private UIPanel examplePanel;

        public UIState ExampleStateA
        {
            get { return exampleStateA; }
        }

        public UIState ExampleStateB
        {
            get { return exampleStateB; }
        }

        public UITrigger ExampleTriggerAB
        {
            get { return exampleTriggerAB; }
        }

        public UITrigger ExampleTriggerBA
        {
            get { return exampleTriggerBA; }
        }

        protected override void InitializePrimaryPanels()
        {
            base.InitializePrimaryPanels();
            // The panel is not marked always visible, so InitPanel hides it until a state shows
            // it.
            examplePanel = this.GetPanel<ExamplePanel>();
        }

        protected override void InitializeStates()
        {
            base.InitializeStates();
            exampleStateA = new UIState("ExampleStateA");
            // A has no panels, so entering A from B hides ExamplePanel, and entering B shows it.
            exampleStateB = new UIState("ExampleStateB",examplePanel);
        }

        protected override void InitializeTriggers()
        {
            base.InitializeTriggers();
            exampleTriggerAB = new UITrigger("ExampleTriggerAB");
            exampleTriggerBA= new UITrigger("ExampleTriggerBA");


        }

        protected override void InitializeStateMachine()
        {
            base.InitializeStateMachine();
            stateMachine.Configure(INITIALIZING).Permit(exampleTriggerBA, exampleStateA);
            stateMachine.Configure(exampleStateA).Permit(exampleTriggerAB, exampleStateB);
            // Trace: starting in A, AB pushes A, and GO_BACK then returns to A and pops it,
            // leaving the history empty. BA instead pushes B.
            stateMachine.Configure(exampleStateB).Permit(exampleTriggerBA, exampleStateA).Permit(UIController.GO_BACK, exampleStateA);

        }

        protected override void FireInitialTrigger()
        {
            base.FireInitialTrigger();
            stateMachine.Fire(exampleTriggerBA);
        }
    }
}
