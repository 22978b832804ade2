using System.Collections.Generic;

namespace Braravex.Extensions
{
    public static class CollectionExtensions
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>
        /// The items' texts joined by separator.
        /// </summary>
        public static string ToString<T>(this IEnumerable<T> items, string separator)
        {
            return string.Join(separator, items);
        }

        /// <summary>
        /// A random item of a list or array.
        /// </summary>
        public static T Random<T>(this IList<T> items)
        {
            return items[random.Next(items.Count)];
        }

        /// <summary>
        /// The stack's entries one a line, the top first.
        /// </summary>
        public static string ToFormattedString<T>(this Stack<T> stack)
        {
            return string.Join("\n", stack);
        }
    }
}
