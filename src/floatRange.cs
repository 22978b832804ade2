namespace Braravex
{
    /// <summary>
    /// A range of floats from min to max.
    /// </summary>
    public class floatRange
    {
        private readonly float min;
        private readonly float max;

        public floatRange(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>
        /// Where value lies in the range: 0 at min, 1 at max; not clamped.
        /// </summary>
        public float Percentage(float value)
        {
            return (value - min) / (max - min);
        }

        /// <summary>
        /// The value at t: min at 0, max at 1.
        /// </summary>
        public float Lerp(float t)
        {
            return min + (max - min) * t;
        }

        public float GetRandom(System.Random rnd)
        {
            return Lerp((float)rnd.NextDouble());
        }
    }
}
