using System;
using Braravex.Engine;

namespace Braravex
{
    /// <summary>
    /// Controlls basic execution of the application. Handles concrete System instantiation.
    /// </summary>
    public class AppController
    {
        /// <summary>
        /// Is invoked when the App has initialized.
        /// </summary>
        public event Action<AppController> OnGameInitialized;

        /// <summary>
        /// Is invoked on every iteration of a MonoBehaviour/Unity-based Gameloop.
        /// </summary>
        public event Action<AppController> OnGameTick;

        /// <summary>
        /// Is invoked when the application quits.
        /// </summary>
        public event Action<AppController> OnApplicationQuit;

        /// <summary>
        /// Is invoked when the application is paused/resumed.
        /// </summary>
        public event Action<AppController, bool> OnApplicationPause;

        /// <summary>
        /// SystemLocator access for implementing subclasses.
        /// </summary>
        protected SystemLocator Locator { get { return systemLocator; } }

        /// <summary>
        /// Created once in the constructor and never replaced, so subclasses can add systems from
        /// InitializeSystems.
        /// </summary>
        private readonly SystemLocator systemLocator;

        /// <summary>
        /// Constructor.
        /// Creates the SystemLocator that holds the Systems used in this App.
        /// </summary>
        public AppController()
            : base()
        {
            systemLocator = new SystemLocator();
        }

        /// <summary>
        /// Initialize the AppController once everything is properly set. Must be called after instantiation/after
        /// construction is finished. Calls InitializeSystems method, invokes OnGameInitialized and 
        /// tells the SystemLocator to Initialize stored Systems.
        /// </summary>
        public void Initialize()
        {
            // Subclasses register their systems here; this must come before the locator's
            // Initialize so that every system is present when dependencies are resolved.
            InitializeSystems();

            // Listeners run after registration but before the systems are initialized, so systems
            // can be fetched here, though they are not yet initialized.
            if (OnGameInitialized != null)
            {
                OnGameInitialized.Invoke(this);
            }

            // Resolves system dependencies and then initializes every registered system.
            systemLocator.Initialize();
        }

        /// <summary>
        /// Exits the whole Application.
        /// </summary>
        public void EndApplication()
        {
            UnityEngine.Application.Quit();
        }

        /// <summary>
        /// Call this to let AppController handle updating Systems and other MBEvents.
        /// Registers for certain events.
        /// </summary>
        /// <param name="monoBehaviour"></param>
        public void RegisterMBCallbacks(ObservableMonoBehaviour monoBehaviour)
        {
            // Each call adds another subscription, so registering the same behaviour twice makes
            // every frame tick the systems twice.
            monoBehaviour.OnMBUpdate += HandleUpdate;
            monoBehaviour.OnMBApplicationQuit += HandleOnApplicationQuit;
            monoBehaviour.OnMBApplicationPause += HandleOnApplicationPause;
        }

        /// <summary>
        /// Proxy to retrieve a System.
        /// </summary>
        /// <typeparam name="T">Supertype of the System to retrieve.</typeparam>
        public T GetSystem<T>()
            where T : ISystem
        {
            // Throws when no system was registered under exactly T.
            return Locator.Get<T>();
        }

        /// <summary>
        /// Proxy to retrieve a System, safely.
        /// </summary>
        /// <param name="system">The System instance if found.</param> 
        /// <typeparam name="T">Supertype of the System to retrieve.</typeparam>
        public bool TryGetSystem<T>(out T system)
            where T : ISystem
        {
            return Locator.TryGet<T>(out system);
        }

        /// <summary>
        /// Initialize Systems used in this App.
        /// </summary>
        protected virtual void InitializeSystems()
        {
        }

        /// <summary>
        /// Runs once per Unity Update of the registered behaviour.
        /// </summary>
        private void HandleUpdate()
        {
            // Advances the shared custom time before systems tick, so systems read the time for
            // this frame.
            LorriDex.Engine.CustomTime.Update();

            // Tickable systems run before OnGameTick listeners in each frame.
            systemLocator.Tick();

            if (OnGameTick != null)
            {
                OnGameTick.Invoke(this);
            }

        }

        private void HandleOnApplicationQuit()
        {
            if (OnApplicationQuit != null)
            {
                OnApplicationQuit.Invoke(this);
            }
        }

        private void HandleOnApplicationPause(bool paused)
        {
            // Both branches raise the same event with the same flag; listeners tell pause from
            // resume by the bool.
            if (paused)
            {
                if (OnApplicationPause != null)
                {
                    OnApplicationPause.Invoke(this, paused);
                }
            }
            else
            {
                if (OnApplicationPause != null)
                {
                    OnApplicationPause.Invoke(this, paused);
                }
            }
        }
    }
}
