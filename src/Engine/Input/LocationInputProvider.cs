/*
 * Wraps the device location service and publishes a current position, a service status and an
 * is-located flag through events. SetGPSActive only starts or stops the service. A Ticker created
 * in Initialize and advanced from Tick polls the service every 1000 ms, copying its status and,
 * unless the position is locked, feeding non-zero readings into SetGPSPosition. SetGPSPosition is
 * where a position is stored, IsLocated refreshed and OnLocationUpdated raised, and subclasses can
 * call it directly. Two further tickers recheck the located flag and whether location is enabled
 * by the user.
 */
using System;
using Braravex.Engine.Map;
using UnityEngine;

namespace Braravex.Engine.Input
{
    
    public class LocationInputProvider : ISystem, ITickable, ITickableSystem
    {
        public event Action<GeoPoint> OnLocationUpdated;
        public event Action<LocationInputProvider, LocationServiceStatus> OnStatusChanged;
        public event Action<bool> OnIsLocatedChanged;

        /// <summary>
        /// Both values are passed to the device service on every Start call, accuracy first.
        /// </summary>
        private const float DEFAULT_DESIRED_ACCURACY_IN_METERS = 50;
        private const float DEFAULT_UPDATE_DISTANCE_IN_METERS = 5;
        /// <summary>
        /// A position older than this many seconds no longer counts as located.
        /// </summary>
        private const float DEFAULT_LOCATION_TIMEOUT_SECONDS = 60;
        private const bool DEFAULT_START_ACTIVE = false;
        /// <summary>
        /// Tick rates are in milliseconds; Tick converts frame time to match.
        /// </summary>
        private const int LOCATION_UPDATE_CHECK_TICKRATE = 1000;
        private const int IS_LOCATED_CHECK_TICKRATE = 1000;
        private const int IS_ENABLED_BY_USER_CHECK_TICKRATE = 3000;

        private readonly float desiredAccuracyInMeters;
        private readonly float updateDistanceInMeters;
        private Ticker locationUpdateCheckTicker;
        private GeoPoint currentLocation;
        /// <summary>
        /// When set, device readings and SetGPSPosition calls without ignoreLockPosition are
        /// dropped.
        /// </summary>
        private bool lockPosition;
        private bool isEnabledByUserFlag;
        /// <summary>
        /// Records the requested state even when the service is off, so UpdateIsEnabledByUser can
        /// restart it after the user re-enables location.
        /// </summary>
        private bool isGPSActive;
        private LocationServiceStatus status;
        private bool isLocated;

        #region Properties

        public virtual bool IsLocated
        {
            get { return isLocated; }
            // Events fire only on an actual change, so repeated polls with the same value stay
            // silent.
            protected set
            {
                if (isLocated == value)
                {
                    return;
                }

                isLocated = value;

                if (OnIsLocatedChanged != null)
                {
                    OnIsLocatedChanged(isLocated);
                }
            }
        }

        public LocationServiceStatus Status
        {
            get { return status; }
            protected set
            {
                if (status == value)
                {
                    return;
                }

                status = value;

                if (OnStatusChanged != null)
                {
                    OnStatusChanged(this, status);
                }
            }
        }

        public bool IsRunning
        {
            get
            {
                return Status == LocationServiceStatus.Running;
            }
        }

        public bool LockPosition
        {
            get { return this.lockPosition; }
        }

        public GeoPoint CurrentLocation
        {
            get
            {
                // With no stored point, a new GeoPoint is built from the device's last reading on
                // each call, so this getter does not return null.
                if (currentLocation == null)
                {
                    return new GeoPoint(UnityEngine.Input.location.lastData);
                }
                return currentLocation;
            }
        }

        #endregion

        #region Constructors

        public LocationInputProvider() : this(DEFAULT_DESIRED_ACCURACY_IN_METERS, DEFAULT_UPDATE_DISTANCE_IN_METERS, DEFAULT_START_ACTIVE)
        {
        }

        public LocationInputProvider(bool startActive)
            : this(DEFAULT_DESIRED_ACCURACY_IN_METERS, DEFAULT_UPDATE_DISTANCE_IN_METERS, startActive)
        {
        }

