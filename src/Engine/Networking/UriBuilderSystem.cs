using System;

namespace Braravex.Engine.Networking
{
    /// <summary>
    /// Builds the server's base URI from its parts.
    /// </summary>
    public abstract class UriBuilderSystem : ISystem
    {
        /// <summary>
        /// Includes "://", e.g. "http://".
        /// </summary>
        protected abstract string Scheme { get; }
        protected abstract string Host { get; }
        /// <summary>
        /// -1 leaves the port out.
        /// </summary>
        protected abstract int Port { get; }
        /// <summary>
        /// Starts and ends with "/", e.g. "/dp16/".
        /// </summary>
        protected abstract string BasePath { get; }

        /// <summary>
        /// The parts joined as given, e.g. http://game-server.example/dp16/.
        /// </summary>
        public Uri BaseUri
        {
            get
            {
                return new Uri(Scheme + Host + (Port == -1 ? "" : ":" + Port) + BasePath);
            }
        }

        public virtual void Initialize()
        {
        }

        public virtual void Reset()
        {
        }
    }
}
