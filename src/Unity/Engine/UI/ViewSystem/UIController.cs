/*
 * Drives a screen-flow UI from a Stateless state machine whose states name the panels to show. The
 * constructor finds the UIRoot object and calls the subclass hooks in order: panels, triggers,
 * states, transitions. It then initializes every found panel and fires the initial trigger. Each
 * transition pushes or pops a history stack, raises the stack and state events and swaps only the
 * panels that differ. A GO_BACK that a state does not permit is routed to the top of that history.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Braravex.Extensions;
using Stateless;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.Unity.Engine.UI.ViewSystem
{
    public class UIController
    {
        public delegate void UIStackHandler(Stack<UIState> uiStack);

        /// <summary>
        /// Raised on every transition with the controller's own history stack, not a copy.
        /// </summary>
        public event UIStackHandler OnUIStackUpdated;

        public delegate void UIStateChangeHandler(UIState uiState);

        /// <summary>
        /// On each transition, OnEnterUIState is raised for the destination before OnExitUIState is
        /// raised for the source.
        /// </summary>
        public event UIStateChangeHandler OnEnterUIState;

        public event UIStateChangeHandler OnExitUIState;

        public event System.Action<UIController> OnInitialized;

        #region UI Triggers

        /// <summary>
        /// Static, so one instance is shared by every controller. States that do not permit it get
        /// a history-based route in OnUnhandledTrigger.
        /// </summary>
        protected static readonly UITrigger GO_BACK = new UITrigger("GoBack");

        /// <summary>
        /// Start state of the machine; transitions out of it leave the history untouched.
        /// </summary>
        protected static readonly UIState INITIALIZING = new UIState("Initializing");

        #endregion

        protected readonly StateMachine<UIState, UITrigger> stateMachine;




        private const string UI_ROOT_NAME = "UIRoot";

        private readonly Transform uiRoot;

        private readonly List<UIPanel> panels;

        /// <summary>
        /// History of source states, most recent on top. Forward transitions push onto it, and
        /// GO_BACK pops from it.
        /// </summary>
        private readonly Stack<UIState> stateHistory;

        /// <summary>
        /// Filled only by GetPanel with setAlwaysVisible. These panels are also in panels, are left
        /// visible by InitPanel and get UpdateView in every state.
        /// </summary>
        private readonly List<UIPanel> alwaysVisiblePanels;

        public Transform UiRoot
        {
            get { return uiRoot; }
        }

        public UIState CurrentState
        {
            get { return stateMachine.State; }
        }

        public UIController()
        {
            var uiRootGO = GameObject.Find(UI_ROOT_NAME);

            // Without the root, the constructor logs and returns before creating the history,
            // panel lists or state machine.
            if (uiRootGO == null)
            {
                Debug.LogError("No UIRoot found with Name: " + UI_ROOT_NAME + ". Please make sure a GameObject with this name exists.");
                return;
            }

            uiRoot = uiRootGO.transform;
            stateHistory = new Stack<UIState>();
           
            panels = new List<UIPanel>();
            alwaysVisiblePanels = new List<UIPanel>();
            stateMachine = new StateMachine<UIState, UITrigger>(INITIALIZING);

            // Panels come first so that states built in InitializeStates can hold them.
            // Transitions are wired last because they reference both triggers and states.
            InitializePrimaryPanels();
            InitializeTriggers();
            InitializeStates();
            InitializeStateMachine();
            foreach (var panel in panels)
            {
                InitPanel(panel);

                if (panel.AlwaysVisible)
                {
                    panel.Show();
                }
            }

            // Fired only after all panels are initialized, so handlers they subscribe in Init see
            // the first transition.
            FireInitialTrigger();

            if (OnInitialized != null)
            {
                OnInitialized(this);
            }
        }

        protected virtual void InitializePrimaryPanels()
        {
            //do nothing
        }

        protected virtual void InitializeStates()
        {
            //do nothing
        }

        protected virtual void InitializeTriggers()
        {
            //do nothing
        }

        /// <summary>
        /// Overrides need to call this base so that transitions switch panels and history, and so
        /// that unpermitted GO_BACKs are resolved.
        /// </summary>
        protected virtual void InitializeStateMachine()
        {
            stateMachine.OnTransitioned(OnTransition);
            stateMachine.OnUnhandledTrigger(OnUnhandledTrigger);
        }

        protected virtual void FireInitialTrigger()
        {
            //do nothing
        }

        protected virtual void OnBackFromEmptyStack()
        {
            //do nothing
        }


        public virtual void GoBack()
        {
            stateMachine.Fire(GO_BACK);
        }

        public void FireUITrigger(UITrigger uiTrigger)
        {
            stateMachine.Fire(uiTrigger);
        }

        /// <summary>
        /// After clearing, a state without a fixed GO_BACK route sends GO_BACK to
        /// OnBackFromEmptyStack.
        /// </summary>
        public void FlushStack()
        {
            stateHistory.Clear();
        }

        /// <summary>
        /// Adds a state to history without a transition, so a later history-based GO_BACK lands on
        /// it.
        /// </summary>
        public void ForcePushStack(UIState state)
        {
            stateHistory.Push(state);
        }

        public virtual void Update()
        {
            // Only the current state's panels and the always-visible panels get UpdateView on each
            // call.
            foreach (var panel in CurrentState.Panels)
            {
                panel.UpdateView();
            }

            foreach (var panel in alwaysVisiblePanels)
            {
                panel.UpdateView();
            }
        }

        protected T GetPanel<T>() where T : UIPanel
        {
            return GetPanel<T>(null, false);
        }

        protected T GetPanel<T>(string name) where T : UIPanel
        {
            return GetPanel<T>(name, false);
        }

        protected T GetPanel<T>(bool setAlwaysVisible) where T : UIPanel
        {
            return GetPanel<T>(null, setAlwaysVisible);
        }

        /// <summary>
        /// Searches under uiRoot. On a miss it logs and returns null without registering anything.
        /// Each successful call adds the panel to the list, so fetching the same panel twice makes
        /// the constructor initialize it twice.
        /// </summary>
        protected T GetPanel<T>(string name, bool setAlwaysVisible) where T : UIPanel
        {
            var panel = uiRoot.FindComponent<T>(name);

            if (panel == null)
            {
                Debug.LogError("No Panel of Type " + typeof(T) +
                               " found. Please make sure it exists somewhere under the uiRoot!");
                return null;
            }
                
            panels.Add(panel);

            if (setAlwaysVisible)
            {
                alwaysVisiblePanels.Add(panel);
            }
                

            return panel;
        }

        private void InitPanel<T>(T panel) where T : UIPanel
        {
            // Panels not marked always visible start hidden and appear only when a state lists
            // them.
            var alwaysVisible = alwaysVisiblePanels.Contains(panel);
            panel.Init(this, alwaysVisible);

            if (!alwaysVisiblePanels.Contains(panel))
            {
                HidePanel(panel);
            }
        }

        private void ShowPanel(UIPanel panel)
        {
            if (!panel.IsActive)
            {
                panel.Show();
            }
        }

        private void HidePanel(UIPanel panel)
        {
            if (panel.IsActive)
            {
                panel.Hide();
            }
        }

        private void OnTransition(StateMachine<UIState, UITrigger>.Transition transition)
        {
            SwitchState(transition.Source, transition.Destination, transition.Trigger);
        }

        private void OnUnhandledTrigger(UIState state, UITrigger trigger)
        {
            // Only GO_BACK is resolved here; any other unpermitted trigger is just logged.
            if (trigger == GO_BACK)
            {
                Debug.Log("OnGoBack. StackCount: " + stateHistory.Count);
                UIState backState = null;
                if (stateHistory.Count > 0)
                {
                    backState = stateHistory.Peek();
                }

                if (backState != null)
                {
                    Debug.Log("On unhandled GoBack: CurrentState:" + state.Name + ", PreviousState from History:" + backState.Name);
                    // Configuring once per state is enough: later GO_BACKs from that state are
                    // handled by the dynamic route and arrive here again only with an empty history.
                    stateMachine.Configure(state).PermitDynamicIf(trigger, GetBackDestinationState, () => stateHistory.Count > 0);
                    // Refiring now follows the dynamic route to the top of the history, and the
                    // resulting transition pops it.
                    FireUITrigger(trigger);
                }
                else
                {
                    OnBackFromEmptyStack();
                }
            }
            else
            {
                Debug.LogWarning("OnUnhandledTrigger: State = " + state.Name + ", Trigger = " + trigger.Name);
            }
        }

        private UIState GetBackDestinationState()
        {
            // Read when the trigger fires, so the destination follows the history at that moment.
            return stateHistory.Peek();
        }

        private void SwitchState(UIState sourceState, UIState destinationState, UITrigger trigger)
        {
            Debug.Log("SwitchState@UIController: " + sourceState.Name + " -> " + destinationState.Name + ": " + trigger.Name);
            if (sourceState != INITIALIZING)
            {
                if (trigger == GO_BACK)
                {
                    UIState previousState = null;
                    // Pops until it has removed the destination or emptied the stack. Example:
                    // with history B over A, a fixed GO_BACK from C to A pops B, then A. A
                    // destination missing from history empties it.
                    while (stateHistory.Count > 0 && previousState != destinationState)
                    {
                        previousState = stateHistory.Peek();
                        stateHistory.Pop();
                    }
                }
                else
                {
                    // Every forward move pushes its source, including repeated visits, so history
                    // can hold a state many times.
                    stateHistory.Push(sourceState);
                }
            }
            if (OnUIStackUpdated != null)
            {
                OnUIStackUpdated(stateHistory);
            }

            if (OnEnterUIState != null)
            {
                OnEnterUIState(destinationState);
            }

            if (OnExitUIState != null)
            {
                OnExitUIState(sourceState);
            }

            var oldPanels = sourceState.Panels;
            var newPanels = destinationState.Panels;

            // Panels in both states are left alone, so a shared panel stays shown without a hide
            // and show.
            foreach (var panel in oldPanels)
            {
                if (!newPanels.Contains(panel))
                {
                    HidePanel(panel);
                }
            }

            foreach (var panel in newPanels)
            {
                if (!oldPanels.Contains(panel))
                {
                    ShowPanel(panel);
                }
            }
        }
    }

    /// <summary>
    /// A panel is a MonoBehaviour found under the UI root. Init has to run before Show or Hide,
    /// which use the RectTransform cached there.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class UIPanel : MonoBehaviour
    {
        protected UIController uiController;
        private RectTransform rectTransform;

        private bool alwaysVisible;

        public RectTransform RectTransform
        {
            get { return rectTransform; }
        }

        public bool IsActive
        {
            get
            {
                if (rectTransform == null) return false;
                return rectTransform.gameObject.activeSelf;
            }
        }

        public bool AlwaysVisible
        {
            get { return alwaysVisible; }
        }


        public virtual void Init(UIController uiController, bool alwaysVisible = false)
        {
            rectTransform = GetComponent<RectTransform>();
            this.uiController = uiController;
            this.alwaysVisible = alwaysVisible;
        }

        public virtual void Show()
        {
            rectTransform.gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            rectTransform.gameObject.SetActive(false);
        }

        public virtual void UpdateView()
        {
            //do nothing
        }

        protected T FindComponent<T>(string name = null) where T : Component
        {
            return this.transform.FindComponent<T>(name);
        }

        protected void FireUITrigger(UITrigger trigger)
        {
            uiController.FireUITrigger(trigger);
        }

        protected void FlushUIStack()
        {
            uiController.FlushStack();
        }

        protected void ForcePushToUIStack()
        {
            // Pushes the current state onto history, so a later history-based GO_BACK can return
            // to it.
            uiController.ForcePushStack(uiController.CurrentState);
        }
    }
}
