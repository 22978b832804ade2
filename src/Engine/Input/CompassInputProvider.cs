/*
 * Samples the device compass at a fixed interval, by default every 100 ms, and smooths the
 * readings. True heading goes into Bearing and magnetic heading goes into Heading, each through
 * its own AngleMovingAverage. The owner must call Tick every frame; Tick passes the frame time in
 * milliseconds to a Ticker, whose OnTick runs HandleOnCompassUpdateTick. That handler assigns both
 * protected setters, and each setter adds one sample and raises its event with the new average.
 */
using System;
using Braravex.Engine.PluginExtensions.Clifton;
using Braravex.Extensions;
using UnityEngine;

namespace Braravex.Engine.Input
{
    public class CompassInputProvider : ISystem, ITickable, ITickableSystem
    {
        private const double DEFAULT_TICK_RATE_MS = 100d;
        private const int DEFAULT_SAMPLE_COUNT = 1;

        public event Action<float> OnBearingUpdated;
        public event Action<float> OnHeadingUpdated;

        private readonly AngleMovingAverage averageBearing;
        private readonly AngleMovingAverage averageHeading;

        private readonly Ticker ticker;

        public CompassInputProvider()
            : this(DEFAULT_TICK_RATE_MS, DEFAULT_SAMPLE_COUNT)
        {
        }

        public CompassInputProvider (double tickRateMs)
            : this(tickRateMs, DEFAULT_SAMPLE_COUNT)
        {
        }

        public CompassInputProvider (int sampleCount)
            : this(DEFAULT_TICK_RATE_MS, sampleCount)
        {
        }

        public CompassInputProvider (double tickRateMs, int sampleCount)
        {
            ticker = new Ticker(tickRateMs, false, null);
            ticker.OnTick += HandleOnCompassUpdateTick;

            averageBearing = new AngleMovingAverage(sampleCount);
            averageHeading = new AngleMovingAverage(sampleCount);
            
            // Enabled here so Unity is already reading the compass when the first tick samples it.
            UnityEngine.Input.compass.enabled = true;
        }

        public float Bearing
        {
            get
            {
                // Until the first tick there are no samples, so 0 is returned instead of an
                // average.
                if (averageBearing.SampleCount == 0) 
                {
                    return 0f;
                }

                return (float)averageBearing.AverageDeg;
            }
            protected set
            {
                var unorientedBearing = value.Wrap(0f, 360f);
            
                averageBearing.AddSampleDeg(unorientedBearing);

                if (OnBearingUpdated != null)
                {
                    // Subscribers get the smoothed value read back through the getter, not the raw
                    // reading just added.
                    OnBearingUpdated(Bearing);
                }
            }
        }

        public float Heading
        {
            get
            {
                if (averageHeading.SampleCount == 0) 
                {
                    return 0f;
                }

                return (float)averageHeading.AverageDeg;
            }
            protected set
            {
                var unorientedBearing = value.Wrap(0f, 360f);
            
                averageHeading.AddSampleDeg(unorientedBearing);

                if (OnHeadingUpdated != null)
                {
                    OnHeadingUpdated(Heading);
                }
            }
        }

        protected virtual void HandleOnCompassUpdateTick (Ticker ticker)
        {
            var trueHeading = UnityEngine.Input.compass.trueHeading;
            var magneticHeading = UnityEngine.Input.compass.magneticHeading;

            Bearing = trueHeading;
            Heading = magneticHeading;
        }

        public virtual void Tick()
        {
            // deltaTime is in seconds while the tick rate is in milliseconds, so a 0.016 s frame
            // advances the Ticker by 16 ms.
            ticker.Update(UnityEngine.Time.deltaTime * 1000f);
        }

        public void Initialize()
        {
        }

        public void Reset()
        {
        }
    }
}
