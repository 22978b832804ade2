/*
 * Fills its locator from bundle A, which nests bundle B, and from bundle C built with "D", giving
 * four systems keyed A to D.
 */
namespace Braravex.Engine.Testing
{
    public class SystemBundleTestAppController : AppController
    {
        public SystemBundleTestAppController()
            : base()
        {
        }

        protected override void InitializeSystems()
        {
            base.InitializeSystems();

            Locator.AddBundle<ExampleSystemBundleA>();
            Locator.AddBundle(new ExampleSystemBundleC("D"));
        }
    }
}
