/*
 * A fixed set of event states, each pairing a name with whether it counts as running; the private
 * constructor allows no others. Only RUNNING reports IsRunning as true.
 */
namespace Braravex.DP
{
	public class DPEventState
	{
		public static readonly DPEventState OVER = new DPEventState("OVER", false);
		public static readonly DPEventState NOT_STARTED = new DPEventState("NOT_STARTED", false);
		public static readonly DPEventState RUNNING = new DPEventState("RUNNING", true);

		private readonly string name;
		public string Name { get { return name;}}

		private readonly bool isRunning;
		public bool IsRunning { get { return isRunning; } }


		private DPEventState(string name, bool isRunning)
		{
			this.name = name;
			this.isRunning = isRunning;
		}
	}
}
