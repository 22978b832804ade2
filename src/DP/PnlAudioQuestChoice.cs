/*
 * Shows one button for each choice the quest control system offers and sends the chosen one back
 * to it. Each choice event destroys the previous buttons and builds new ones under the button
 * area, in the order of the given array. Selecting a button calls RegisterChoice with that
 * button's choice. A quest info widget is refreshed whenever a quest starts.
 */
using System.Collections.Generic;
using Braravex.DP.AudioQuestSystem;
using Braravex.Engine;
using Braravex.Unity.Engine.UI.ViewSystem;

namespace Braravex.DP {
    using UnityEngine;

    public class PnlAudioQuestChoice : UIPanel {
        private RectTransform pnlButtonArea;

        private List<AudioChoiceButtonWidget> buttons;
        private AudioQuestInfoWidget questInfoWidget;

        #region Constructor and Init

        public PnlAudioQuestChoice() {
        }

        public override void Init(UIController uiController, bool alwaysVisible = false) {
            base.Init(uiController, alwaysVisible);

            pnlButtonArea = FindComponent<RectTransform>("PnlButtonArea");

            // The list is created before the event subscriptions below, because
            // HandleOnChoiceStarted clears it.
            buttons = new List<AudioChoiceButtonWidget>();


            RectTransform pnlInfoWidget = FindComponent<RectTransform>("ImgBoxOutline");
            questInfoWidget = new AudioQuestInfoWidget(pnlInfoWidget);


            Main.GetSystem<AudioQuestControlSystem>().OnChoiceStarted += HandleOnChoiceStarted;
            Main.GetSystem<AudioQuestControlSystem>().OnQuestStarted += HandleOnQuestStarted;
        }

        #endregion


        #region show and hide

        public override void Show() {
            base.Show();
        }

        public override void Hide() {
            base.Hide();
        }

        #endregion


        #region Event Handling

        private void HandleOnChoiceStarted(AudioChoice[] choices) {
            ClearButtons();

            // An empty array leaves the area with no buttons, since ClearButtons has already run.
            foreach (AudioChoice choice in choices) {
                AddButton(choice);
            }
        }

        private void HandleOnQuestStarted(AudioQuest quest) {
            questInfoWidget.SetAudioQuest(quest);
        }

        #endregion


        #region Buttons

        private void ClearButtons() {
            foreach (var item in buttons) {
                item.Destroy();
            }

            // Clearing after destroying keeps destroyed widgets from being destroyed again on the
            // next choice event.
            buttons.Clear();
        }

        private void AddButton(AudioChoice choice) {
            AudioChoiceButtonWidget button = new AudioChoiceButtonWidget(choice);
            button.SetParent(pnlButtonArea, false);
            button.OnSelected += HandleOnChoiceSelected;
            buttons.Add(button);
        }

        /// <summary>
        /// Every button reports through this one handler, so the choice passed in is the only thing
        /// that tells the buttons apart.
        /// </summary>
        private void HandleOnChoiceSelected(AudioChoice choice) {
            Main.GetSystem<AudioQuestControlSystem>().RegisterChoice(choice);
        }

        #endregion
    }
}
