using UnityEngine;

namespace Braravex.Engine.Examples
{
    /// <summary>
    /// An Example of why AppController is important - it is an app entry point, it lets us change systems between
    /// development and production by simply switching the AppController instantiation in the UnityBootstrapper!
    /// </summary>
    public class TemplateAppController : AppController
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TemplateAppController()
            : base()
        {
            
        }
        
        /// <summary>
        /// Add the Systems to the SystemLocator.
        /// </summary>
        protected override void InitializeSystems()
        {
            // Add your systems here; they can then be retrieved from the AppController.
        }
    }
}
