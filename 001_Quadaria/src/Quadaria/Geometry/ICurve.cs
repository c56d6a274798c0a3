namespace Quadaria.Geometry

{
  /// <summary>
  /// Represents a curve in a 3-dimensional space.
  /// </summary>
  public interface ICurve
  {
    /// <summary>
    /// This is the ending end Point of the curve.
    /// </summary>
    Point3 PointAtEnd { get; }
    /// <summary>
    /// This is the initial end Point of the curve.
    /// </summary>
    Point3 PointAtStart { get; }
    /// <summary>
    /// True is the curve is closed.
    /// </summary>
    bool IsClosed { get; }
    /// <summary>
    /// Computes the parameter domain of this curve.
    /// </summary>
    IInterval Domain { get; set; }
    /// <summary>
    /// Gets the curvature vector at a specified curve parameter.
    /// </summary>
    /// <param name="t">The parameter to evaluate.</param>
    /// <returns>The curvature vector.</returns>
    Vector3 CurvatureAt(double t);
    /// <summary>
    /// Computes a polygon inscribed in this curve with all segments close to the same length.
    /// </summary>
    /// <param name="segmentLength">segment length</param>
    /// <param name="includeEnds">if false it returns only inner params.</param>
    /// <returns>List of parameters representing the sampled point ouside the curvature</returns>
    double[] DivideByLength(double segmentLength, bool includeEnds);
    /// <summary>
    /// Calculates the axis aligned boundingbox of this curve.
    ///
    /// For curves note that if the curve contains spans of non-rational beziers,
    /// then it is possible for the control polygon to be outside the tight fit
    /// bounding box.
    /// </summary>
    /// <param name="accurate">if true the box is computed as close as the curve's boundary.</param>
    /// <returns>The calculated bounding box.</returns>
    BoundingBox3 GetBoundingBox(bool accurate);
    /// <summary>
    /// Searches the open span from t0 to t1 and returns false when no discontinuity of the given
    /// type lies there, in which case t is not meaningful.
    /// </summary>
    bool GetNextDiscontinuity(Continuity3 continuityType, double t0, double t1, out double t);
    /// <summary>
    /// Equivalent to 'Domain.IncludesParameter(t)'.
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    bool IncludesParameter(double t);
    /// <summary>
    /// Evaluates a point at the specified parameter.
    /// </summary>
    /// <param name="t">Any value within the parameter domain.</param>
    /// <returns>Point at the specified parameter, or a point far away if evaluation fails.</returns>
    Point3 PointAt(double t);
    /// <summary>
    /// Evaluates a unit tangent vector at the specified parameter.
    /// </summary>
    /// <param name="t">test parameter.</param>
    /// <returns>Unit tangent vector at the specified parameter.</returns>
    Vector3 TangentAt(double t);

    /// <summary>
    /// The tolerance sets the band around the curve in which a point counts as Coincident rather
    /// than Inside or Outside.
    /// </summary>
    PointContainment3 Contains(Point3 testPoint, Plane3 plane, double tolerance);
  }
}
