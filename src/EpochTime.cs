using System;

namespace Braravex
{
    /// <summary>
    /// Times as milliseconds since 1970-01-01 UTC.
    /// </summary>
    public static class EpochTime
    {
        public static long CurrentMilliseconds
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
        }

        /// <summary>
        /// The UTC time of the given epoch milliseconds.
        /// </summary>
        public static DateTime DateTimeFromMilliseconds(long milliseconds)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).UtcDateTime;
        }
    }
}
