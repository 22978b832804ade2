/*
 * Bundle holding an ExampleSystemA built with "A", plus every entry copied from
 * ExampleSystemBundleB.
 */
namespace Braravex.Engine.Testing
{
    public class ExampleSystemBundleA : SystemBundle
    {
        public ExampleSystemBundleA()
        {
            Add<ExampleSystemA>(new ExampleSystemA("A"));
            AddBundle(new ExampleSystemBundleB());
        }
    }
}
