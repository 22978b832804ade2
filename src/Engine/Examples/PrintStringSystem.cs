using System;
using UnityEngine;

namespace Braravex.Engine.Examples
{
    /// <summary>
    /// An Example System that prints its given string in Initialize to the Unity Debug.Log.
    /// </summary>
    public class PrintStringSystem : ISystem
    {
        /// <summary>
        /// Not readonly, because Reset clears it to an empty string.
        /// </summary>
        private string inputString;

        /// <summary>
        /// The String that was given to this when it got instantiated.
        /// </summary>
        protected string InputString { get { return inputString; } }

        /// <summary>
        /// Construct with a string to print.
        /// </summary>
        /// <param name="inputString">The string that will be printed in Initialize.</param>
        public PrintStringSystem(string inputString)
        {
            this.inputString = inputString;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Prints once, when the locator initializes its systems.
            Debug.Log(inputString);
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            // After this, Initialize or Print would log an empty string.
            inputString = string.Empty;
        }
    }
}
