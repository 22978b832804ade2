/*
 * Relays a node's lifecycle as playback events. Start events are forwarded from
 * AudioQuestControlSystem's OnNodeStarted once SetSystemDependencies has subscribed. End events
 * fire only when the code that plays a node calls RegisterEndPlayback.
 */
using System;
using Braravex.DP.AudioQuestSystem;
using Braravex.Engine;
using UnityEngine;

namespace Braravex.DP
{
	public class AudioPlaybackControlSystem : IDependencySystem
	{
// ~~ Events ~~ ~~ ~~ ~~ ~~
		public event Action<AudioNode> OnStartPlayNode;
		public event Action<AudioNode> OnEndPlayNode;

// AudioPlaybackControlSystem()
		public AudioPlaybackControlSystem()
		{
		}

		public void SetSystemDependencies()
		{
			Main.GetSystem<AudioQuestControlSystem>().OnNodeStarted += HandleOnStartNode;
		}

		public void Initialize()
		{}

		public void Reset()
		{}

		public void RegisterEndPlayback(AudioNode node)
		{
			// Raising the event only when it has subscribers avoids invoking a null delegate.
			if ((OnEndPlayNode!=null)) OnEndPlayNode(node);
		}

		// --- --- --- --- --- --- --
		private void HandleOnStartNode(AudioNode node)
		{
			if ((OnStartPlayNode!=null)) OnStartPlayNode(node);
		}
	}
}
