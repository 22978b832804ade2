/*
 * Feeds a fixed list of lines into the console log one at a time: each tick of an ActionTimer
 * calls PrintNext, which prints through the inherited Print. The caller must call Update every
 * frame, because it drives both the base text animation and the timer. After the last line,
 * RepeatMode decides whether the timer stops, the list wraps to its first line, or the last line
 * keeps printing.
 */
using UnityEngine.UI;
using Braravex.Unity.Engine.Animation;
using Braravex.Utility.EventSystems;

namespace Braravex.DP
{
    public class PolderUITextAutoConsoleAnimator : PolderUITextConsoleAnimator
    {
        private readonly RepeatMode repeatMode;
        private readonly string[] lines;
        private readonly ActionTimer actionTimer;
        private int currentIndex;

        public enum RepeatMode
        {
            NONE,
            REPEAT_ALL,
            REPEAT_LAST
        }

        public PolderUITextAutoConsoleAnimator(Text target, int maxLines, float interval, RepeatMode repeatMode, 
                                               bool printFirstLineInstantly, params string[] lines) : base(target, maxLines)
        {
            this.repeatMode = repeatMode;
            this.lines = lines;
            actionTimer = new ActionTimer();
            actionTimer.Fire(PrintNext, interval, -1);
            if (printFirstLineInstantly) {
                actionTimer.ForceExecuteNextFrame();
            }
        }

        public override void Stop()
        {
            base.Stop();
            actionTimer.Stop();
        }

        /// <summary>
        /// Needed to print again after NONE has stopped the timer, since the index and the visible
        /// log both go back to their start state.
        /// </summary>
        public void Restart()
        {
            currentIndex = 0;
            Clear();
            actionTimer.Start();
        }

        public void Update()
        {
            base.Update();
            actionTimer.Update();
        }

        private void PrintNext()
        {
            // lines must hold at least one entry, because the first tick reads index 0. With lines
            // {"a","b"} and REPEAT_LAST the ticks print a, b, b, b and so on, because the index
            // steps back to the last entry each time.
            string line = lines[currentIndex];
            Print(line);
            currentIndex++;
            if (currentIndex >= lines.Length) {
                if (repeatMode == RepeatMode.NONE) {
                    actionTimer.Stop();
                } else if (repeatMode == RepeatMode.REPEAT_ALL) {
                    currentIndex = 0;
                } else if (repeatMode == RepeatMode.REPEAT_LAST) {
                    currentIndex--;
                }
            }
        }
    }
}
