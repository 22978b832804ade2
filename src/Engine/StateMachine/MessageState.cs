using System;

namespace Braravex.Engine.StateMachine {

    /// <summary>
    /// State with a message.
    /// </summary>
    public class MessageState : State {

        /// <summary>
        /// The message.
        /// </summary>
        private readonly string message;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Braravex.Engine.StateMachine.MessageState"/> class.
        /// </summary>
        /// <param name="message">Message.</param>
        public MessageState(string message) {
            // No null check here, so null is stored as given.
            this.message = message;
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Braravex.Engine.StateMachine.MessageState"/> class.
        /// </summary>
        public MessageState() {
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message {
            get {
                // Null when built with the parameterless constructor; the field is readonly, so it
                // never changes afterwards.
                return message;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current
        /// <see cref="Braravex.Engine.StateMachine.MessageState"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current
        /// <see cref="Braravex.Engine.StateMachine.MessageState"/>.</returns>
        public override string ToString() {
            // A null message, as left by the parameterless constructor, formats as empty text, so
            // the result reads "[MessageState: Message=]".
            return string.Format(
                "[MessageState: Message={0}]",
                Message
            );
        }
    }
}
