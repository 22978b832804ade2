namespace Braravex.Engine.Networking
{
    /// <summary>
    /// A request for the data at a path, answered with a T.
    /// </summary>
    public class GetRequest<T>
    {
        /// <summary>
        /// Path relative to the data source, e.g. "main.json" or "/events/a.json".
        /// </summary>
        public string Path { get; private set; }

        public GetRequest(string path)
        {
            Path = path;
        }
    }
}
