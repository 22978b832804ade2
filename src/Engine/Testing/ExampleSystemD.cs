/*
 * Distinct system type for bundle tests; forwards its string to ExampleSystem's constructor.
 */
namespace Braravex.Engine.Testing
{
    public class ExampleSystemD : ExampleSystem
    {
        public ExampleSystemD(string value)
            : base(value)
        {
        }
    }
}
