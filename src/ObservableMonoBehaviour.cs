using System;
using UnityEngine;

namespace Braravex
{
    /// <summary>
    /// MonoBehaviour that allows to observe callbacks that are unique to itself.
    /// </summary>
    public class ObservableMonoBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Invoked when Awake is called on this Monoebehaviour.
        /// </summary>
        public event Action OnMBAwake;

        /// <summary>
        /// Invoked when Start is called on this Monoebehaviour.
        /// </summary>
        public event Action OnMBStart;

        /// <summary>
        /// Invoked when FixedUpdate is called on this Monoebehaviour.
        /// </summary>
        public event Action OnMBFixedUpdate;

        /// <summary>
        /// Invoked when Update is called on this Monoebehaviour.
        /// </summary>
        public event Action OnMBUpdate;

        /// <summary>
        /// Invoked when LateUpdate is called on this Monoebehaviour.
        /// </summary>
        public event Action OnMBLateUpdate;

        /// <summary>
        /// Invoked when OnApplicationFocus is called on this Monoebehaviour.
        /// </summary>
        public event Action<bool> OnMBApplicationFocus;

        /// <summary>
        /// Invoked when OnApplicationPause is called on this Monoebehaviour.
        /// </summary>
        public event Action<bool> OnMBApplicationPause;

        /// <summary>
        /// Invoked when OnApplicationQuit is called on this Monoebehaviour.
        /// </summary>
        public event Action OnMBApplicationQuit;

        /// <summary>
        /// Unity calls these by name; the events only forward them. Listeners added after a
        /// callback has fired miss it.
        /// </summary>
        private void Awake()
        {
            // Awake runs before any external code can subscribe to this component, so OnMBAwake
            // only sees subscribers added in a subclass or in the same frame.
            if (OnMBAwake != null)
            {
                OnMBAwake.Invoke();
            }
        }

        private void Start()
        {
            if (OnMBStart != null)
            {
                OnMBStart.Invoke();
            }
        }

        private void FixedUpdate()
        {
            if (OnMBFixedUpdate != null)
            {
                OnMBFixedUpdate.Invoke();
            }
        }

        private void Update()
        {
            if (OnMBUpdate != null)
            {
                // AppController and AutoTicker drive their per-frame work through this event.
                OnMBUpdate.Invoke();
            }
        }

        private void LateUpdate()
        {
            if (OnMBLateUpdate != null)
            {
                OnMBLateUpdate.Invoke();
            }
        }

        private void OnApplicationFocus(bool focusStatus)
        {
            if (OnMBApplicationFocus != null)
            {
                OnMBApplicationFocus.Invoke(focusStatus);
            }
        }

        /// <summary>
        /// The flag is true when the app is paused and false when it resumes.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (OnMBApplicationPause != null)
            {
                OnMBApplicationPause.Invoke(pauseStatus);
            }
        }

        private void OnApplicationQuit()
        {
            if (OnMBApplicationQuit != null)
            {
                OnMBApplicationQuit.Invoke();
            }
        }
    }
}
