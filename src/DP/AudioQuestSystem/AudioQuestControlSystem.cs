/*
 * Drives audio quest selection and playback. It gathers global quests from main data and requests
 * each listed event. Once both the event responses and a first location are in, it adds the quests
 * of the nearest active event and publishes the list once. Starting a quest points the compass at
 * it. Playback walks the quest's node graph: node-end notifications from the playback system
 * either offer choices or complete the quest. RegisterChoice and the node-end handler rely on
 * currentAudioQuest and currentNode being set.
 */
using System;
using System.Collections.Generic;
using Braravex.Engine;
using Braravex.Engine.Map;
using UnityEngine;
using System.Linq;
using Braravex.Extensions;
using Braravex.DP.Networking;
using Braravex.Engine.Networking;

namespace Braravex.DP.AudioQuestSystem
{
	public class AudioQuestControlSystem : IDependencySystem
	{
		public event Action<AudioQuest[]> OnQuestsLoaded;
		public event Action<AudioQuest> OnQuestStarted;
		public event Action<AudioQuest> OnQuestPlaybackStarted;
		public event Action<AudioQuest> OnQuestCompleted;

		public event Action<AudioNode> OnNodeStarted;
		public event Action<AudioChoice[]> OnChoiceStarted;

		private Engine.Networking.DataProvider dataProvider;
		private Engine.Input.LocationInputProvider locationInputProvider;
		private CompassDisplaySystem compassDisplaySystem;

		private AudioQuest currentAudioQuest;
		private AudioNode currentNode;

		private GeoPoint location;
		private DPEvent[] events;
		private bool areQuestsLoaded;

		/// <summary>
		/// Holds the global quests first, then the nearest event's quests; OnQuestsLoaded receives
		/// the whole list.
		/// </summary>
		private readonly List<AudioQuest> loadedQuestCache = new List<AudioQuest>();

		public void SetSystemDependencies()
		{
			dataProvider = Main.GetSystem<DataProvider>();

			locationInputProvider = Main.GetSystem<Engine.Input.LocationInputProvider>();
			locationInputProvider.OnLocationUpdated += HandleOnLocationUpdated;

			compassDisplaySystem = Main.GetSystem<CompassDisplaySystem>();

			Main.GetSystem<DPMainDataHandler>().OnMainDataReceived += HandleOnMainDataReceived;
			Main.GetSystem<AudioPlaybackControlSystem>().OnEndPlayNode += HandleOnNodePlaybackEnded;
		}

		public void Initialize()
		{
		}

		public void Reset()
		{
		}

		public void StartAudioQuest(AudioQuest quest)
		{
			Debug.Log("StartAudioQuest@AudioQuestControlSystem: quest=" + quest);

			GeoPoint targetGeoPoint;
			// Global quests clear the compass target, so the compass stops updating. Other quests
			// target the quest point with its radius converted from metres, e.g. radius_m 150
			// gives 0.15 km.
			if (quest.IsGlobal)
			{
				targetGeoPoint = locationInputProvider.CurrentLocation;
				compassDisplaySystem.SetTarget(null, 0);
			}
			else
			{
				targetGeoPoint = quest.geopoint;
				double radiusKm = quest.radius_m / 1000d;
				compassDisplaySystem.SetTarget(targetGeoPoint, radiusKm);
			}

			currentAudioQuest = quest;

			if (OnQuestStarted != null)
			{
				OnQuestStarted(quest);
			}

			// Global quests start playing at once; for other quests only the selection trigger
			// fires, and playback waits for an explicit StartPlayback call.
			if (quest.IsGlobal)
			{
				StartPlayback();

				GameController.Self.UIController.FireUITrigger(DPUIController.OnGlobalAudioQuestSelected);
			}
			else
			{
				GameController.Self.UIController.FireUITrigger(DPUIController.OnAudioQuestSelected);
			}
		}

		public void StartPlayback()
		{
			if (currentAudioQuest == null)
			{
				throw new Exception("No AudioQuest set yet!");
			}

			// The start node is published before the playback-started event, so node listeners see
			// it first.
			StartNode(currentAudioQuest.StartNode);

			GameController.Self.UIController.FireUITrigger(DPUIController.OnAudioQuestPlaybackStarted);

			if (OnQuestPlaybackStarted != null)
			{
				OnQuestPlaybackStarted(currentAudioQuest);
			}
		}

		public void RegisterChoice(AudioChoice choice)
		{
			if (currentAudioQuest == null)
			{
				throw new Exception("No AudioQuest set yet!");
			}

			if (currentNode == null)
			{
				throw new Exception("No AudioNode set yet!");
			}

			// The choice supplies an index into the current quest's nodes, and that node becomes
			// the new current node.
			int targetNodeIndex = choice.ChooseAndGetTarget();
			AudioNode node = currentAudioQuest.GetNode(targetNodeIndex);
			StartNode(node);

			GameController.Self.UIController.FireUITrigger(DPUIController.OnAudioChoiceSelected);
		}

