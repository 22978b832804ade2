using UnityEngine;

namespace Braravex.Engine
{
    /// <summary>
    /// A class that handles ticks based on Unity's Frame-based Gameloop. Must be initialized.
    /// </summary>
    public class AutoTicker : Ticker
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="tickRateMs">TickRate in ms.</param>
        /// <param name="doMultipleCallbacksOnOverflow">Wether the ticker should do multiple callbacks on overflow.</param>
        /// <param name="name">Name of the ticker for debugging purposes.</param>
        public AutoTicker(double tickRateMs, bool doMultipleCallbacksOnOverflow, bool startRunning = true, string name = null)
            : base(tickRateMs, doMultipleCallbacksOnOverflow, name)
        {
            // Subscribes to a single shared hidden behaviour; the ticker stays referenced until
            // Destroy is called.
            ReferenceMB.OnMBUpdate += HandleOnMBUpdate;
            isRunning = startRunning;
        }

        /// <summary>
        /// Destroys the internal MonoBehaviour.
        /// </summary>
        public void Destroy()
        {
            // Only unsubscribes; the shared GameObject stays alive.
            ReferenceMB.OnMBUpdate -= HandleOnMBUpdate;
        }

        /// <summary>
        /// Resume ticking.
        /// </summary>
        public void Resume()
        {
            isRunning = true;
        }

        /// <summary>
        /// Stop ticking and set it to 0.
        /// </summary>
        public void Stop()
        {
            // Clears the accumulated counter but not ElapsedTicks.
            Reset();
            Pause();
        }
        
        /// <summary>
        /// Stop ticking at the current internal state,
        /// </summary>
        public void Pause()
        {
            isRunning = false;
        }

        /// <summary>
        /// Get a Monobehaviour that can be referenced for frame-counting. Is used to work time in Milliseconds into the
        /// Unity-based Ticker.
        /// </summary>
        private static ObservableMonoBehaviour ReferenceMB
        {
            get
            {
                // Kept across scene loads, so existing tickers stay subscribed to a live object.
                if (referenceMB == null)
                {
                    referenceMB = new GameObject("AutoTickerReference").AddComponent<ObservableMonoBehaviour>();
                    Object.DontDestroyOnLoad(referenceMB.gameObject);
                }
                return referenceMB;
            }
        }
        private static ObservableMonoBehaviour referenceMB;

        /// <summary>
        /// Handle internal Tick execution.
        /// </summary>
        private void HandleOnMBUpdate()
        {
            if (!isRunning)
            {
                return;
            }

            // Scaled delta time in seconds is turned into ms; for example, 0.016 s becomes 16 ms.
            // Time.timeScale affects the result.
            double msSinceLastUpdate = Time.deltaTime * 1000d;
            Update(msSinceLastUpdate);
        }

        private bool isRunning;
    }
}
