/*
 * Loops the instruction track from main data while the player stands in the compass target area.
 * It stops the loop when the player leaves the area or when any node starts playing. The system is
 * active from Initialize, switched off when quest playback starts and back on when a quest
 * completes; while it is inactive, area changes are ignored. If the clip has not loaded when
 * playback is wanted, a coroutine waits for it.
 */
using Braravex.Engine;
using Braravex.DP.AudioQuestSystem;
using Braravex.Unity.Engine.Audio;
using UnityEngine;
using System.Collections;

namespace Braravex.DP
{
	public class CompassAudioLoopPlaybackSystem : IDependencySystem
	{
		private AudioTrackManagementSystem audioTrackManagementSystem;

		private SoundClip soundClip;

		private bool isActive;
		private bool isPlaybackPending;
		public string InstructionTrackId { get { return instructionTrackId; } }

		public void SetSystemDependencies()
		{
			audioTrackManagementSystem = Main.GetSystem<AudioTrackManagementSystem>();

			Main.GetSystem<CompassDisplaySystem>().OnIsInTargetAreaUpdated += HandleOnIsInTargetAreaUpdated;
			Main.GetSystem<DPMainDataHandler>().OnMainDataReceived += HandleOnMainDataReceived;
			Main.GetSystem<AudioPlaybackControlSystem>().OnStartPlayNode += HandleOnStartPlayNode;

			// Area notifications are ignored during quest playback, so the loop cannot start over
			// a playing quest.
			Main.GetSystem<AudioQuestControlSystem>().OnQuestPlaybackStarted += (AudioQuest obj) => SetActive(false);
			Main.GetSystem<AudioQuestControlSystem>().OnQuestCompleted += (AudioQuest obj) => SetActive(true);

		}
			
		public void Initialize()
		{
			SetActive(true);
		}

		public void Reset()
		{
		}

		public void SetActive(bool active)
		{
			isActive = active;
		}

		/// <summary>
		/// If the clip has not arrived yet, playback is deferred until it exists; a stop in the
		/// meantime cancels it.
		/// </summary>
		private void StartPlayback()
		{
			Debug.Log("StartPlayback@CompassAudioLoopPlaybackSystem");
			if (soundClip == null)
			{
				isPlaybackPending = true;
				SlaveMB.Self.StartCoroutine(StartPlaybackWhenReady());
				return;
			}

			GameController.Self.SoundSystem.Play(soundClip);
		}

		string instructionTrackId;

		private void StopPlayback()
		{
			// Clearing the flag cancels any deferred start still waiting for the clip.
			isPlaybackPending = false;
			if (soundClip == null)
			{
				return;
			}

			GameController.Self.SoundSystem.Stop(soundClip);
		}

		void HandleOnMainDataReceived(MainData mainData)
		{
			instructionTrackId = mainData.instruction_track;
			audioTrackManagementSystem.RequestAudioClip(instructionTrackId, HandleOnAudioTrackReceived);
		}

		private void HandleOnAudioTrackReceived(AudioClip clip)
		{
			// Wrapped as a looping sound clip; its arrival also ends any wait in
			// StartPlaybackWhenReady.
			soundClip = new SoundClip(clip, null).SetLoop(true);
		}


		private void HandleOnIsInTargetAreaUpdated(bool isInTargetArea)
		{
			// Leaving the area while inactive does not stop a playing loop; node playback stops it
			// instead.
			if (!isActive) return;

			if (isInTargetArea)
			{
				StartPlayback();
			}
			else
			{
				StopPlayback();
			}
		}

		void HandleOnStartPlayNode(AudioNode obj)
		{
			StopPlayback();
		}

		/// <summary>
		/// Polls once per frame until the clip has loaded; only the first wait still pending
		/// plays it, and only while the system is active.
		/// </summary>
		private IEnumerator StartPlaybackWhenReady()
		{
			while (soundClip == null)
			{
				yield return new WaitForEndOfFrame();
			}

			if (isPlaybackPending && isActive)
			{
				isPlaybackPending = false;
				StartPlayback();
			}
		}
	}
}
