/*
 * Collects preview geometry: callers add annotations, lines, spheres, arrows, polylines, arcs and
 * circles, each with a colour.
 */
using System.Collections.Generic;
using Quadaria.Geometry;
using System.Drawing;
using Quadaria.Utilities;

namespace Quadaria.PreviewData
{
  public interface IModelPreviewData
  {
    /// <summary>
    /// lift and offsetX default to 0.
    /// </summary>
    void AddAnnotation(Point3 position, string text, Color color, int height, Quadaria.Utilities.TextAlignment alignment, double lift = 0, double offsetX = 0);

    /// <summary>
    /// weight defaults to 1; AddCircle requires it explicitly.
    /// </summary>
    void AddLine(Point3 startPoint, Point3 endPoint, Color color, int weight = 1);

    void AddSphere (Point3 origin, double radius, Color color);
    
    void AddArrow(Point3 p, Point3 pt, Color color);

    void AddPolyline(List<Point3> points, Color color);

    void AddArc(Arc3 arc, Color color);

    void AddCircle(Plane3 plane, double radius, Color color, int weight);
  }
}
