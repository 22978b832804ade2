/*
 * Requests MainData from "main.json" by default, or from a file name the caller passes in, such as
 * the runtime context's address.
 */
using Braravex.Engine.Networking;

namespace Braravex.DP.Networking
{
    public class GetMain : GetRequest<MainData>
    {
        public GetMain()
            : base("main.json")
        {
        }

        public GetMain(string filename)
            : base(filename)
        {
        }
    }
}
