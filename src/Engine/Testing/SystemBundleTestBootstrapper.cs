/*
 * Its inherited Awake builds, wires and initializes a SystemBundleTestAppController for the bundle
 * test scene.
 */
namespace Braravex.Engine.Testing
{
    public class SystemBundleTestBootstrapper : UnityBootstrapper
    {
        protected override AppController GetAppController()
        {
            return new SystemBundleTestAppController();
        }
    }
}
