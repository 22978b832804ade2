using System;

namespace Braravex.Engine.StateMachine
{
    /// <summary>
    /// A <see cref="State"/> with a <see cref="System.Action"/> that is invoked when <see cref="Update"/> is called.
    /// </summary>
    public class UpdateableState : State
    {
        /// <summary>
        /// May stay null when the parameterless constructor is used; Update then does nothing.
        /// </summary>
        private readonly Action onUpdate;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="onUpdate">The <see cref="Action"/> that will be invoked in <see cref="Update"/>.</param>
        public UpdateableState(Action onUpdate)
        {
            this.onUpdate = onUpdate;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public UpdateableState()
        {

        }

        /// <summary>
        /// Invokes the <see cref="System.Action"/> if there is one assigned.
        /// </summary>
        public void Update()
        {
            // Guards the parameterless constructor case, where no action was assigned.
            if (onUpdate != null)
            {
                onUpdate.Invoke();
            }
        }
    }
}
