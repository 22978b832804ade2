namespace Braravex.Engine.StateMachine
{
    /// <summary>
    /// A State which can be used within a state machine.
    /// </summary>
    public class State
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public State()
        {

        }
    }
}
