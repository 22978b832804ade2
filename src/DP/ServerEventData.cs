using System;
using Braravex.Engine.Map;

namespace Braravex.DP
{
	/// <summary>
	/// An event as the server describes it; PolderEvent builds its station and times from it.
	/// </summary>
	public class ServerEventData
	{
		public string Name { get; set; }
		public GeoPoint GeoPoint { get; set; }
		public DateTime StartTime { get; set; }
		public DateTime EndTime { get; set; }
	}
}
