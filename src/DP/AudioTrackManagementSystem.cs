using System;
using System.Collections.Generic;
using System.Linq;
using Braravex.DP.AudioQuestSystem;
using Braravex.Engine;
using Braravex.Extensions;
using Braravex.Unity;
using UnityEngine;

namespace Braravex.DP
{
	/// <summary>
	/// Loads, caches and unloads the voice clips for quest nodes, one request at a time.
	/// </summary>
	public class AudioTrackManagementSystem : IDependencySystem
	{
		private AudioClipIOSystem audioClipIOSystem;
		/// <summary>
		/// A trackId has an entry here while it is loading; further requests for it wait on the
		/// same load.
		/// </summary>
		private Dictionary<string, List<Action<AudioClip>>> onLoadedCallbacks;
		private Queue<string> loadQueue;
		private List<string> audioQuestClips;

// ~~ Events ~~ ~~ ~~ ~~ ~~
		public event Action OnAudioQuestTracksLoaded;
		private Dictionary<string, AudioClip> audioClips;
		private Dictionary<AudioNode, string> nodeIdMap;

// AudioTrackManagementSystem()
		public AudioTrackManagementSystem()
		{
			onLoadedCallbacks = new Dictionary<string, List<Action<AudioClip>>>();
			loadQueue = new Queue<string>();
			audioQuestClips = new List<string>();
			audioClips = new Dictionary<string, AudioClip>();
			nodeIdMap = new Dictionary<AudioNode, string>();
		}

		public void SetSystemDependencies()
		{
			Main.GetSystem<AudioQuestControlSystem>().OnQuestStarted += HandleOnQuestStarted;
			
			audioClipIOSystem = Main.GetSystem<AudioClipIOSystem>();
		}

		public void Initialize()
		{}

		public void Reset()
		{}

		// --- --- --- --- --- --- --
		public void RequestAudioClip(AudioNode node, Action<AudioClip> onComplete)
		{
			// Throws if the node was never mapped, which means its quest has not started or it was
			// unloaded.
			string trackId = nodeIdMap[node];
			RequestAudioClip(trackId, onComplete);
		}

		public void RequestAudioClip(string trackId, Action<AudioClip> onComplete)
		{
			AudioClip clip = null;
			if (audioClips.TryGetValue(trackId, out clip))
			{
				Debug.Log("RequestAudioClip@AudioClipTrackManagementSystem: Loaded from RAM");
				onComplete(clip);
			}
			else
			{
				// Joins the load already running instead of loading the same track twice.
				if (onLoadedCallbacks.ContainsKey(trackId))
				{
					onLoadedCallbacks[trackId].Add(onComplete);
				}
				else
				{
					EnqueueAudioClip(trackId, onComplete);
				}
			}
		}

		// --- --- --- --- --- --- --
		public void UnloadAudioTrack(AudioNode node)
		{
			if (!nodeIdMap.ContainsKey(node)) return;

			string trackId = nodeIdMap[node];
			UnloadAudioTrack(trackId);
			nodeIdMap.Remove(node);
		}

		private void UnloadAudioTrack(string trackId)
		{
			Debug.Log("UnloadAudioTrack: " + trackId);
			
			// Don't allow to unload the loop track
			if (trackId == Main.GetSystem<CompassAudioLoopPlaybackSystem>().InstructionTrackId) return;
			
			if (!audioClips.ContainsKey(trackId))
			{
				return;
			}
			
			var clip = audioClips[trackId];
			
			// Destroys the clip itself, so any holder of a reference to it gets a destroyed
			// object.
			UnityEngine.Object.Destroy(clip);
			audioClips.Remove(trackId);
		}

		/// Doesn't remove global AudioTracks (e.g. Compass/Loop track)! For AudioQuest only! 
		public void UnloadAllAudioTracks()
		{
			foreach (var trackId in audioClips.Keys.ToArray())
			{
				UnloadAudioTrack(trackId);
			}

			// Clear also drops the protected loop track from the dictionary, though its clip is
			// not destroyed.
			audioClips.Clear();
			audioQuestClips.Clear();
			nodeIdMap.Clear();
		}

		public void UnloadAllAudioQuestTracks()
		{
			Debug.Log("UnloadAllAudioQuestTracks@AudioTrackManagementSystem: audioQuestClips.Count=" + audioQuestClips.Count);
			
			foreach (var clipId in audioQuestClips)
			{
				UnloadAudioTrack(clipId);
				audioClips.Remove(clipId);
			}

			audioQuestClips.Clear();
			nodeIdMap.Clear();
		}

		private void EnqueueAudioClip(string trackId, Action<AudioClip> onComplete)
		{
			// Add throws on a duplicate key; callers reach this only when no load for the id is
			// pending.
			onLoadedCallbacks.Add(trackId, new List<System.Action<AudioClip>>{onComplete});
			loadQueue.Enqueue(trackId);

			// Kickstart loading queue if the queue was empty prior to enqueuing the clip
			if (loadQueue.Count == 1)
			{
				TryLoadNextFromQueue();
			}
		}
		
		/// <summary>
		/// To be called when an audioClip is enqueued and the loading queue needs to be processed.
		/// Checks if there is an audioClip to load.
		/// Takes the entry at the head, creates a proper data object and calls load on it; the entry
		/// stays queued until its load has finished.
		/// Registers its response handler.
		/// </summary>
		private void TryLoadNextFromQueue()
		{
			if (loadQueue.Count == 0) return;
			
			var trackId = loadQueue.Peek();
			var audioClipData = new AudioClipData(trackId);
			
			audioClipIOSystem.GetAudioClipAsync(audioClipData,
				delegate(AudioClip clip)
				{
					HandleOnAudioClipLoaded(trackId, clip);
				});
		}

		private void HandleOnAudioClipLoaded(string trackId, AudioClip clip)
		{
			// All waiting callers get the same clip before it is stored.
			foreach (var callback in onLoadedCallbacks[trackId])
			{
				callback(clip);
			}

			onLoadedCallbacks.Remove(trackId);

			// Add throws if the id is already stored.
			audioClips.Add(trackId, clip);
			loadQueue.Dequeue();

			if (loadQueue.Count > 0)
			{
				TryLoadNextFromQueue();
			}
		}
		
		/// <summary>
		/// To be called on start of each quest. 
		/// </summary>
		/// <param name="quest">Quest.</param>
		private void HandleOnQuestStarted(AudioQuestSystem.AudioQuest quest)
		{
			Debug.Log("HandleOnQuestStarted@AudioQuestTrackManagementSystem: quest=" + quest + ", nodes=" + quest.audio_nodes.ToString(","));
			
			// Expects one response per node; completion fires once all clips arrive.
			var audioQuestClipCollector = new EventResponseCollector<AudioClip>(quest.audio_nodes.Count);
			audioQuestClipCollector.OnComplete += delegate { HandleOnAllAudioQuestClipsLoaded(); };
			
			foreach (var node in quest.audio_nodes)
			{
				// Pick one random track per node
				var trackId = node.tracks.Random();
				// Add throws if the same node shows up twice.
				nodeIdMap.Add(node, trackId);
				audioQuestClips.Add(trackId);
				RequestAudioClip(trackId, audioQuestClipCollector.HandleResponse);
			}
		}

		private void HandleOnAllAudioQuestClipsLoaded()
		{
			Debug.Log("HandleOnAllAudioClipsLoaded@AudioQuestTrackManagementSystem");
			
			if ((OnAudioQuestTracksLoaded != null))
			{
				OnAudioQuestTracksLoaded();
			}
		}
	}
}