        public LocationInputProvider(float desiredAccuracyInMeters, float updateDistanceInMeters, bool startActive)
        {
            this.desiredAccuracyInMeters = desiredAccuracyInMeters;
            this.updateDistanceInMeters = updateDistanceInMeters;
            // Cached so UpdateIsEnabledByUser can detect the off-to-on change.
            isEnabledByUserFlag = UnityEngine.Input.location.isEnabledByUser;

            var ticker = new AutoTicker(IS_LOCATED_CHECK_TICKRATE, false);
            ticker.OnTick += (t) => UpdateIsLocated();

            var ticker2 = new AutoTicker(IS_ENABLED_BY_USER_CHECK_TICKRATE, false);
            ticker2.OnTick += (t) => UpdateIsEnabledByUser();

            // SetGPSActive is virtual, so a subclass override runs here, before that subclass's
            // constructor body.
            if (startActive)
            {
                SetGPSActive(true);
            }
        }

        #endregion

        #region Public

        public virtual void Tick()
        {
            // Initialize must have run first, since the ticker is created there; frame seconds
            // become milliseconds to match its 1000 ms rate.
            locationUpdateCheckTicker.Update(Time.deltaTime * 1000);
        }

        public virtual void Initialize()
        {
            locationUpdateCheckTicker = new Ticker(LOCATION_UPDATE_CHECK_TICKRATE, false);
            locationUpdateCheckTicker.OnTick += HandleOnLocationUpdateCheckTick;
        }

        public void Reset()
        {
        }


        /// <summary>
        /// Only starts or stops the device service. Status follows on the next once-per-second
        /// poll, so a stop is always passed on.
        /// </summary>
        public virtual void SetGPSActive(bool active)
        {
            isGPSActive = active;
            // A start request while already running is skipped, but the requested state is still
            // recorded above.
            if (active && IsRunning)
            {
                return;
            }
            
            if (active)
            {
                UnityEngine.Input.location.Start(desiredAccuracyInMeters, updateDistanceInMeters);
            }
            else
            {
                UnityEngine.Input.location.Stop();
            }
        }

        public void ToggleLockGPSPosition()
        {
            EnableLockGPSPosition(!lockPosition);
        }

        public void EnableLockGPSPosition(bool enabled)
        {
            lockPosition = enabled;

            // Re-publishes the stored field, which is null until SetGPSPosition has accepted a
            // point; unlocking publishes nothing.
            if (lockPosition && OnLocationUpdated != null)
            {
                OnLocationUpdated(currentLocation);
            }
        }

        public void SetGPSPosition(GeoPoint position, bool ignoreLockPosition = false)
        {
            if (position == null)
            {
                return;
            }

            // A call rejected by any of these guards changes nothing and raises no event.
            if (!ignoreLockPosition && lockPosition)
            {
                return;
            }

            if (currentLocation == position)
            {
                return;
            }

            currentLocation = position;

            // IsLocated is refreshed before listeners hear of the new point, so they see a current
            // flag.
            UpdateIsLocated();

            if (OnLocationUpdated != null)
            {
                OnLocationUpdated(currentLocation);
            }
        }

        #endregion

        #region Private

        private void HandleOnLocationUpdateCheckTick (Ticker ticker)
        {
            // Status is polled before the running check, so a stop reported by the device is still
            // passed on.
            UpdateStatus();

            if (!IsRunning)
            {
                return;
            }

            if (lockPosition)
            {
                return;
            }

            var locationInfo = UnityEngine.Input.location.lastData;
            
            // A reading with a zero timestamp, longitude or latitude is treated as no fix and
            // skipped.
            if (locationInfo.timestamp == 0 || locationInfo.longitude == 0 || locationInfo.latitude == 0)
            {
                return;
            }

            SetGPSPosition(new GeoPoint(locationInfo));
        }

        private void UpdateIsLocated()
        {
            // With the 60 second timeout, a point aged 59 seconds counts as located and one aged
            // 61 seconds does not; the 1000 ms ticker rechecks this even when no new points
            // arrive.
            IsLocated = IsRunning && CurrentLocation != null && CurrentLocation.Age < TimeSpan.FromSeconds (DEFAULT_LOCATION_TIMEOUT_SECONDS);
        }

        private void UpdateIsEnabledByUser()
        {
            // Only the off-to-on change restarts the service, and only while it is meant to be
            // active. The on-to-off change is just recorded.
            if (isEnabledByUserFlag)
            {
                if (!UnityEngine.Input.location.isEnabledByUser)
                {
                    isEnabledByUserFlag = false;
                }
                return;
            }

            if (!UnityEngine.Input.location.isEnabledByUser)
            {
                return;
            }
            
            isEnabledByUserFlag = true;
            if (isGPSActive)
            {
                UnityEngine.Input.location.Start(desiredAccuracyInMeters, updateDistanceInMeters);
            }
        }

        private void UpdateStatus ()
        {
            // Copies the device status straight through; the setter raises OnStatusChanged only
            // when the status differs.
            Status = UnityEngine.Input.location.status;
        }

        #endregion

    }
}
