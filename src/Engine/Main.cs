using System;
using UnityEngine;

namespace Braravex.Engine
{
    /// <summary>
    /// Main game file for Unity-based mobile apps. Is static and doesn't need to be instantiated.
    /// Handles communication from and to the AppController.
    /// </summary>
    public static class Main
    {
        /// <summary>
        /// Resolving this triggers the scene search for the bootstrapper on first use.
        /// </summary>
        public static AppController Controller { get { return Bootstrapper.AppController; } }

        private static UnityBootstrapper Bootstrapper
        {
            get
            {
                // The result is cached in a static field, so a new scene needs a fresh lookup only
                // when the cached object has been destroyed and compares equal to null.
                if (bootstrapper == null)
                {
                    UnityBootstrapper[] foundBootstrappers = UnityEngine.Object.FindObjectsOfType<UnityBootstrapper>();

                    // Exactly one bootstrapper is required; both none and several throw, because
                    // the choice would otherwise be ambiguous.
                    if (foundBootstrappers.Length == 0 || foundBootstrappers.Length > 1)
                    {
                        throw new Exception("Please make sure that there is exactly 1 Component of Type <UnityBootstrapper> present in the Scene.");
                    }

                    // FindObjectsOfType returns only active objects, so an inactive bootstrapper
                    // counts as absent.
                    bootstrapper = foundBootstrappers[0];
                }

                return bootstrapper;
            }
        }
        private static UnityBootstrapper bootstrapper = null;

        /// <summary>
        /// Proxy to retrieve a System.
        /// </summary>
        /// <typeparam name="T">Supertype of the System to retrieve.</typeparam>
        public static T GetSystem<T>()
            where T : ISystem
        {
            // Throws when there is no bootstrapper or no system of type T.
            return Controller.GetSystem<T>();
        }

        /// <summary>
        /// Proxy to retrieve a System, safely.
        /// </summary>
        /// <param name="system">The System instance if found.</param> 
        /// <typeparam name="T">Supertype of the System to retrieve.</typeparam>
        public static bool TryGetSystem<T>(out T system)
            where T : ISystem
        {
            return Controller.TryGetSystem<T>(out system);
        }
    }
}
