/*
 * Ending panel. When the quest control system reports a completed quest, it writes that quest's
 * solution letter and solution body into two text fields. Proceed fires the UI controller's
 * proceed trigger. The link button looks up a localized string by key and opens it as a URL.
 * Because the subscription happens in Init, only quests completed after Init are shown.
 */
using Braravex.DP.AudioQuestSystem;
using Braravex.Engine;
using Braravex.Unity.Engine.Localization;
using Braravex.Unity.Engine.UI.ViewSystem;

namespace Braravex.DP {
    using UnityEngine;
    using UnityEngine.UI;

    public class PnlAudioQuestEnding : UIPanel {
        Text txtLetter;
        Text txtBody;

        public PnlAudioQuestEnding() {
        }

        public override void Init(UIController uiController, bool alwaysVisible = false) {
            base.Init(uiController, alwaysVisible);

            // Get references
            Button btnProceed = FindComponent<Button>("BtnProceed");
            btnProceed.onClick.AddListener(HandleOnBtnProceedPressed);

            Button btnLink = FindComponent<Button>("BtnLink");
            btnLink.onClick.AddListener(HandleOnBtnLinkPressed);

            txtLetter = FindComponent<Text>("TxtLetter");
            txtBody = FindComponent<Text>("TxtBody");


            Main.GetSystem<AudioQuestControlSystem>().OnQuestCompleted += HandleOnQuestCompleted;
        }

        private void HandleOnQuestCompleted(AudioQuest quest) {
            string letter = quest.solution_letter;
            txtLetter.text = letter;

            string text = quest.SolutionBody;
            txtBody.text = text;
        }

        public override void Show() {
            base.Show();
        }

        public override void Hide() {
            base.Hide();
        }

        private void HandleOnBtnProceedPressed() {
            GameController.Self.UIController.FireUITrigger(DPUIController.OnProceed);
        }

        private void HandleOnBtnLinkPressed() {
            // The URL comes from the localization table, so each language can give its own
            // address.
            var key = new LocalizationKey("LNK_SOLUTION_LINK");
            string url = key.GetTranslation();
            Debug.Log("OpenURL: " + url);
            Application.OpenURL(url);
        }
    }
}
