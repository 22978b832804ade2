namespace Braravex.Engine.Networking
{
    /// <summary>
    /// Placeholder for user accounts on the server; it holds no state yet.
    /// </summary>
    public class UserManagementSystem : ISystem
    {
        public void Initialize()
        {
        }

        public void Reset()
        {
        }
    }
}
