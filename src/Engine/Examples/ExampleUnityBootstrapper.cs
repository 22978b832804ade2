using UnityEngine;

namespace Braravex.Engine.Examples
{
    /// <summary>
    /// An UnityBootstrapper to initialize a MonoBehaviour-based application.
    /// </summary>
    public class ExampleUnityBootstrapper : UnityBootstrapper
    {
        /// <summary>
        /// Returns the concrete AppController 
        /// </summary>
        /// <returns></returns>
        protected override AppController GetAppController()
        {
            // A new controller is built on each call; UnityBootstrapper calls this once, in Awake.
            return new ExampleAppController();
        }
    }
}
