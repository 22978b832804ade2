using System.Collections.Generic;

namespace Braravex
{
    /// <summary>
    /// A list with a current position that steps forward and wraps to the start.
    /// </summary>
    public class IndexedList<T>
    {
        private readonly IList<T> items;
        private int index;

        public IndexedList(IList<T> items, int startIndex)
        {
            this.items = items;
            index = startIndex;
        }

        public T GetCurrent()
        {
            return items[index];
        }

        /// <summary>
        /// Steps to the next item, after the last one to the first, and returns it.
        /// </summary>
        public T GetNext()
        {
            index = (index + 1) % items.Count;
            return items[index];
        }

        public void SetIndex(int index)
        {
            this.index = index;
        }
    }
}
