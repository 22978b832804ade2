using System;
using UnityEngine;

namespace Braravex.Engine
{
    /// <summary>
    /// Ticker component that can be used to Tick independently of frame-rate. 
    /// </summary>
    public class Ticker
    {
        /// <summary>
        /// Is triggered when a Tick happens.
        /// </summary>
        public event Action<Ticker> OnTick;

        /// <summary>
        /// Gets the tickrate of this Ticker.
        /// </summary>
        public double TickRateMs
        {
            get
            {
                return tickRateMs;
            }
        }

        /// <summary>
        /// Gets the name of this Ticker for debugging purposes.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Gets the number of internally counted ticks.
        /// </summary>
        public ulong ElapsedTicks
        {
            get
            {
                return elapsedTicks;
            }
        }
        
        /// <summary>
        /// The Ticker optionally performs multiple callbacks on overflow. This means that e.g. if we update it with
        /// 300ms at a tickrate of 100ms, we will have an elapsed Tick Count of 3. With DoMultipleCallbacksOnOverflow we 
        /// will execute 3 callbacks (1 every 100ms) while with it not set we will only execute 1 (for the current frame). 
        /// Both will keep track of the elapsed ticks though to maintain accurate behaviour in code.
        /// </summary>
        public bool DoMultipleCallbacksOnOverflow
        {
            get
            {
                return doMultipleCallbacksOnOverflow;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="tickRateMs">TickRate in ms.</param>
        /// <param name="doMultipleCallbacksOnOverflow">Wether the ticker should do multiple callbacks on overflow.</param>
        /// <param name="name">Name of the ticker for debugging purposes.</param>
        public Ticker(double tickRateMs, bool doMultipleCallbacksOnOverflow, string name = null)
        {
            this.tickRateMs = tickRateMs;
            this.doMultipleCallbacksOnOverflow = doMultipleCallbacksOnOverflow;
            this.name = name;
        }

        /// <summary>
        /// Main internal method for ticking. Update should be called from an Executable byn e.g. UnityEngineMB/AutoTicker.
        /// </summary>
        /// <param name="msElapsed">number of Milliseconds that passed since the last update.</param>
        public void Update(double msElapsed)
        {
            // Leftover time carries across updates, so there is no drift over many frames.
            counter += msElapsed;
            ulong callbacks = 0;

            // A rate of zero or less never leaves this loop.
            while (counter >= tickRateMs)
            {
                counter -= tickRateMs;

                // Without multiple callbacks, only the first tick of this update fires; for
                // example, 300 ms at 100 ms fires once but still counts 3.
                if (doMultipleCallbacksOnOverflow || callbacks == 0)
                {
                    if (OnTick != null)
                    {
                        OnTick(this);
                    }
                }

                callbacks++;
            }

            // Counts every elapsed tick regardless of the callback mode.
            elapsedTicks += callbacks;
        }

        /// <summary>
        /// Resets counters of this Ticker to 0.
        /// </summary>
        public void Reset()
        {
            // ElapsedTicks is kept.
            counter = 0d;
        }

        /// <summary>
        /// Sets the TickRate in ms - can be called at runtime.
        /// </summary>
        /// <param name="tickRateMs"></param>
        public void SetTickRate(double tickRateMs)
        {
            this.tickRateMs = tickRateMs;
            // Clamps the carry so that lowering the rate cannot release a burst of ticks; for
            // example, a counter of 80 with a new rate of 50 becomes 50, which ticks once on the
            // next update.
            counter = Math.Min(counter, this.tickRateMs);
        }

        private readonly bool doMultipleCallbacksOnOverflow;
        private readonly string name;
        private double tickRateMs;
        private double counter;
        private ulong elapsedTicks;
    }
}
