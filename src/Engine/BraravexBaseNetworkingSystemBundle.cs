namespace Braravex.Engine
{
    /// <summary>
    /// A bundle of systems that is needed for Networking and Backend-related systems.
    /// </summary>
    public class BraravexBaseNetworkingSystemBundle : SystemBundle
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BraravexBaseNetworkingSystemBundle()
        {
            // Registered under DataProvider, so lookups must use that abstract type, not
            // NetworkDataProvider.
            Add<Networking.DataProvider, Networking.NetworkDataProvider>();
            // Registered under its own type, because the single-argument Add keys by the concrete
            // type.
            Add<Networking.UserManagementSystem>();
        }
    }
}
