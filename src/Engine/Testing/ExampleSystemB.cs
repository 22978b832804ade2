/*
 * Distinct system type for bundle tests; forwards its string to ExampleSystem's constructor.
 */
namespace Braravex.Engine.Testing
{
    public class ExampleSystemB : ExampleSystem
    {
        public ExampleSystemB(string value)
            : base(value)
        {
        }
    }
}
