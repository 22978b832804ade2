/// <summary>
/// The outcome of a single test scenario.
/// </summary>
public class TestResult
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name">Name of the test.</param>
    /// <param name="wasSuccessful">Wether the test was successful.</param>
    /// <param name="result">Additional result messages.</param>
    public TestResult(string name, bool wasSuccessful, string result)
    {
        // An immutable record of one test run.
        this.name = name;
        this.wasSuccessful = wasSuccessful;
        this.result = result;
    }

    /// <summary>
    /// Wether the test was successful.
    /// </summary>
    public bool WasSuccessful
    {
        get
        {
            return wasSuccessful;
        }
    }

    /// <summary>
    /// Additional result messages of the test.
    /// </summary>
    public string Result
    {
        get
        {
            return result;
        }
    }

    /// <summary>
    /// Name of the test.
    /// </summary>
    public string Name
    {
        get
        {
            return name;
        }
    }

    private readonly bool wasSuccessful;
    private readonly string name;
    private readonly string result;
}
