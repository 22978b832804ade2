namespace Braravex.IO.Testing
{
    /// <summary>
    /// The JSON payload that BraravexIOTestMB loads, changes and saves.
    /// </summary>
    public class IOTestData
    {
        public int Value { get; set; }

        public override string ToString()
        {
            return "[IOTestData: Value=" + Value + "]";
        }
    }
}
