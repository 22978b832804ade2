/*
 * Tracks where the player stands relative to a timed event by combining the event's time window
 * with the GPS position. A Stateless state machine moves from PRE_EVENT through
 * DURING_EVENT_NOT_AT_LOCATION and DURING_EVENT_AT_LOCATION to POST_EVENT. It is driven by
 * UpdateState, which reads TimeFrameHandler and the radius check. GPS updates flow into
 * OnGPSPositionUpdated, which keeps isInEventRadius current and raises the enter and exit events.
 * Both timers advance only when the owner calls Update, and SetEvent supplies the event that all
 * checks measure against.
 */
using Braravex.Engine.Map;
using Braravex.Utility.EventSystems;
using Stateless;
using Debug = UnityEngine.Debug;

namespace Braravex.DP
{
    public class PlayerStateHandler
    {
        public delegate void PlayerStateChangeHandler(State state);
        public delegate void EventRadiusUpdateHandler();
        public delegate void LocationChangeHandler(GeoPoint geoPoint);

        public event PlayerStateChangeHandler OnEnterState;
        public event PlayerStateChangeHandler OnExitState;
        public event EventRadiusUpdateHandler OnEnterEventRadius;
        public event EventRadiusUpdateHandler OnExitEventRadius;
		public event LocationChangeHandler OnUpdateLocation;
		public event LocationChangeHandler OnUpdateEventStartLocation;
		public event LocationChangeHandler OnUpdateEventEndLocation;

        private const double DEFAULT_GPS_LOCATION_LONGITUDE = 0d;
        private const double DEFAULT_GPS_LOCATION_LATITUDE = 0d;

        private const double DEFAULT_EVENT_LOCATION_LONGITUDE = 100d;
        private const double DEFAULT_EVENT_LOCATION_LATITUDE = 100d;

        protected readonly GPSLocationProvider gpsLocationProvider;
        protected readonly TimeFrameHandler timeFrameHandler;
        protected readonly StateMachine<State, Trigger> stateMachine;

        protected PolderEvent currentEvent;
        protected GeoPoint targetPoint;
        protected ActionTimer stateUpdateTimer;

        private readonly float maxDistanceToEventKm;

        /// <summary>
        /// Starts false. If the first check finds the player inside, OnEnterEventRadius is raised;
        /// if the first check finds the player outside, nothing is raised.
        /// </summary>
        private bool isInEventRadius;

        public PlayerStateHandler(float stateUpdateInterval, float GpsUpdateInterval, float GpsDesiredAccuracyMeters, float maxDistanceToEventKm, bool useFixLocation)
        {
            // POST_EVENT has no Permit, so it is the final state. DURING_EVENT_AT_LOCATION can
            // only end, and PRE_EVENT can jump straight to POST_EVENT without ever being inside
            // the event.
            stateMachine = new StateMachine<State, Trigger>(State.PRE_EVENT);
            stateMachine.Configure(State.PRE_EVENT)
                .Permit(Trigger.ON_EVENT_STARTED, State.DURING_EVENT_NOT_AT_LOCATION)
                .Permit(Trigger.ON_EVENT_ENDED, State.POST_EVENT);
            stateMachine.Configure(State.DURING_EVENT_NOT_AT_LOCATION)
                .Permit(Trigger.ON_LOCATION_REACHED, State.DURING_EVENT_AT_LOCATION)
                .Permit(Trigger.ON_EVENT_ENDED, State.POST_EVENT);
            stateMachine.Configure(State.DURING_EVENT_AT_LOCATION)
                .Permit(Trigger.ON_EVENT_ENDED, State.POST_EVENT);
            // On every transition, OnExitState fires for the source state before OnEnterState
            // fires for the destination.
            stateMachine.OnTransitioned(OnTransition);   

            this.maxDistanceToEventKm = maxDistanceToEventKm;

            // The provider is built before this class subscribes to it, so its construction-time
            // location event reaches no handler here; the first radius check comes from the
            // UpdateState call below.
            gpsLocationProvider = new GPSLocationProvider(GpsUpdateInterval, GpsDesiredAccuracyMeters, new GeoPoint(DEFAULT_GPS_LOCATION_LONGITUDE, DEFAULT_GPS_LOCATION_LATITUDE), useFixLocation);
            gpsLocationProvider.OnUpdateLocation += OnGPSPositionUpdated;

            timeFrameHandler = new TimeFrameHandler();

            stateUpdateTimer = new ActionTimer();
            stateUpdateTimer.Fire(UpdateState, stateUpdateInterval);
            // Evaluates state and radius right away instead of waiting for the timer to fire
            // first. No event is set yet at this point, so the radius is measured against the
            // default event location.
            UpdateState();
        }


        public bool IsInEventRadius
        {
            get
            {
                return isInEventRadius;
            }
        }

        public State CurrentState
        {
            get
            {
                // Every read writes a log line, so polling this each frame fills the log.
                Debug.Log("CurrentState@PlayerStateHandler: " + stateMachine.State);
                return stateMachine.State;
            }
        }

