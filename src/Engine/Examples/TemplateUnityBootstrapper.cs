using UnityEngine;

namespace Braravex.Engine.Examples
{
    /// <summary>
    /// An example implementation of a UnityBootstrapper - it is the entry point if it is in the scene,
    /// and is derived from MonoBehaviour, so it can handle callbacks via Unity.
    /// This Bootstrapper acts as an initializer for the MonoBehaviour within the whole scene. We encapsulate it here
    /// to ensure that AppController by default doesn't depend on MonoBehaviour and can be used without it.
    /// Alternatively, if the UnityBootstrapper doesn't find a specific MonoBehaviour its members can be handled manually
    /// by sending an ObservableMonoBehaviour to AppController.
    /// </summary>
    public class TemplateUnityBootstrapper : UnityBootstrapper
    {
        /// <summary>
        /// Instantiate AppController. With the UnityBootstrapper pattern you can exchange this bootstrapper in 
        /// development mode with another version, switching out that instantiation for an ExampleAppController.
        /// </summary>
        /// <returns>AppController instance.</returns>
        protected override AppController GetAppController()
        {
            // Switching this type swaps the whole set of systems the app uses.
            return new TemplateAppController();
        }
    }
}
