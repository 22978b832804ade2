/*
 * Requests a DPEvent by name; for example, the event name "intro" gives the path
 * "/events/intro.json".
 */
using Braravex.DP.AudioQuestSystem;
using Braravex.Engine.Networking;

namespace Braravex.DP.Networking
{
    public class GetEvent : GetRequest<DPEvent>
    {
        public GetEvent(string eventName)
            : base("/events/" + eventName + ".json")
        {
        }
    }
}
