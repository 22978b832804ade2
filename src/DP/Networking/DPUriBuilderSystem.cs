/*
 * Supplies a fixed scheme, host, port and base path by overriding the protected properties of the
 * base UriBuilderSystem, so none of these values change at runtime. The Scheme value already
 * contains the "://" separator, and BasePath starts and ends with a slash.
 */
using Braravex.Engine.Networking;
using UnityEngine;

namespace Braravex.DP.Networking
{
    public class DPUriBuilderSystem : UriBuilderSystem
    {
        public DPUriBuilderSystem()
        {

        }
        
        protected override string Scheme
        {
            get
            {
                return "http://";
            }
        }

        protected override string Host
        {
            get
            {
                return "game-server.example";
            }
        }

        protected override int Port
        {
            get
            {
                return -1;
            }
        }

        protected override string BasePath
        {
            get
            {
                return "/dp16/";
            }
        }
    }
}
