using UnityEngine;

namespace Braravex.Engine.Examples
{
    /// <summary>
    /// An Example AppController.
    /// </summary>
    public class ExampleAppController : AppController
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ExampleAppController()
            : base()
        {
            
        }
        
        /// <summary>
        /// Add the Systems to the SystemLocator.
        /// </summary>
        protected override void InitializeSystems()
        {
            // The base implementation is empty, so this controller registers no systems.
            base.InitializeSystems();
        }
    }
}