        public GeoPoint CurrentPlayerLocation
        {
            get
            {
                return gpsLocationProvider.CurrentGeoPoint;
            }
        }

        public double DistanceKMPlayerEventLocation
        {
            get
            {
                // Measures to the event's start location, or to the default point while no event
                // is set; targetPoint plays no part in this distance.
                return CurrentPlayerLocation.GetDistanceKm(EventStartLocation);
            }
        }

        private GeoPoint EventStartLocation
        {
            get
            {
                if (currentEvent == null) return new GeoPoint(DEFAULT_EVENT_LOCATION_LONGITUDE, DEFAULT_EVENT_LOCATION_LATITUDE);
                return currentEvent.Location;
            }
        }

        public void SetLocationServiceEnabled(bool enabled)
        {
            gpsLocationProvider.SetActive(enabled);
        }

        /// <summary>
        /// targetPoint is stored only to be passed to OnUpdateEventEndLocation; the radius test
        /// uses the event's own Location. The time window is replaced, but the state machine is not
        /// reset, so once it reaches POST_EVENT a new event cannot change the state again.
        /// </summary>
        public void SetEvent(PolderEvent polderEvent, GeoPoint targetPoint)
        {
            this.currentEvent = polderEvent;
            this.targetPoint = targetPoint;
            timeFrameHandler.SetStartTime(polderEvent.StartTime);
            timeFrameHandler.SetEndTime(polderEvent.EndTime);

            Debug.Log("SetEvent@PlayerStateHandler: " + polderEvent.ToString());
            Debug.Log(timeFrameHandler.ToString());

			if (OnUpdateEventStartLocation != null)
				OnUpdateEventStartLocation(currentEvent.Location);
			if (OnUpdateEventEndLocation != null)
				OnUpdateEventEndLocation(targetPoint);
        }

        public virtual void Update()
        {
            gpsLocationProvider.Update();
            stateUpdateTimer.Update();
        }

        public virtual void OnUIInitialized()
        {
        }

        private void OnGPSPositionUpdated(GeoPoint geoPoint)
        {
            if (OnUpdateLocation != null)
                OnUpdateLocation(geoPoint);

            // The bound is inclusive: with maxDistanceToEventKm at 0.05, a player exactly 0.05 km
            // away counts as inside.
            bool isInEventLocation = EventStartLocation.GetDistanceKm(geoPoint) <= maxDistanceToEventKm;
            // The enter and exit events fire only when the inside/outside result changes, not on
            // every GPS update.
            if (isInEventLocation != isInEventRadius)
            {
                isInEventRadius = isInEventLocation;
                if (isInEventRadius && OnEnterEventRadius != null)
                {
                    OnEnterEventRadius();
                }
                else if (!isInEventRadius && OnExitEventRadius != null)
                {
                    OnExitEventRadius();
                }
            }
        }

        private void UpdateState()
        {
            var newTimeState = timeFrameHandler.CurrentState;
            // The ended check runs before the started check, so a window that has already closed
            // takes PRE_EVENT straight to POST_EVENT. The CanFire guards stop Stateless from
            // throwing on triggers that the current state does not permit.
            if (newTimeState == TimeFrameHandler.State.AFTER && stateMachine.CanFire(Trigger.ON_EVENT_ENDED))
            {
                stateMachine.Fire(Trigger.ON_EVENT_ENDED);
            }
            // When the window is ACTIVE and the state is PRE_EVENT, this same call can go on below
            // to reach DURING_EVENT_AT_LOCATION.
            if (newTimeState == TimeFrameHandler.State.ACTIVE && stateMachine.CanFire(Trigger.ON_EVENT_STARTED))
            {
                stateMachine.Fire(Trigger.ON_EVENT_STARTED);
            }

            // Re-runs the radius check with the last known point, so isInEventRadius stays current
            // even if no GPS update has arrived since SetEvent.
            OnGPSPositionUpdated(gpsLocationProvider.CurrentGeoPoint);
            // ON_LOCATION_REACHED is permitted only from DURING_EVENT_NOT_AT_LOCATION, so over
            // this handler's life the station is activated at most once, right after the
            // transition.
            if (IsInEventRadius && stateMachine.CanFire(Trigger.ON_LOCATION_REACHED))
            {
                stateMachine.Fire(Trigger.ON_LOCATION_REACHED);
                currentEvent.Station.Activate();
            }
        }

        private void OnTransition(StateMachine<State, Trigger>.Transition transition)
        {
            if (OnExitState != null)
            {
                OnExitState(transition.Source);
            }
            if (OnEnterState != null)
            {
                OnEnterState(transition.Destination);
            }
            Debug.Log("OnTransition@PlayerStateHandler: " + transition.Source + " -> " + transition.Destination + ": " + transition.Trigger);
        }

        public enum State
        {
            PRE_EVENT,
            DURING_EVENT_NOT_AT_LOCATION,
            DURING_EVENT_AT_LOCATION,
            POST_EVENT
        }

        public enum Trigger
        {
            ON_EVENT_ENDED,
            ON_EVENT_STARTED,
            ON_LOCATION_REACHED
        }
    }
}
