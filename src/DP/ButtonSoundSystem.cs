/*
 * Plays a key-stroke sound on every click of the buttons under the UI root. After each UI state
 * change it finds all those buttons again and re-subscribes to them. Subscribing to state changes
 * waits one frame after Initialize, and each search waits one frame after a state is entered. The
 * buttons found last time are unsubscribed before the new set is subscribed, so a button found
 * twice does not get two listeners.
 */
using Braravex.Engine;
using Braravex.Unity.Engine.Audio;
using Braravex.Unity.Engine.UI.ViewSystem;


namespace Braravex.DP {
    using UnityEngine.UI;

    public class ButtonSoundSystem : Braravex.Engine.ISystem {

        private SoundClip soundClip;
        private Button[] subscribedButtons;

        public ButtonSoundSystem() {
            soundClip = new SoundClip(SoundResourceLibrary.KEY_STROKE);
            // Starting with an empty array means the first search's unsubscribe loop has nothing
            // to do.
            subscribedButtons = new Button[0];
        }


        #region ISystem implementation

        public void Initialize() {
            SlaveMB.Self.ExecuteNextFrame(PostInitialize);
        }

        private void PostInitialize() {
            GameController.Self.UIController.OnEnterUIState += HandleOnEnterUIState;
        }

        private void HandleOnEnterUIState(UIState uiState) {
            SlaveMB.Self.ExecuteNextFrame(CrawlAndSubscribeToAllActiveButtons);
        }

        private void CrawlAndSubscribeToAllActiveButtons() {
            //unsubscribe
            foreach (Button button in subscribedButtons) {
                button.onClick.RemoveListener(HandleOnBtnPressed);
            }

            // GetComponentsInChildren without includeInactive skips inactive objects, so a button
            // that becomes active later in the same state gets no sound until the next state
            // change.
            Button[] buttons = GameController.Self.UIController.UiRoot.GetComponentsInChildren<Button>();
            foreach (Button button in buttons) {
                button.onClick.AddListener(HandleOnBtnPressed);
            }

            subscribedButtons = buttons;
        }

        public void Reset() {
        }

        #endregion


        private void HandleOnBtnPressed() {
            GameController.Self.SoundSystem.Play(soundClip);
        }
    }
}
