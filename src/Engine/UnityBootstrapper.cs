using System;
using UnityEngine;

namespace Braravex.Engine
{
    /// <summary>
    /// An initial MonoBehaviour that serves as an entry to a Unity-based application that also uses the Braravex Engine.
    /// </summary>
    public class UnityBootstrapper : ObservableMonoBehaviour
    {
        /// <summary>
        /// The concrete AppController.
        /// </summary>
        public AppController AppController
        {
            get
            {
                // Null until Awake has run.
                return appController;
            }
        }
        private AppController appController;

        /// <summary>
        /// Retrieves the concrete AppController that will be used to intialize the app.
        /// Ensure to use the appropriate AppController in Build-Profiles since this can be used to simply switch out the
        /// used systems and/or concrete system implementations.
        /// </summary>
        /// <returns>An instance of AppController.</returns>
        protected virtual AppController GetAppController()
        {
            // The base class cannot be used on its own; the exception is raised from Awake.
            throw new Exception("UnityBootstrapper can't be used directly. Inherit from it and override this method to instantiate the concrete AppController.");
        }

        /// <summary>
        /// Main.Controller from another Awake may still see null, because Awake order between
        /// objects is not fixed.
        /// </summary>
        private void Awake()
        {
            Debug.Log("Awake@UnityBootstrapper");
            // Callbacks are registered before Initialize, so the first Update comes after
            // initialization.
            appController = GetAppController();
            appController.RegisterMBCallbacks(this);
            appController.Initialize();
        }
    }
}
