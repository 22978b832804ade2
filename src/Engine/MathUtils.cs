/*
 * Circumference as 2πr; a radius of 1 gives about 6.283.
 */
using System;

namespace Braravex.Engine
{
    public static class MathUtils
    {
        public static double GetCircleCircumference(double radius)
        {
            return 2d * Math.PI * radius;
        }
    }
}
