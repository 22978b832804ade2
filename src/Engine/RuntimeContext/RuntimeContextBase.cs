namespace Braravex.Engine.RuntimeContext
{
	/// <summary>
	/// Wraps additional information for Runtime Contexts.
	/// </summary>
	public abstract class RuntimeContextBase
	{
        /// <summary>
        /// Name of the Runtime Context.
        /// </summary>
		public string Name { get; protected set; }

        /// <summary>
        /// Determines if this Runtime Context is being used in the Editor.
        /// </summary>
		public bool IsEditor { get; protected set; }
    }
}
