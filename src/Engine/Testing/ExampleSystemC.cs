/*
 * Distinct system type for bundle tests; forwards its string to ExampleSystem's constructor.
 */
namespace Braravex.Engine.Testing
{
    public class ExampleSystemC : ExampleSystem
    {
        public ExampleSystemC(string value)
            : base(value)
        {
        }
    }
}
