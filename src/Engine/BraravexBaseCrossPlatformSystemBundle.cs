using UnityEngine;

namespace Braravex.Engine
{
    /// <summary>
    /// <see cref="SystemBundle"/> that assembles systems that are needed for cross platform compatible development.
    /// </summary>
    public class BraravexBaseCrossPlatformSystemBundle : SystemBundle
    {
        /// <summary>
        /// Constructs adding all base cross-platform systems.
        /// </summary>
        public BraravexBaseCrossPlatformSystemBundle()
        {
            // Only Android gets the button dispatcher; it is chosen at construction, from the
            // platform the app runs on.
            if (Application.platform == RuntimePlatform.Android)
            {
                Add<AndroidButtonEventDispatcher>();
            }
        }
    }
}