		private void StartNode(AudioNode node)
		{
			currentNode = node;
			if (OnNodeStarted != null)
			{
				OnNodeStarted(currentNode);
			}
		}

		private void HandleOnNodePlaybackEnded(AudioNode node)
		{
			Debug.Log("HandleOnNodePlaybackEnded@AudioQuestControlSystem: node=" + node);

			IList<AudioChoice> choices = node.choices;

			// A node with a null or empty choice list ends the quest.
			bool isEndNode = choices == null || choices.Count == 0;

			if (isEndNode)
			{
				AudioTrackManagementSystem ams = Main.GetSystem<AudioTrackManagementSystem>();
				// Every track of the quest is unloaded, not just the finished node's.
				foreach (AudioNode questNode in currentAudioQuest.audio_nodes)
				{
					ams.UnloadAudioTrack(questNode);
				}

				GameController.Self.UIController.FireUITrigger(DPUIController.OnAudioQuestCompleted);

				if (OnQuestCompleted != null)
				{
					OnQuestCompleted(currentAudioQuest);
				}
			}
			else
			{
				GameController.Self.UIController.FireUITrigger(DPUIController.OnAudioNodeCompleted);

				if (OnChoiceStarted != null)
				{
					OnChoiceStarted(choices.ToArray());
				}
			}
		}

		void HandleOnMainDataReceived(MainData mainData)
		{
			Debug.Log("HandleOnMainDataReceived@AudioQuestControlSystem: mainData=" + mainData);

			AudioQuest[] globalQuests = mainData.global_audio_quests.ToArray();
			loadedQuestCache.AddRange(globalQuests);

			// With no events, the collector would wait for zero responses and never complete, so
			// the handler is called directly with an empty array.
			if (mainData.events.Count == 0)
			{
				HandleOnAllResponsesReceived(new DPEvent[0]);
				return;
			}
			var collector = new EventResponseCollector<DPEvent>(mainData.events.Count);
			collector.OnComplete += HandleOnAllResponsesReceived;

			foreach (string eventId in mainData.events)
			{
				dataProvider.Request(new GetEvent(eventId), collector.HandleResponse);
			}
		}

		void HandleOnLocationUpdated(GeoPoint location)
		{
			// Once quests are loaded, location updates are ignored here.
			if (areQuestsLoaded) return;

			Debug.Log("HandleOnLocationUpdated@AudioQuestControlSystem: location=" + location);

			this.location = location;

			if (events != null)
			{
				HandleOnLocationAndEventDataReceived(events, location);
			}
		}

		void HandleOnAllResponsesReceived(DPEvent[] events)
		{
			// HACK: To prevent LoadQuests being called twice.
			if (areQuestsLoaded) return;

			this.events = events;

			int questCount = events.Select(x => x.audio_quests.Count).Sum();
			// Counts distinct quest titles across all events; the count is only used for logging.
			int uniqueQuestCount = events.SelectMany(x => x.audio_quests).GroupBy(x => x.title).Select(g => g.First()).Count();
			int eventCount = events.Count();

			Debug.Log("HandleOnAllResponsesReceived@AudioQuestControlSystem: eventCount=" + eventCount
				+ ", questCount=" + questCount + ", uniqueQuestCount=" + uniqueQuestCount
				+ ", events=" + events.ToString(","));

			// Quests load only once both events and a location exist; whichever arrives second
			// triggers the load.
			if (location != null)
			{
				HandleOnLocationAndEventDataReceived(events, location);
			}
		}

		private void HandleOnLocationAndEventDataReceived(DPEvent[] events, GeoPoint playerLocation)
		{
			// Set first so that neither handler can trigger a second load.
			areQuestsLoaded = true;

			Debug.Log("HandleOnLocationAndEventDataReceived@AudioQuestControlSystem: events=" + events.ToString(",")
				+ ", playerLocation=" + playerLocation);

			var nearestEvent = SelectNearestActiveEvent(events, playerLocation);

			if (nearestEvent != null)
			{
				AudioQuest[] eventQuests = nearestEvent.audio_quests.ToArray();
				loadedQuestCache.AddRange(eventQuests);
			}
			LoadQuests(loadedQuestCache);
		}


		private DPEvent SelectNearestActiveEvent(DPEvent[] events, GeoPoint playerLocation)
		{
			// Only events whose time frame is currently active compete. For example, active events
			// at 2 km and 0.5 km from the player yield the 0.5 km one.
			var candidateEvents = events.Where(x => x.timeFrameHandler.IsActive);

			Debug.Log("ActiveEvents: " + candidateEvents.ToString(","));

			if (candidateEvents.Count() == 0)
			{
				return null;
			}

			return candidateEvents.MinBy(x => playerLocation.GetDistanceKm(x.geoPoint));
		}

		/// <summary>
		/// Passes a fresh array, so listeners cannot alter the cache.
		/// </summary>
		private void LoadQuests(IEnumerable<AudioQuest> quests)
		{
			if (OnQuestsLoaded != null)
			{
				OnQuestsLoaded(quests.ToArray());
			}
		}
	}
}
