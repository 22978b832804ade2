namespace Braravex.Extensions
{
    public static class ValueExtensions
    {
        /// <summary>
        /// The value wrapped into min (included) to max (excluded), e.g. 370 into 0..360 gives 10.
        /// </summary>
        public static float Wrap(this float value, float min, float max)
        {
            float range = max - min;
            return ((value - min) % range + range) % range + min;
        }

        /// <summary>
        /// A random float from 0 (included) to 1 (excluded).
        /// </summary>
        public static float NextFloat(this System.Random random)
        {
            return (float)random.NextDouble();
        }

        /// <summary>
        /// The text with the char at index replaced by c.
        /// </summary>
        public static string ReplaceAt(this string text, int index, char c)
        {
            var chars = text.ToCharArray();
            chars[index] = c;
            return new string(chars);
        }
    }
}
