using System;
using System.Collections.Generic;

namespace Braravex.Engine.PluginExtensions.Clifton
{
    /// <summary>
    /// Circular mean of the last N angles, so 350 and 10 average to 0, not 180.
    /// </summary>
    public class AngleMovingAverage
    {
        private readonly int maxSamples;
        private readonly Queue<double> samples = new Queue<double>();
        private double sinSum;
        private double cosSum;

        public AngleMovingAverage(int sampleCount)
        {
            maxSamples = sampleCount;
        }

        /// <summary>
        /// Number of samples held, at most the count given to the constructor.
        /// </summary>
        public int SampleCount
        {
            get { return samples.Count; }
        }

        /// <summary>
        /// Mean of the held samples in degrees, 0 to 360.
        /// </summary>
        public double AverageDeg
        {
            get
            {
                double deg = Math.Atan2(sinSum, cosSum) * 180d / Math.PI;
                return deg < 0d ? deg + 360d : deg;
            }
        }

        public void AddSampleDeg(double degrees)
        {
            double rad = degrees * Math.PI / 180d;
            samples.Enqueue(rad);
            sinSum += Math.Sin(rad);
            cosSum += Math.Cos(rad);
            if (samples.Count > maxSamples)
            {
                double old = samples.Dequeue();
                sinSum -= Math.Sin(old);
                cosSum -= Math.Cos(old);
            }
        }
    }
}
