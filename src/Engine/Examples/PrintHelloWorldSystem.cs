namespace Braravex.Engine.Examples
{
    /// <summary>
    /// Example System that prints "Hello World!"... is ... uhm ... PrintStringSystem ;)
    /// </summary>
    public class PrintHelloWorldSystem : PrintStringSystem
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PrintHelloWorldSystem()
            : base("Hello World!")
        {
        }
    }
}
