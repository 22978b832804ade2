/*
 * Lists the quests from the quest list management system. Every list update destroys the existing
 * entry widgets, builds one entry per quest under the content panel, and hides the GPS message.
 * That message is shown from Init until the first update arrives. Each entry gets the same
 * progress system and location provider. Selecting an entry starts its quest through the control
 * system.
 */
using Braravex.DP.AudioQuestSystem;
using Braravex.Engine;
using Braravex.Engine.Input;
using Braravex.Unity.Engine.Audio;
using Braravex.Unity.Engine.UI.ViewSystem;

namespace Braravex.DP {
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class PnlAudioQuestList : UIPanel {
        private RectTransform pnlContent;
        private RectTransform pnlGPSMessage;

        private List<AudioQuestListEntryWidget> elements;

        private AudioQuestControlSystem controlSystem;
        private AudioQuestProgressSystem progressSystem;

        private LocationInputProvider locationInputProvider;

        #region Constructor and Init

        public PnlAudioQuestList() {
        }

        public override void Init(UIController uiController, bool alwaysVisible = false) {
            base.Init(uiController, alwaysVisible);

            elements = new List<AudioQuestListEntryWidget>();

            pnlContent = FindComponent<RectTransform>("PnlContent");
            pnlGPSMessage = FindComponent<RectTransform>("PnlGPSMessage");

            // The GPS message is shown until HandleOnAudioQuestsUpdated first runs.
            pnlGPSMessage.gameObject.SetActive(true);


            Main.GetSystem<AudioQuestListManagementSystem>().OnQuestListUpdated += HandleOnAudioQuestsUpdated;


            controlSystem = Main.GetSystem<AudioQuestControlSystem>();

            progressSystem = Main.GetSystem<AudioQuestProgressSystem>();
            progressSystem.OnAudioQuestCompleted += HandleOnAudioQuestCompleted;

            locationInputProvider = Main.GetSystem<LocationInputProvider>();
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

        private void HandleOnAudioQuestCompleted(AudioQuest quest) {
        }

        private void HandleOnAudioQuestsUpdated(List<AudioQuest> quests) {
            ClearQuests();

            foreach (AudioQuest quest in quests) {
                AddQuest(quest);
            }

            // The message is hidden after any update, even one with an empty list.
            pnlGPSMessage.gameObject.SetActive(false);
        }

        #endregion


        #region Quest List

        private void AddQuest(AudioQuest quest) {
            // The entry receives the shared progress system and location provider, so these must
            // already be set when an update arrives.
            AudioQuestListEntryWidget entry = new AudioQuestListEntryWidget(quest, progressSystem, locationInputProvider);
            entry.SetParent(pnlContent, false);
            entry.OnAudioQuestSelected += HandleOnAudioQuestSelected;
            elements.Add(entry);
        }

        private void ClearQuests() {
            foreach (AudioQuestListEntryWidget element in elements) {
                element.Destroy();
            }

            // Clearing after destroying keeps widgets from being destroyed twice on the next
            // update.
            elements.Clear();
        }

        /// <summary>
        /// Only the quest is used; the widget argument is ignored.
        /// </summary>
        private void HandleOnAudioQuestSelected(AudioQuestListEntryWidget widget, AudioQuest quest) {
            controlSystem.StartAudioQuest(quest);
        }


        #endregion
    }
}
