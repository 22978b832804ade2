/*
 * Bundle holding one ExampleSystemD, built from the identifier string the caller passes.
 */
namespace Braravex.Engine.Testing
{
    public class ExampleSystemBundleC : SystemBundle
    {
        public ExampleSystemBundleC(string identifier)
        {
            Add<ExampleSystemD>(new ExampleSystemD(identifier));
        }
    }
}
