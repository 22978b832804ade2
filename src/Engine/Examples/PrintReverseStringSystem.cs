/*
 * Reverses the input string's characters and passes the result to the base printing system's
 * constructor.
 */
namespace Braravex.Engine.Examples {
    
	public class PrintReverseStringSystem : PrintStringSystem {
		/// <summary>
		/// Reverse is static so it can run inside the base-constructor call, before this instance
		/// exists.
		/// </summary>
		public PrintReverseStringSystem(string inputString) : base(Reverse(inputString)) {
		}

		private static string Reverse(string inputString) {
			char[] charArray = inputString.ToCharArray();
			System.Array.Reverse(charArray);
			return new string(charArray);
		}
	}
}
