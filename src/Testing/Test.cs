using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Braravex.Testing
{
    /// <summary>
    /// Base class for any test scenario.
    /// </summary>
    public abstract class Test
    {
        /// <summary>
        /// Runs the test.
        /// </summary>
        /// <returns>The result of the test.</returns>
        public abstract TestResult Run();

        /// <summary>
        /// Constructor.
        /// </summary>
        public Test()
        {
            messages = new List<string>();
        }

        /// <summary>
        /// Asserts an assumption within a test scenario.
        /// </summary>
        /// <param name="value">Value to be valiated.</param>
        /// <param name="expectedValue">Expected value.</param>
        /// <param name="assertionIdentifier">An optional identifier to be used. Will be printed out in the test log.</param>
        /// <typeparam name="T"></typeparam>
        protected void Assert<T>(T value, T expectedValue, string assertionIdentifier = null)
        {
			// Uses the default equality of T; for reference types without an Equals override this
			// compares identity.
			if (!EqualityComparer<T>.Default.Equals(value, expectedValue))
			{
				failure = true;
				StringBuilder messageBuilder = new StringBuilder();
                if (!string.IsNullOrEmpty(assertionIdentifier))
                {
                    messageBuilder.Append("[");
                    messageBuilder.Append(assertionIdentifier);
                    messageBuilder.Append("] ");
                }
				messageBuilder.Append("Result: ");
				// Append takes null as empty text.
				messageBuilder.Append(value);
				messageBuilder.Append(", Expected: ");
				messageBuilder.Append(expectedValue);
				messages.Add(messageBuilder.ToString());
			}
        }

        /// <summary>
        /// Obsolete version of Assert - use with care.
        /// </summary>
        /// <param name="statement"></param>
        [Obsolete("Use Assert<T> instead.")]
        protected void Assert(bool statement)
        {
            // Marks failure without recording any message.
            if (!statement)
            {
                failure = true;
            }
        }

        /// <summary>
        /// Retrieves the TestResult.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        protected TestResult GetResult(string message = null)
        {
            StringBuilder resultBuilder = new StringBuilder();

            if (!string.IsNullOrEmpty(message))
            {
                resultBuilder.Append(message);
                resultBuilder.AppendLine();
            }

            foreach (var messageEntry in messages)
            {
                resultBuilder.Append(messageEntry);
                resultBuilder.AppendLine();
            }

            // The name is the full type name; success means no assertion failed since
            // construction, and the state is not reset between runs.
            TestResult testResult = new TestResult(this.GetType().ToString(), !failure, resultBuilder.ToString());
            
            return testResult;
        }

		/// <summary>
		/// Protected, so subclasses can flag failure directly.
		/// </summary>
		protected bool failure;
        private readonly List<string> messages;
    }
}
