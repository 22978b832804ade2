using System;
using UnityEngine;

namespace Braravex.Utility.EventSystems
{
    /// <summary>
    /// Runs an action every interval of game time; the owner must call Update each frame.
    /// </summary>
    public class ActionTimer
    {
        private Action action;
        private float intervalSeconds;
        private int repeat;
        private int remaining;
        private float elapsed;
        private bool running;
        private bool executeNextFrame;

        /// <summary>
        /// Runs action every intervalSeconds, repeat times in all; -1 runs it until Stop.
        /// </summary>
        public void Fire(Action action, float intervalSeconds, int repeat = -1)
        {
            this.action = action;
            this.intervalSeconds = intervalSeconds;
            this.repeat = repeat;
            Start();
        }

        /// <summary>
        /// Starts over: the full interval and the full repeat count.
        /// </summary>
        public void Start()
        {
            remaining = repeat;
            elapsed = 0f;
            running = true;
        }

        public void Stop()
        {
            running = false;
        }

        /// <summary>
        /// The next Update runs the action at once and starts the interval over.
        /// </summary>
        public void ForceExecuteNextFrame()
        {
            executeNextFrame = true;
        }

        public void Update()
        {
            if (!running) return;

            elapsed += Time.deltaTime;
            if (executeNextFrame)
            {
                executeNextFrame = false;
                elapsed = 0f;
            }
            else if (elapsed >= intervalSeconds)
            {
                elapsed -= intervalSeconds;
            }
            else
            {
                return;
            }

            if (remaining > 0 && --remaining == 0) running = false;
            action();
        }
    }
}
