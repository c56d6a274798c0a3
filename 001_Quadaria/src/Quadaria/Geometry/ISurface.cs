/*
 * Parametric surface evaluated at (u, v) for points, normals and derivatives; it also yields
 * iso-curves, closest-point parameters and its size, with a separate domain per direction.
 */
namespace Quadaria.Geometry
{
  public interface ISurface
  {
    IInterval Domain(int direction);
    bool Evaluate(double u, double v, int numberDerivatives, out Point3 point, out Vector3[] derivatives);
    ICurve IsoCurve(int direction, double constantParameter);
    Vector3 NormalAt(double u, double v);
    Point3 PointAt(double u, double v);
    bool ClosestPoint(Point3 testPoint, out double u, out double v);
    bool GetSurfaceSize(out double width, out double height);
  }
}
