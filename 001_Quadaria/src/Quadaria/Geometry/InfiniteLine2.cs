/*
 * Represents a 2D line in slope-intercept form, y = Slope·x + Intercept, given directly or derived
 * from two points on it.
 */
using Quadaria.Utilities;

namespace Quadaria.Geometry
{
    public class InfiniteLine2
    {
        public InfiniteLine2(double slope, double intercept)
        {
            Slope = slope;
            Intercept = intercept;
        }

        /// <summary>
        /// Example: (1, 1) and (3, 5) give slope 2 and intercept 1 − 2·1 = −1.
        /// </summary>
        public InfiniteLine2(Point2 p1, Point2 p2)
        {
            Slope = (p2.Y - p1.Y)/(p2.X - p1.X);
            Intercept = p1.Y - ((p2.Y-p1.Y)/(p2.X-p1.X)*p1.X);
        }

        public InfiniteLine2(double x1, double y1, double x2, double y2)
        {
            Slope = (y2 - y1) / (x2 - x1);
            Intercept = y1 - ((y2 - y1) / (x2 - x1)) * x1;
        }

        public double Slope { get; set; }
        public double Intercept { get; set; }
    }
}
