using System;
using Braravex.DP.AudioQuestSystem;
using Braravex.Engine.Input;
using Braravex.Engine.Map;
using Braravex.Extensions;

namespace Braravex.DP {
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// One entry of the quest list: the quest's title, state and distance, kept current as quests
    /// are solved and the player moves. A locked quest cannot be chosen.
    /// </summary>
    public class AudioQuestListEntryWidget : UIWidget {
        private const string PREFAB_PATH = "Prefabs/UI/AudioQuestListEntry";

        public event Action<AudioQuestListEntryWidget, AudioQuest> OnAudioQuestSelected;

        private readonly AudioQuest quest;
        private readonly AudioQuestProgressSystem progressSystem;
        private readonly LocationInputProvider locationInputProvider;

        private readonly Button button;
        private readonly Text txtState;
        private readonly Text txtDistance;

        public AudioQuestListEntryWidget(AudioQuest quest, AudioQuestProgressSystem progressSystem, LocationInputProvider locationInputProvider)
            : base(PREFAB_PATH) {
            this.quest = quest;
            this.progressSystem = progressSystem;
            this.locationInputProvider = locationInputProvider;

            // Named after the quest, so that one entry can be told from another.
            Root.gameObject.name = quest.id;

            Root.FindComponent<Text>("TxtTitle").text = quest.Title;
            txtState = Root.FindComponent<Text>("TxtState");
            txtDistance = Root.FindComponent<Text>("TxtDistance");
            button = Root.FindComponent<Button>();
            button.onClick.AddListener(HandleOnBtnPressed);

            progressSystem.OnAudioQuestCompleted += HandleOnAudioQuestCompleted;
            locationInputProvider.OnLocationUpdated += HandleOnLocationUpdated;

            Refresh();
        }

        public override void Destroy() {
            progressSystem.OnAudioQuestCompleted -= HandleOnAudioQuestCompleted;
            locationInputProvider.OnLocationUpdated -= HandleOnLocationUpdated;

            base.Destroy();
        }

        /// <summary>
        /// GetDistance gives kilometres to the edge of the quest's area; shown in whole metres.
        /// </summary>
        private void Refresh() {
            QuestState state = progressSystem.GetQuestState(quest);

            txtState.text = state.ToString();
            button.interactable = state != QuestState.LOCKED;

            double distance = quest.GetDistance(locationInputProvider.CurrentLocation);
            txtDistance.text = Math.Round(distance * 1000.0) + " m";
        }

        private void HandleOnAudioQuestCompleted(AudioQuest completedQuest) {
            Refresh();
        }

        private void HandleOnLocationUpdated(GeoPoint location) {
            Refresh();
        }

        private void HandleOnBtnPressed() {
            if (OnAudioQuestSelected != null) {
                OnAudioQuestSelected(this, quest);
            }
        }
    }
}
