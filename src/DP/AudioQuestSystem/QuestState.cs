namespace Braravex.DP.AudioQuestSystem
{
	/// <summary>
	/// A quest's progress as AudioQuestProgressSystem reports it.
	/// </summary>
	public enum QuestState
	{
		LOCKED,
		UNSOLVED,
		SOLVED
	}
}
