using System.Collections.Generic;
using UnityEngine;

namespace Braravex.Engine
{
    /// <summary>
    /// Loads resources through Resources.Load and keeps each one for later calls.
    /// </summary>
    public class ResourceManager
    {
        public static readonly ResourceManager Self = new ResourceManager();

        private readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>
        /// The resource at path (without extension), or null when there is none.
        /// </summary>
        public T Get<T>(string path) where T : Object
        {
            var key = typeof(T).FullName + ":" + path;
            Object resource;
            if (!cache.TryGetValue(key, out resource) || resource == null)
            {
                resource = Resources.Load<T>(path);
                cache[key] = resource;
            }
            return (T)resource;
        }
    }
}
