/*
 * Describes a circular arc by a plane whose origin is the centre, a radius and an angle interval
 * in radians. StartPoint, EndPoint and MidPoint all come from PointAt, which passes cos(t)·R and
 * sin(t)·R to the plane as its two in-plane coordinates.
 */
using System;
using Quadaria.Utilities;
using System.Security.Permissions;
using System.Globalization;

namespace Quadaria.Geometry
{
    #region Arc
    public class Arc3
    {
        #region members
        private Plane3 _plane;
        private double _radius;
        Interval3 _angleDomain;
        #endregion
        #region properties
        /// Start point on the curve.
        public Point3 StartPoint
        {
            get
            {
                return this.PointAt(AngleDomain.T0);
            }
        }

        /// End point on the curve.
        public Point3 EndPoint
        {
            get
            {
                return this.PointAt(AngleDomain.T1);
            }
        }

        /// Midpoint on the curve.
        public Point3 MidPoint
        {
            get
            {
                return this.PointAt(AngleDomain.Mid);
            }
        }
        public Point3 Center
        {
            get { return _plane.Origin; }
            // Writes into the stored plane's origin, so Center and Plane.Origin are one and the
            // same value.
            set { _plane.Origin = value; }
        }
        public Plane3 Plane
        {
            get { return _plane; }
            set { _plane = value; }
        }
        public double Radius
        {
            get { return _radius; }
            set { _radius = value; }
        }
        public Interval3 AngleDomain
        {
            get { return _angleDomain; }
            set { _angleDomain = value; }
        }
        #endregion
        public Arc3(Plane3 plane, Point3 center, double radius, double angleRadians)
        {
            // The plane must be assigned before Center, because Center writes into the plane's
            // origin. Assigning the plane afterwards would replace the given centre with the input
            // plane's origin.
            Plane = new Plane3(plane);
            Center = center;
            Radius = radius;
            AngleDomain = new Interval3(0, angleRadians);
        }
        /// <summary>
        /// Example: R = 2 and t = π/2 give plane coordinates (0, 2). Here t is an absolute angle,
        /// not a fraction of AngleDomain.
        /// </summary>
        public Point3 PointAt(double t)
        {
            return Plane.PointAt
            (
              Math.Cos(t) * Radius,
              Math.Sin(t) * Radius
            );
        }

        public override string ToString()
        {
            return $"(Plane: {Plane.ToString()}; Radius: {Radius.ToString(CultureInfo.InvariantCulture)}; Angle domain: {AngleDomain.ToString()})";
        }
    }
    #endregion
}
