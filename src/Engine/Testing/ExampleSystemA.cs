/*
 * Distinct system type for bundle tests; forwards its string to ExampleSystem's constructor.
 */
namespace Braravex.Engine.Testing
{
    public class ExampleSystemA : ExampleSystem
    {
        public ExampleSystemA(string value)
            : base(value)
        {
        }
    }
}
