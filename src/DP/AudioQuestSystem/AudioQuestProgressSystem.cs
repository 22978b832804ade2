/*
 * Tracks solved quests as a persisted list of quest ids, loaded at Initialize and extended and
 * saved whenever the control system reports a completed quest. A quest's state derives from that
 * list and from the quest's prerequisites.
 */
using System;
using Braravex.Engine;
using Braravex.IO;
using System.Collections.Generic;
using System.Linq;

namespace Braravex.DP.AudioQuestSystem
{
	public class AudioQuestProgressSystem : IDependencySystem
	{
		public event Action<AudioQuest> OnAudioQuestCompleted;

		private readonly SaveFileInfo fileInfo = new SaveFileInfo("AudioQuestProgress", ".gbnga", "1.0.0", false, false);

		private IOSystem ioSystem;
		private List<string> progress = new List<string>();

		public void SetSystemDependencies()
		{
			ioSystem = Main.GetSystem<IOSystem>();
			Main.GetSystem<AudioQuestControlSystem>().OnQuestCompleted += HandleOnQuestCompleted;
		}

		public void Initialize()
		{
			var storedProgress = ioSystem.LoadJSON<List<string>>(fileInfo);
			// A null load result becomes an empty list, so every quest starts unsolved.
			progress = storedProgress ?? new List<string>();
		}

		public void Reset()
		{
		}

		public QuestState GetQuestState(AudioQuest quest)
		{
			return GetQuestState(quest.id, quest.prerequisite_quests);
		}

		public QuestState GetQuestState(string questId, IList<string> prerequisiteQuests = null)
		{
			if (prerequisiteQuests != null)
			{
				// HACK: Recursively check if prerequisites are fulfilled
				var arePrerequisitesFulfilled = prerequisiteQuests.Any(x => GetQuestState(x) != QuestState.SOLVED);
				// Returns LOCKED if any prerequisite is not SOLVED. Each prerequisite is checked
				// by id alone, so its own prerequisites are not considered.
				if (arePrerequisitesFulfilled)
				{
					return QuestState.LOCKED;
				}
			}

			return progress.Contains(questId) ? QuestState.SOLVED : QuestState.UNSOLVED;
		}

		void HandleOnQuestCompleted(AudioQuest quest)
		{
			// Duplicates are skipped, so each id is stored and saved only once.
			if (progress.Contains(quest.id)) return;

			progress.Add(quest.id);
			ioSystem.SaveJSON(fileInfo, progress);

			if (OnAudioQuestCompleted != null)
			{
				OnAudioQuestCompleted(quest);
			}
		}
	}
}
