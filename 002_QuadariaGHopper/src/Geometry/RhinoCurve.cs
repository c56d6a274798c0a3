using System;
using System.Xml.Serialization;
using Quadaria.Geometry;

namespace Quadaria.GHopper.Geometry
{
    /// <summary>
    /// Represents a curve object using Rhino Common Curve functionality.
    /// </summary>
    public class RhinoCurve : ICurve
    {
        /// <summary>
        /// the underlying Rhino Common curve object.
        /// </summary>
        [NonSerialized, Newtonsoft.Json.JsonIgnore]
        private Rhino.Geometry.Curve curve;

        /// <summary>
        /// Constructor setting up the wrapper class based on the Rhino Common curve.
        /// </summary>
        /// <param name="curve">the Rhino Common curve object.</param>
        public RhinoCurve(Rhino.Geometry.Curve curve)
        {
            // Null is rejected here so every member below can call curve directly. The field is
            // skipped by JSON serialization.
            this.curve = curve ?? throw new ArgumentNullException(nameof(curve));
        }

        /// <summary>
        /// The underlying Rhino Common curve object.
        /// </summary>
        public Rhino.Geometry.Curve Curve { get => curve; }

        /// <summary>
        /// Gets the end point of this curve.
        /// </summary>
        public Point3 PointAtEnd
            => ToSynoRo.Convert(curve.PointAtEnd);

        /// <summary>
        /// Gets the start point of this curve.
        /// </summary>
        public Point3 PointAtStart
            => ToSynoRo.Convert(curve.PointAtStart);

        /// <summary>
        /// Gets a value indicating whether or not a curve is closed.
        /// </summary>
        public bool IsClosed => curve.IsClosed;

        /// <summary>
        /// Gets or sets the domain of this curve.
        /// </summary>
        public IInterval Domain
        {
            // The cast throws InvalidCastException if the converted value does not implement
            // IInterval.
            get => (IInterval)ToSynoRo.Convert(curve.Domain);
            // This changes the shared Rhino curve in place, for every holder of Curve. The shape
            // stays the same and only the parameters are rescaled. Example: with domain [0,1] set
            // to [0,10], the point that was at t=0.5 is at t=5. A null value throws
            // NullReferenceException.
            set => curve.Domain = new Rhino.Geometry.Interval(value.T0, value.T1);
        }

        /// <summary>
        /// Retrieves the location of a point along a curve at a parameter.
        /// </summary>
        /// <param name="t">A curve parameter.</param>
        /// <returns>A point on this curve.</returns>
        public Point3 PointAt(double t)
            => ToSynoRo.Convert(curve.PointAt(t));

        /// <summary>
        /// Returns the unit-length tangent vector of the curve, 
        /// if the tangent is unique and continuous at the parameter.
        /// </summary>
        /// <param name="t">Parameter to be evaluated.</param>
        /// <returns>A <see cref="Vector3"/> with length of one unit on success.</returns>
        public Vector3 TangentAt(double t)
            => ToSynoRo.Convert(curve.TangentAt(t));

        /// <summary>
        /// Finds the specified discontinuity on the curve.
        /// </summary>
        /// <param name="continuityType">continuity type to test for.</param>
        /// <param name="t0">Start value for the search parameter. Note, t0 is not necessarily evaluated on input.</param>
        /// <param name="t1">End value for the search parameter. Note, t1 is not necessarily evaluated on input.</param>
        /// <param name="t">If a discontinuity is found, t is set to the parameter after to the discontinuity.</param>
        /// <returns></returns>
        public bool GetNextDiscontinuity(Continuity3 continuityType, double t0, double t1, out double t)
        {
            // t0 and t1 are passed on in the given order. t is only meaningful when true is
            // returned.
            return curve.GetNextDiscontinuity((Rhino.Geometry.Continuity)continuityType, t0, t1, out t);
        }

        /// <summary>
        /// Retrieves the unit-length curvature vector of the curve at a specified parameter.
        /// </summary>
        /// <param name="t">The parameter to evaluate.</param>
        /// <returns>A <see cref="Vector3"/> with the curvature.</returns>
        public Vector3 CurvatureAt(double t)
            => ToSynoRo.Convert(curve.CurvatureAt(t));

        /// <summary>
        /// Determines, to within RhinoMath.ZeroTolerance, if a value is included in the domain of this curve.
        /// </summary>
        /// <param name="t">A parameter.</param>
        /// <returns>True, if the parameter is in the domain, otherwise false.</returns>
        public bool IncludesParameter(double t)
        {
            // This checks against the current Domain, so after the setter above the accepted range
            // moves with it.
            return curve.Domain.IncludesParameter(t);
        }

        /// <summary>
        /// Gets the bounding box of this geometry.
        /// </summary>
        /// <param name="accurate">
        /// If true, the bounding box is as exact as possible.
        /// If false, the bounding box may be expanded to contain the exact box.
        /// </param>
        /// <returns>A new bounding box.</returns>
        public BoundingBox3 GetBoundingBox(bool accurate)
        {
            // The upcast to GeometryBase cannot fail. The box is aligned to the world axes, and
            // with accurate false it may be larger than the curve.
            return ToSynoRo.Convert(((Rhino.Geometry.GeometryBase)this.curve).GetBoundingBox(accurate));
        }

        /// <summary>
        /// Test a curve to see if it contains a test point within a tolerance.
        /// </summary>
        /// <param name="testPoint">The Point to test for containment.</param>
        /// <param name="plane">The plane that defines the space where containment 
        /// is measured.</param>
        /// <param name="tolerance">Include 2 * tolerance.</param>
        /// <returns>Returns containment status.</returns>
        public PointContainment3 Contains(Point3 testPoint, Plane3 plane, double tolerance)
        {
            // Both the point and the plane are converted to Rhino types. Inside and outside only
            // mean something for a closed curve, so IsClosed can be checked first.
            return (PointContainment3)this.curve.Contains(ToRhino.Convert(testPoint), ToRhino.Convert(plane), tolerance);
        }

        /// <summary>
        /// Divides the curve into segments of a given length.
        /// </summary>
        /// <param name="segmentLength">The length of each segment.</param>
        /// <param name="includeEnds">If true, the parameters of the curve ends are included.</param>
        /// <returns>An array of parameters or null if no segments could be found.</returns>
        public double[] DivideByLength(double segmentLength, bool includeEnds)
        {
            // A null result is returned as it is, so callers must check for null before indexing.
            return this.curve.DivideByLength(segmentLength,includeEnds);
        }
    }
}
