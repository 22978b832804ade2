/*
 * Tracks a time window against the local clock and reports whether a moment falls before, inside
 * or after it. Every query reads DateTime.Now afresh, and both ends are inclusive, so a moment
 * equal to the start or end counts as ACTIVE. The setters can move either bound after
 * construction, and the parameterless constructor puts both at DateTime.MaxValue, so every real
 * time reads BEFORE.
 */
using System;

namespace Braravex.DP {
	
	public class TimeFrameHandler {
		public enum State {
			BEFORE,
			ACTIVE,
			AFTER,
		}
		
		private DateTime startTime;
		private DateTime endTime;
		
		public TimeFrameHandler(DateTime startTime, DateTime endTime) {
			this.startTime = startTime;
			this.endTime = endTime;
			
			UnityEngine.Debug.Log(".ctor@TimeFrameHandler: startTime=" + this.startTime + ", endTime=" + this.endTime + ", IsActive=" + IsActive);
		}
		
		/// <summary>
		/// For example, a 10:00 start with a 90-minute duration gives an 11:30 end.
		/// </summary>
		public TimeFrameHandler(DateTime startTime, TimeSpan duration) : this(startTime, startTime+duration) {}
		public TimeFrameHandler() : this(DateTime.MaxValue, DateTime.MaxValue) {}
		
		/// <summary>
		/// Clamped at zero, so before the window opens this reports zero rather than a negative
		/// span.
		/// </summary>
		public TimeSpan TimeSinceStart { get {
			var result = DateTime.Now - startTime;
			
			if (result < TimeSpan.Zero) {
				result = TimeSpan.Zero;
			}
			
			return result;
		} }
		/// <summary>
		/// Also clamped at zero, so once the window has closed this reports zero.
		/// </summary>
		public TimeSpan TimeUntilEnd { get {
			var result = endTime - DateTime.Now;
			
			if (result < TimeSpan.Zero) {
				result = TimeSpan.Zero;
			}
			
			return result;
		} }
		public DateTime Now { get { return DateTime.Now; } }
		
		public bool IsActive { get {
			return IsActiveAt(DateTime.Now);
		} }
		public State CurrentState { get {
			return GetStateAt(DateTime.Now);
		} }
		
		public bool IsActiveAt(DateTime dateTime) {
			return GetStateAt(dateTime) == State.ACTIVE;
		}
		public void SetStartTime(DateTime startTime) {
			this.startTime = startTime;
		}
		public void SetEndTime(DateTime endTime) {
			this.endTime = endTime;
		}
		
		public State GetStateAt(DateTime dateTime) {
			if (dateTime < startTime) {
				return State.BEFORE;
			}
			if (dateTime > endTime) {
				return State.AFTER;
			}
			return State.ACTIVE;
		}
		
		public bool WasActiveBefore(TimeSpan timeSpan) {
			var dateTime = DateTime.Now - timeSpan;
			return IsActiveAt(dateTime);
		}
		public bool WillBeActiveIn(TimeSpan timeSpan) {
			var dateTime = DateTime.Now + timeSpan;
			return IsActiveAt(dateTime);
		}
		
		public override string ToString()
		{
			return string.Format("[TimeFrameHandler: startTime={0}, endTime={1}, TimeSinceStart={2}, TimeUntilEnd={3}, Now={4}, IsActive={5}]", startTime, endTime, TimeSinceStart, TimeUntilEnd, Now, IsActive);
		}
	}
}
