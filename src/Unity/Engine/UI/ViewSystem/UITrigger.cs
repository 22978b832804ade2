/*
 * Wraps one name, fixed at construction and exposed only for reading.
 */
namespace Braravex.Unity.Engine.UI.ViewSystem
{
    public class UITrigger
    {
        private readonly string name;

        /// <summary>
        /// Null or empty names are stored as given, unchecked.
        /// </summary>
        public UITrigger(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }
    }
}
