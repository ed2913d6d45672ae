/*
 * Holds the four points of a cubic Bezier segment and estimates the segment's arc length. It
 * samples the curve at evenly spaced parameter values and adds up the straight chords between
 * neighbouring samples.
 */
using System;

namespace Ralsaren.Droid.UI.Controls
{
    /// <summary>
    /// A cubic Bezier curve between two signature points.
    /// </summary>
    public class Bezier
    {
        public TimedPoint startPoint;
        public TimedPoint control1;
        public TimedPoint control2;
        public TimedPoint endPoint;

        public Bezier(TimedPoint startPoint, TimedPoint control1, TimedPoint control2, TimedPoint endPoint)
        {
            this.startPoint = startPoint;
            this.control1 = control1;
            this.control2 = control2;
            this.endPoint = endPoint;
        }

        /// <summary>
        /// The curve's length, as the sum of 10 straight segments along it.
        /// </summary>
        public float Length()
        {
            // Eleven samples at t = 0, 0.1, …, 1 give ten chords.
            const int steps = 10;
            float length = 0;
            double px = 0, py = 0;
            for (int i = 0; i <= steps; i++)
            {
                float t = (float)i / steps;
                double cx = Point(t, startPoint.X, control1.X, control2.X, endPoint.X);
                double cy = Point(t, startPoint.Y, control1.Y, control2.Y, endPoint.Y);
                // The first sample only seeds the previous point, so chords are added from the
                // second sample on.
                if (i > 0)
                {
                    double dx = cx - px;
                    double dy = cy - py;
                    length += (float)Math.Sqrt(dx * dx + dy * dy);
                }
                px = cx;
                py = cy;
            }
            return length;
        }

        /// <summary>
        /// Evaluates one coordinate of the cubic in Bernstein form. At t = 0.5 the four weights are
        /// 0.125, 0.375, 0.375 and 0.125, so the two control values count three times as much as
        /// the ends.
        /// </summary>
        private static double Point(float t, float start, float c1, float c2, float end)
        {
            double u = 1.0 - t;
            return start * u * u * u + 3.0 * c1 * u * u * t + 3.0 * c2 * u * t * t + end * t * t * t;
        }
    }
}
