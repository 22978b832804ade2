namespace Braravex.Testing
{
    /// <summary>
    /// An Example class to be tested.
    /// </summary>
    public class ExampleClass
    {
        /// <summary>
        /// Returns the addition of the given inputs.
        /// </summary>
        /// <param name="a">Input A.</param>
        /// <param name="b">Input B.</param>
        /// <returns>Input A added with Input B.</returns>
        public int Add(int a, int b)
        {
            // Overflow wraps silently in the default unchecked context.
            return a + b;
        }
    }
}
