/*
 * Supplies the player's current geographic point, taken either from the device's location service
 * or from a fixed point. The constructor picks the source once: on a mobile platform without fixed
 * mode it reads Input.location, and otherwise it starts from the fallback point. On both paths a
 * timer publishes the point through OnUpdateLocation. That timer only advances when Update is
 * called, so the owner must call Update every frame.
 */
using Braravex.Engine.Map;
using Braravex.Utility.EventSystems;
using UnityEngine;

namespace Braravex.DP
{
    public class GPSLocationProvider
    {
        public delegate void GeoPointHandler(GeoPoint geoPoint);
        public event GeoPointHandler OnUpdateLocation;
        public GeoPoint CurrentGeoPoint
        {
            get
            {
                return currentGeoPoint;
            }
        }
        private readonly ActionTimer updateTimer;
        private readonly bool useFixLocation;

        private GeoPoint currentGeoPoint;

        public float HorizontalAccuracy
        {
            get
            {
                return currentGeoPoint.Accuracy;
            }
        }

        public double CurrentTimeStamp
        {
            get
            {
                return currentGeoPoint.TimeStamp;
            }
        }

        public System.DateTime CurrentDateTime
        {
            get
            {
                return currentGeoPoint.DateTime;
            }
        }

        /// <summary>
        /// desiredAccuracyMeters reaches the location service only on the device path; in the
        /// editor or in fixed mode it is not used.
        /// </summary>
        public GPSLocationProvider(float updateInterval, float desiredAccuracyMeters, GeoPoint fallbackGeoPoint, bool useFixLocation = false)
        {
            Input.location.Start();
            this.useFixLocation = useFixLocation;

            updateTimer = new ActionTimer();

            if (!this.useFixLocation && Application.isMobilePlatform)
            {
                Input.location.Start(desiredAccuracyMeters);
                currentGeoPoint = new GeoPoint(Input.location.lastData);
                updateTimer.Fire(UpdateLocation, updateInterval);
            }
            else
            {
                currentGeoPoint = fallbackGeoPoint;
                // The lambda reads the field when the timer fires, not when the lambda is created,
                // so a point set later through UpdateFixLocation is the one that gets published.
                updateTimer.Fire(() => { UpdateFixLocation(currentGeoPoint);}, updateInterval);
            }

            if (OnUpdateLocation != null)
            {
                OnUpdateLocation(currentGeoPoint);
            }
        }

        public void Update()
        {
            updateTimer.Update();
        }

        /// <summary>
        /// Starts or stops only Unity's location service; the timer and the source chosen in the
        /// constructor stay as they are.
        /// </summary>
        public void SetActive(bool active)
        {
            if (active)
            {
                Input.location.Start();
            }
            else
            {
                Input.location.Stop();
            }
            Debug.Log("GPSLocationProvider New State: " + Input.location.status);
        }

        public double GetDistanceKm(GeoPoint other)
        {
            return currentGeoPoint.GetDistanceKm(other);
        }

        /// <summary>
        /// Replaces the point and raises OnUpdateLocation at once, without waiting for the timer;
        /// on the device path, the next UpdateLocation overwrites it with lastData.
        /// </summary>
        public void UpdateFixLocation(GeoPoint geoPoint)
        {
            currentGeoPoint = geoPoint;
            if (OnUpdateLocation != null)
            {
                OnUpdateLocation(currentGeoPoint);
            }
        }

        private void UpdateLocation()
        {
            // The LocationInfo constructor of GeoPoint converts Unity's timestamp in seconds to
            // milliseconds.
            currentGeoPoint = new GeoPoint(Input.location.lastData);
            if (OnUpdateLocation != null)
            {
                OnUpdateLocation(currentGeoPoint);
            }
        }
    }
}
