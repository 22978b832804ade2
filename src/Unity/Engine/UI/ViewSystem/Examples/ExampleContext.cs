/*
 * Defines StartGame and EndGame methods whose bodies are empty.
 */
namespace Braravex.Unity.Engine.UI.ViewSystem.Examples
{
    public class ExampleContext
    {
        public void StartGame()
        {
        }

        public void EndGame()
        {
        }
    }
}
