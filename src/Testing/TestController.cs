/*
 * Runs a fixed list of Test instances and logs a colored summary through Unity's Debug.Log. The
 * constructor stores the logging level and fills the list through LoadTests. Each Run executes
 * every test once and counts the successes. It then builds a rich-text header plus per-test lines
 * filtered by level, and finally logs each non-empty detail message under the same filter. With
 * NONE, Run still executes the tests but logs nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Braravex.Unity.Engine.Audio.Testing;

namespace Braravex.Testing
{
    /// <summary>
    /// Controller class to be used to perform tests.
    /// </summary>
    public class TestController
    {
        /// <summary>
        /// Determines how much information will be logged when tests are run.
        /// </summary>
        public enum LoggingLevel
        {
            /// <summary>
            /// Log everything.
            /// </summary>
            ALL, 

            /// <summary>
            /// Log only failures.
            /// </summary>
            FAILED, 

            /// <summary>
            /// Don't log anything.
            /// </summary>
            NONE
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="loggingLevel">Determines the logging level.</param>
        public TestController(LoggingLevel loggingLevel)
        {
            this.loggingLevel = loggingLevel;
            tests = new List<Test>();
            // Must follow the list creation above, since LoadTests adds into tests.
            LoadTests();
        }

        /// <summary>
        /// Run the tests.
        /// </summary>
        public void Run()
        {
			// Rebuilt on each Run, so repeated runs do not add to earlier results.
			results = new List<TestResult>();
            foreach (Test test in tests)
            {
                // An exception from a test is not caught here and ends Run before anything is
                // logged.
                TestResult result = test.Run();
                results.Add(result);
            }

			int success = 0;
            int totalResults = results.Count;

			foreach (TestResult result in results)
			{
				if (result.WasSuccessful)
				{
					success++;
				}
			}

			// Example: 2 results with 1 success give failure 1, which turns the summary red; 0
			// failures keep it green.
			int failure = totalResults - success;

			string messageColor = "green";

			if (failure > 0)
			{
				messageColor = "red";
			}

            StringBuilder resultBuilder = new StringBuilder();
            // The bold tag opened here is closed after the counts, so only the header and totals
            // render bold in Unity's console.
            resultBuilder.Append("<b><color=yellow>TEST RESULTS</color>");
            resultBuilder.AppendLine();
            resultBuilder.Append("TOTAL: ");
            resultBuilder.Append(totalResults.ToString());
            resultBuilder.Append(", <color=");
            resultBuilder.Append(messageColor);
            resultBuilder.Append(">SUCCESS: ");
            resultBuilder.Append(success.ToString());
            resultBuilder.Append(", FAILURE: ");
            resultBuilder.Append(failure.ToString());
            resultBuilder.Append("</color></b>");
            resultBuilder.AppendLine();

            if (loggingLevel != LoggingLevel.NONE)
            {
                foreach (var result in results)
                {
                    // ALL lists every test; FAILED lists only tests whose WasSuccessful is false.
                    if (loggingLevel == LoggingLevel.ALL || (loggingLevel == LoggingLevel.FAILED && !result.WasSuccessful))
                    {
                        resultBuilder.Append("\t");
                        resultBuilder.Append(result.Name);
                        resultBuilder.Append(": ");

                        if (result.WasSuccessful)
                        {
                            resultBuilder.Append("<color=green>SUCCESS</color>");
                        }
                        else
                        {
                            resultBuilder.Append("<color=red>FAILURE</color>");
                        }

                        resultBuilder.AppendLine();
                    }
                }
            }

            // With NONE nothing at all is logged.
            if (loggingLevel == LoggingLevel.NONE)
            {
                return;
            }

            string finalResult = resultBuilder.ToString();
            Debug.Log(finalResult);

            // Detail messages follow the same level as the list above.
            foreach (var result in results)
            {
                // Only ALL or FAILED reach this point, so the second clause keeps only failures
                // under FAILED. A passing test with no messages has an empty Result and is
                // skipped.
                if (!string.IsNullOrEmpty(result.Result) && (loggingLevel == LoggingLevel.ALL || !result.WasSuccessful))
                {
                    Debug.Log(result.Result);
                }
            }

            Debug.Log("<color=yellow>END OF TEST RESULTS</color>");
        }

        private void LoadTests()
        {
            // Tests run in the order they are added here.
            tests.Add(new ExampleTest());
            tests.Add(new SoundSystemTest());
        }

        private readonly List<Test> tests;
        private List<TestResult> results;
        private readonly LoggingLevel loggingLevel;
    }
}
