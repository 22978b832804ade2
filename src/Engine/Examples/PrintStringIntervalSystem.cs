using UnityEngine;

namespace Braravex.Engine.Examples
{
    /// <summary>
    /// An example System that prints the InputString for every interval using Unity.
    /// </summary>
    public class PrintStringIntervalSystem : PrintStringSystem, ITickableSystem
    {
        /// <summary>
        /// Measured in seconds, matching Time.deltaTime.
        /// </summary>
        private readonly float intervalSeconds;
        /// <summary>
        /// Holds the time accumulated since the last print; it carries the remainder over rather
        /// than resetting to zero.
        /// </summary>
        private float counter;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inputString">The InputString.</param>
        /// <param name="intervalSeconds">The Interval.</param>
        public PrintStringIntervalSystem(string inputString, float intervalSeconds)
            : base(inputString)
        {
            this.intervalSeconds = intervalSeconds;
        }

        /// <summary>
        /// Handles counting and printing of the inputString.
        /// </summary>
        public void Tick()
        {
            counter += Time.deltaTime;

            if (counter >= intervalSeconds)
            {
                // Subtracting keeps the remainder, so the average rate holds. For example, with a
                // 1 s interval and a counter of 1.02, 0.02 s carries into the next interval. At
                // most one print happens per frame.
                counter -= intervalSeconds;
                Print();
            }
        }

        /// <summary>
        /// Prints the InputString.
        /// </summary>
        private void Print()
        {
            Debug.Log(InputString);
        }
    }
}
