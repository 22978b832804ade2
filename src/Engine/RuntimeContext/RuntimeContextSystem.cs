using UnityEngine;

namespace Braravex.Engine.RuntimeContext
{
    /// <summary>
    /// Base implementation of a RuntimeContextSystem. Is generic for the RuntimeContext type it uses.
    /// </summary>
    public abstract class RuntimeContextSystem<TRuntimeContext> : ISystem
    {
		/// <summary>
		/// Supplied by subclasses; read on every access to Context, so a subclass may compute it
		/// lazily.
		/// </summary>
		protected abstract TRuntimeContext EditorContext { get; }
		protected abstract TRuntimeContext DeployedContext { get; }

        /// <summary>
        /// The RuntimeContext describing the current state of the game. It switches context between the Editor and 
        /// a deployed version if Application.isEditor is used to check for that condition via Unity.
        /// </summary>
        public TRuntimeContext Context
        {
            get
            {
                // Evaluated on every read rather than cached, so the result follows
                // Application.isEditor at the time of the call.
                return Application.isEditor ? EditorContext : DeployedContext;
            }
        }

        /// <summary>
        /// Initializes the system.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Resets the system.
        /// </summary>
        public virtual void Reset()
        {
        }
    }

}
