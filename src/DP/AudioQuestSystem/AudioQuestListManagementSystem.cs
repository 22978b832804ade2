/*
 * Keeps a priority-sorted list of all quests the control system has published. Each new batch is
 * merged with the earlier ones, and the full list is announced again.
 */
using System;
using System.Collections.Generic;
using Braravex.Engine;
using System.Linq;
using Braravex.Extensions;

namespace Braravex.DP.AudioQuestSystem
{
	public class AudioQuestListManagementSystem : IDependencySystem
	{
		public event Action<List<AudioQuest>> OnQuestListUpdated;

		private AudioQuestControlSystem controlSystem;

		// NOTE: Access via Quests property!
		private List<AudioQuest> quests = new List<AudioQuest>();
		/// <summary>
		/// Returns a copy, so callers cannot change the stored list.
		/// </summary>
		public List<AudioQuest> Quests { get { return new List<AudioQuest>(quests); } }

		public  void SetSystemDependencies()
		{
			controlSystem = Main.GetSystem<AudioQuestControlSystem>();
			controlSystem.OnQuestsLoaded += HandleOnQuestsLoaded;
		}

		public void Initialize()
		{
		}

		public  void Reset()
		{
		}

		private void HandleOnQuestsLoaded(AudioQuest[] quests)
		{
			string[] questIds = quests.Select(x => x.Title).ToArray();
			UnityEngine.Debug.Log("AddQuests@AudioQuestListManagementSystem: quests=" + questIds.ToString(", "));

			var newQuests = new List<AudioQuest>(this.quests);
			newQuests.AddRange(quests);
			// LINQ ordering is stable, so quests of equal priority keep their arrival order.
			newQuests = newQuests.OrderByDescending(x => x.priority).ToList();

			this.quests = newQuests;

			if (OnQuestListUpdated != null)
			{
				// Listeners also receive a copy.
				OnQuestListUpdated(Quests);
			}
		}
	}
}
