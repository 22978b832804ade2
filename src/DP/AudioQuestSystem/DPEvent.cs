/*
 * Holds one event's location, its audio quests and its availability window. The constructor takes
 * start and end as epoch milliseconds, converts them to local time and wraps them in a
 * TimeFrameHandler. The control system uses that handler's IsActive when picking the nearest
 * event.
 */
using System;
using System.Collections.Generic;
using Braravex.Engine.Map;
using Braravex.Extensions;

namespace Braravex.DP.AudioQuestSystem
{
	public class DPEvent
	{
		public GeoPoint geoPoint { get; private set; }
		public IList<AudioQuest> audio_quests { get; private set; }
		public TimeFrameHandler timeFrameHandler { get; private set; }

		public DPEvent(long time_start, long time_end, GeoPoint geoPoint, IList<AudioQuest> audio_quests)
		{
			DateTime availableFromDateTime = EpochTime.DateTimeFromMilliseconds(time_start).ToLocalTime();
			DateTime availableUntilDateTime = EpochTime.DateTimeFromMilliseconds(time_end).ToLocalTime();

			timeFrameHandler = new TimeFrameHandler(availableFromDateTime, availableUntilDateTime);

			this.geoPoint = geoPoint;
			this.audio_quests = audio_quests;
		}

		public override string ToString()
		{
			return string.Format("[DPEvent: timeFrameHandler={0}, geoPoint={1}, audio_quests={2}]", timeFrameHandler, geoPoint, audio_quests.ToString(","));
		}
	}
}
