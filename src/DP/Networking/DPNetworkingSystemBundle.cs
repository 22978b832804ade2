/*
 * Registers DataProvider as either the resources-backed or the network-backed implementation,
 * depending on useLocalResources, and always registers DPUriBuilderSystem as the UriBuilderSystem.
 */
using Braravex.Engine.Networking;
using Braravex.Engine;

namespace Braravex.DP.Networking
{
    public class DPNetworkingSystemBundle : SystemBundle
    {
        public DPNetworkingSystemBundle(bool useLocalResources)
        {
            if (useLocalResources)
            {
                Add<DataProvider, ResourcesDataProvider>();
            }
            else
            {
                Add<DataProvider, NetworkDataProvider>();
            }

            Add<UriBuilderSystem, DPUriBuilderSystem>();
        }
    }
}
