/*
 * Represents a timed event at a map location by wrapping a Station with start and end times. It is
 * built either from ServerEventData, which creates a new Station from the event's name and point
 * with the TEST sound, or from an existing station, whose name it reuses. All fields are readonly.
 */
using System;
using Braravex.Engine.Map;
using Braravex.Unity.Engine.Audio;

namespace Braravex.DP {
	public class PolderEvent {
		private readonly Station station;
		private readonly DateTime startTime;
		private readonly DateTime endTime;
		private readonly string name;
		
		public PolderEvent(ServerEventData eventData) {
            station = new Station(eventData.Name, eventData.GeoPoint, new SoundClip(SoundResourceLibrary.TEST, null));
			startTime = eventData.StartTime;
			endTime = eventData.EndTime;
			name = eventData.Name;
		}
		
		public PolderEvent(Station station, DateTime startTime, DateTime endTime) {
			this.station = station;
			this.startTime = startTime;
			this.endTime = endTime;
			name = station.Name;
		}
		
		public DateTime StartTime { get {
			return startTime;
		} }
		public DateTime EndTime { get {
			return endTime;
		} }
		public string Name { get {
			return name;
		} }
		public GeoPoint Location { get {
			return station.GeoPoint;
		} }
		/// <summary>
		/// Nothing enforces the order of the two times, so this is negative when the end is before
		/// the start.
		/// </summary>
		public TimeSpan Duration { get {
			return endTime - startTime;
		} }
		public Station Station { get {
			return station;
		} }
		
		public override string ToString()
		{
			return string.Format("[PolderEvent: station={0}, startTime={1}, endTime={2}, name={3}]", station, startTime, endTime, name);
		}
	}
}
