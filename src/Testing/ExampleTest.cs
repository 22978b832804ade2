namespace Braravex.Testing
{
    /// <summary>
    /// An example implementation of a test scenario.
    /// </summary>
    public class ExampleTest : Test
    {
        /// <summary>
        /// Runs the test and asserts its conditions.
        /// </summary>
        /// <returns>A TestResult signaling wether the test was successful or not.</returns>
        public override TestResult Run()
        {
            ExampleClass example = new ExampleClass();
            // No identifiers are passed, so failure messages show only the values.
            Assert(example.Add(5, 5), 10);
            Assert(example.Add(5, -5), 0);
            Assert(example.Add(-5, -5), -10);

            return GetResult();
        }
    }
}
