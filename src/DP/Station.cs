/*
 * Models a map stop that moves one way through UNVISITED, ACTIVE and COMPLETED using a Stateless
 * state machine that logs each transition. Activate and Complete fire the triggers. The only
 * permitted moves are UNVISITED to ACTIVE and ACTIVE to COMPLETED, so calling them out of order
 * makes Stateless throw.
 */
using Braravex.Engine.Map;
using Braravex.Unity.Engine.Audio;

using Stateless;

using UnityEngine;

namespace Braravex.DP {
	public class Station {
		public enum State {
			UNVISITED,
			ACTIVE,
			COMPLETED,
		}
		
		public enum Trigger {
			ON_ACTIVATE,
			ON_COMPLETE,
		}
		
		private readonly GeoPoint geoPoint;
		private readonly SoundClip soundClip;
		private readonly string onActivateText;
		private readonly string onCompleteText;
		private readonly string name;
		
		private StateMachine<State, Trigger> stateMachine;
		
		public Station (string name, GeoPoint geoPoint, SoundClip soundClip) {
			stateMachine = new StateMachine<State, Trigger>(State.UNVISITED);
			stateMachine.Configure(State.UNVISITED)
				.Permit(Trigger.ON_ACTIVATE, State.ACTIVE);
			stateMachine.Configure(State.ACTIVE)
				.Permit(Trigger.ON_COMPLETE, State.COMPLETED);
			
			stateMachine.OnTransitioned(OnTransition);
			
			this.geoPoint = geoPoint;
			this.soundClip = soundClip;
			this.name = name;
		}
		
		public State CurrentState { get {
			return stateMachine.State;
		} }
		
		public GeoPoint GeoPoint { get {
			return geoPoint;
		} }
		
		public string Name { get {
			return name;
		} }
		
		/// <summary>
		/// Valid only from UNVISITED; a second call throws because ACTIVE permits only ON_COMPLETE.
		/// </summary>
		public void Activate() {
				stateMachine.Fire(Trigger.ON_ACTIVATE);
		}
		
		/// <summary>
		/// Valid only after Activate; calling it on an UNVISITED station throws.
		/// </summary>
		public void Complete() {
				stateMachine.Fire(Trigger.ON_COMPLETE);
		}
		
		private void OnTransition(StateMachine<State, Trigger>.Transition transition) {
			Debug.Log ( "OnTransition@Station: " + transition.Source + " -> " + transition.Destination + ": " + transition.Trigger );
		}
		
		public override string ToString()
		{
			return string.Format("[Station: geoPoint={0}, name={1}]", geoPoint, name);
		}
	}
}
