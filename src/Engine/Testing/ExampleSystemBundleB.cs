/*
 * Bundle that registers ExampleSystemB and ExampleSystemC, each keyed by its own type;
 * ExampleSystemBundleA merges it in.
 */
namespace Braravex.Engine.Testing
{
    public class ExampleSystemBundleB : SystemBundle
    {
        public ExampleSystemBundleB()
        {
            Add<ExampleSystemB>(new ExampleSystemB("B"));
            Add<ExampleSystemC>(new ExampleSystemC("C"));
        }
    }
}
