/*
 * Plays audio nodes. When the playback control system starts a node, the panel shows a loading
 * overlay, asks the track management system for the clip, wraps the clip in a SoundClip with
 * completion and cancel callbacks, and starts playback. The play button switches between playing
 * and pausing. The stop button must be held for STOP_DOWN_DURATION seconds, while its fill bar
 * drains, before playback stops. When a clip completes, the node is reported as finished and its
 * track is unloaded. UpdateView must run every frame to drive the visualizer, the stop-hold timer
 * and the save timer.
 */
using LorriDex.Engine;
using Braravex.DP.AudioQuestSystem;
using Braravex.Engine;
using Braravex.Extensions;
using Braravex.Unity.Engine.Audio;
using Braravex.Unity.Engine.UI.ViewSystem;
using Braravex.Utility.EventSystems;


namespace Braravex.DP {
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    public class PnlAudioPlayback : UIPanel {

        private const float SAVE_PLAYBACK_POSITION_INTERVAL = 5;

        /// <summary>
        /// Seconds the stop button must be held. With 5, a hold of 2.5 seconds leaves the fill bar
        /// at 0.5.
        /// </summary>
        private const float STOP_DOWN_DURATION = 5;

        /// <summary>
        /// Toggled by the play button. Pause acts only once this is false, so callers clear it
        /// first.
        /// </summary>
        bool isPlaying;

        SoundClip soundClip;
        /// <summary>
        /// Assigned only when playback starts fresh from PlayFrom; resuming keeps the earlier
        /// instance.
        /// </summary>
        SoundClipInstance audioTrackInstance;

        private AudioNode currentAudioNode;


        #region references

        RectTransform pnlLoading;

        Button btnPlay;
        UIEventListener btnStop;
        Image imgBtnPlayIcon;
        Image imgBtnStopFillBar;

        Sprite sprIconPlay;
        Sprite sprIconPause;

        PolderUIAudioVisualizer audioVisualizer;


        private AudioQuestInfoWidget questInfoWidget;

        #endregion


        #region stop button

        /// <summary>
        /// True from pointer-down to pointer-up on the stop button; while it is true, stopCounter
        /// adds up the seconds held.
        /// </summary>
        bool stopDown;
        float stopCounter;

        #endregion

        private ActionTimer playbackPositionSaveTimer;

        #region Constructor and Init

        public PnlAudioPlayback() {
        }

        public override void Init(UIController uiController, bool alwaysVisible) {
            base.Init(uiController, alwaysVisible);

            sprIconPlay = Resources.Load<Sprite>("Images/Sprites/UI/AudioPlayback/AudioPlay");
            sprIconPause = Resources.Load<Sprite>("Images/Sprites/UI/AudioPlayback/AudioPause");

            pnlLoading = FindComponent<RectTransform>("PnlLoading");

            //player controls
            RectTransform pnlPlayerControls = FindComponent<RectTransform>("ImgInnerOutline");
            btnPlay = pnlPlayerControls.FindComponent<Button>("BtnPlay");
            btnStop = pnlPlayerControls.FindComponent<UIEventListener>("BtnStop");
            imgBtnStopFillBar = pnlPlayerControls.FindComponent<Image>("ImgStopFillBar");
            imgBtnPlayIcon = btnPlay.transform.FindComponent<Image>("ImgIcon");


            //audio visualizer
            Transform audioVisualizerTransform = FindComponent<Transform>("PnlAudioVisualizer");
            audioVisualizer = new PolderUIAudioVisualizer(audioVisualizerTransform);


            //info widget
            RectTransform pnlInfoWidget = pnlPlayerControls.FindComponent<RectTransform>("ImgBoxOutline");
            questInfoWidget = new AudioQuestInfoWidget(pnlInfoWidget);


            //listeners
            btnPlay.onClick.AddListener(HandleOnBtnPlayPressed);
            // Pointer down and pointer up are used instead of click so the length of the hold can
            // be measured.
            btnStop.SetOnPointerDown(HandleOnBtnStopDown);
            btnStop.SetOnPointerUp(HandleOnBtnStopUp);

            playbackPositionSaveTimer = new ActionTimer();
            playbackPositionSaveTimer.Fire(SavePlaybackPosition, SAVE_PLAYBACK_POSITION_INTERVAL);

            // These systems are looked up here, so they must already be registered when the panel
            // is initialized.
            Main.GetSystem<AudioPlaybackControlSystem>().OnStartPlayNode += HandleOnStartPlayNode;
            Main.GetSystem<AudioQuestControlSystem>().OnQuestStarted += HandleOnQuestStarted;
        }

        #endregion


        #region show and hide

        public override void Show() {
            base.Show();

            DPUIController.SetUIColorState(DPUIController.UIColorState.DEFAULT);
        }

        public override void Hide() {
            base.Hide();

            if (isPlaying) {
                // Cleared before Pause, because Pause returns early while isPlaying is true.
                isPlaying = false;
                Pause();
            }
        }

        #endregion


        public override void UpdateView() {
            base.UpdateView();

            //update audio visualizer
            audioVisualizer.Update();

            UpdateStopButtonTimer();


            playbackPositionSaveTimer.Update();

            // Pressing Return stops the clip and runs the completion path as if the clip had
            // ended. That registers the end of the node and unloads its track, with a null
            // instance.
            if (Input.GetKeyDown(KeyCode.Return)) {
                ExecuteStop();
                HandleOnAudioComplete(null);
            }
        }

        private void HandleOnQuestStarted(AudioQuest quest) {
            questInfoWidget.SetAudioQuest(quest);
        }

        private void HandleOnStartPlayNode(AudioNode node) {
            currentAudioNode = node;

            // The overlay stays up until the clip arrives in HandleOnAudioClipReceived.
            pnlLoading.gameObject.SetActive(true);

            Main.GetSystem<AudioTrackManagementSystem>().RequestAudioClip(node, HandleOnAudioClipReceived);
        }

        private void HandleOnAudioClipReceived(AudioClip audioClip) {
            SetAudioClip(audioClip);

            pnlLoading.gameObject.SetActive(false);

            // Playback begins through the toggle, so it starts only if isPlaying is false here. It
            // is false after ExecuteStop, which the completion path runs before the next node is
            // started.
            HandleOnBtnPlayPressed();
        }

        private void SetAudioClip(AudioClip clip) {
            // Each clip gets a new SoundClip, replacing the old one, so later pause, resume and
            // stop calls act on the newest clip.
            soundClip = new SoundClip(clip).SetOnComplete(HandleOnAudioComplete).SetOnCancel(HandleOnAudioCancelled);
        }


        private void HandleOnBtnPlayPressed() {
            if (soundClip == null) {
                Debug.LogError("Failed to obtain TrackData, Can't play Clip!");
                return;
            }

            SoundSystem soundSystem = GameController.Self.SoundSystem;

            isPlaying = !isPlaying;

            if (isPlaying) {
                imgBtnPlayIcon.sprite = sprIconPause;

                // If the sound system does not report this clip as playing, it is started from 0
                // seconds and its instance is kept; otherwise it is resumed.
                if (!soundSystem.IsPlaying(soundClip)) {
                    float playbackStartSeconds = 0f;
                    audioTrackInstance = soundSystem.PlayFrom(soundClip, playbackStartSeconds);
                }
                else {
                    Resume();
                }

                audioVisualizer.Play();
            }
            else {
                SavePlaybackPosition();
                Pause();
            }
        }

        private void Pause() {
            if (isPlaying) {
                return;
            }

            imgBtnPlayIcon.sprite = sprIconPlay;

            GameController.Self.SoundSystem.Pause(soundClip);
            audioVisualizer.Stop();
        }

        private void Resume() {
            GameController.Self.SoundSystem.Resume(soundClip);
        }

        private void HandleOnBtnStopDown(PointerEventData eventData) {
            stopDown = true;
        }

        /// <summary>
        /// Letting go resets the counter and refills the bar, so a partial hold does not carry over
        /// to the next press.
        /// </summary>
        private void HandleOnBtnStopUp(PointerEventData eventData) {
            stopDown = false;
            stopCounter = 0;
            imgBtnStopFillBar.fillAmount = 1f;
        }

        private void UpdateStopButtonTimer() {
            if (!stopDown) {
                return;
            }

            stopCounter += CustomTime.DeltaTime;

            // The ratio is capped at 1. After 2.5 of 5 seconds, time is 0.5 and the bar is half
            // full. At 5 seconds or more it is exactly 1f, so the equality check below holds and
            // the stop runs.
            var time = Mathf.Min(1f, stopCounter / STOP_DOWN_DURATION);
            imgBtnStopFillBar.fillAmount = 1f - time;

            if (time == 1f) {
                ExecuteStop();
            }
        }

        private void ExecuteStop() {
            if (soundClip == null) {
                Debug.LogError("Failed to obtain TrackData, Can't play Clip!");
                return;
            }

            stopCounter = 0;
            imgBtnStopFillBar.fillAmount = 1f;
            // Clearing stopDown keeps UpdateStopButtonTimer from calling ExecuteStop again on the
            // next frame while the button is still held.
            stopDown = false;

            imgBtnPlayIcon.sprite = sprIconPlay;
            GameController.Self.SoundSystem.Stop(soundClip);

            isPlaying = false;

            audioVisualizer.Stop();

            SavePlaybackPosition();
        }

        private void HandleOnAudioComplete(SoundClipInstance instance) {
            Debug.Log("OnAudioTrackComplete!");

            // The node is registered as finished before its track is unloaded; RegisterEndPlayback
            // may start the next node, so the finished one is kept here.
            ExecuteStop();
            var finishedAudioNode = currentAudioNode;

            //register end playback in Quest pipeline, so we got to next node

            Main.GetSystem<AudioPlaybackControlSystem>().RegisterEndPlayback(finishedAudioNode);

            Main.GetSystem<AudioTrackManagementSystem>().UnloadAudioTrack(finishedAudioNode);
        }

        /// <summary>
        /// Cancellation only logs; isPlaying, the icon and the visualizer are left as they were.
        /// </summary>
        private void HandleOnAudioCancelled(SoundClipInstance instance) {
            Debug.Log("OnAudioTrackCancelled!");
        }

        private void SavePlaybackPosition() {
            if (audioTrackInstance == null) {
                return;
            }
        }
    }
}
