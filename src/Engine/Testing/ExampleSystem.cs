using UnityEngine;

namespace Braravex.Engine.Testing {
    
	/// <summary>
	/// Example system for testing purposes.
	/// </summary>
	public class ExampleSystem : ISystem {

		/// <summary>
		/// Set only in the constructor, so repeated Initialize calls log the same value.
		/// </summary>
		private string value;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="Braravex.Engine.Testing.ExampleSystem"/> class.
		/// </summary>
		public ExampleSystem(string value) {
			this.value = value;
		}
		
		/// <summary>
		/// Initialize this instance; for example during the
		/// <see cref="Braravex.Engine.StateMachine.State.OnEnter(Braravex.Engine.StateMachine.State)" />
		/// phase if this system is used for a given
		/// <see cref="Braravex.Engine.StateMachine.State" />.
		/// </summary>
		public void Initialize() {
			// GetType gives the runtime type, so a subclass logs its own name; a null value
			// concatenates as empty text.
			Debug.Log(
			  	"Initialize@" + GetType().ToString() + ": value=" + value
            );
		}
		
		/// <summary>
		/// Reset this instance; for example during the
		/// 	<see cref="Braravex.Engine.StateMachine.State.OnExit(Braravex.Engine.StateMachine.State)" />
		/// 	phase if this system is used for a given
		/// 	<see cref="Braravex.Engine.StateMachine.State" />.
		/// 	</summary>
		public void Reset() {
		}
    }
}
