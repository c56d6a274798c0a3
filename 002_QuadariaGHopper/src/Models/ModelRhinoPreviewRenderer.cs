/*
 * Draws a model's precomputed preview data into a Grasshopper wire-preview pass. Each public
 * static method walks one collection of ModelPreviewData (annotations, lines, arrows, spheres,
 * arcs, circles or polylines) and passes every item to the display pipeline in the preview args.
 * Geometry is converted from Quadaria types to Rhino types through ToRhino. Annotations are
 * instead projected into screen space and drawn as 2D text. The methods share no state, so they
 * can be called in any order.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.PreviewData;
using System;
using System.Linq;
using Rhino.Geometry;

namespace Quadaria.GHopper.Models
{
  public static class ModelRhinoPreviewRenderer{

    public static void DrawAnnotation(ModelPreviewData previewData, GH_PreviewWireArgs args)
    {
      // Built once per call from the viewport's world-to-screen transform, so annotations follow
      // the current camera; ToSynoRo converts it so it can be applied to Quadaria points.
      Quadaria.Geometry.Transform3 screenTransform = ToSynoRo.Convert(args.Viewport.GetTransform(Rhino.DocObjects.CoordinateSystem.World, Rhino.DocObjects.CoordinateSystem.Screen));
      foreach(Quadaria.PreviewData.Annotation annotation in previewData.Annotations)
      {
        Quadaria.Geometry.Point3 unitPoint = annotation.Position;
        unitPoint.Transform(screenTransform);

        // The offsets are added after projection, so they are screen units rather than model
        // units; for example, a point projected to (200, 150) with OffsetX 5 is drawn at (205,
        // 150).
        Point2d position = new Rhino.Geometry.Point2d(unitPoint.X + annotation.OffsetX, unitPoint.Y + annotation.OffsetY);
        // Any alignment other than Left is drawn middle-justified around the position.
        args.Pipeline.Draw2dText
        (
           annotation.Text,
           annotation.Color,
           position,
           annotation.TextAlignment != Quadaria.PreviewData.TextAlignment.Left,
           annotation.TextHeight
        );
      }
    }

    public static void DrawLines(ModelPreviewData previewData, GH_PreviewWireArgs args)
    {
      foreach(LinePreviewData line in previewData.Lines)
      {
        // A zero thickness uses the overload without a width, so the pipeline's default width
        // applies instead of a zero-width line.
        if (line.Thickness == 0)
          args.Pipeline.DrawLine(ToRhino.Convert(line.StartPoint), ToRhino.Convert(line.EndPoint), line.Color);
        else
          args.Pipeline.DrawLine(ToRhino.Convert(line.StartPoint), ToRhino.Convert(line.EndPoint), line.Color, line.Thickness);

      }
    }

    public static void DrawArrows(ModelPreviewData previewData, GH_PreviewWireArgs ghPreviewArgs)
    {
      foreach (ArrowPreviewData arrow in previewData.Arrows)
        ghPreviewArgs.Pipeline.DrawArrow(new Rhino.Geometry.Line(ToRhino.Convert(arrow.StartPoint), ToRhino.Convert(arrow.EndPoint)), arrow.Color);
    }

    public static void DrawSphere(ModelPreviewData previewData, GH_PreviewWireArgs ghPreviewArgs)
    {
      foreach (SpherePreviewData sphere in previewData.Spheres)
        ghPreviewArgs.Pipeline.DrawSphere(ToRhino.Convert(sphere), sphere.Color, 1);
    }

    public static void DrawArcs(ModelPreviewData previewData, GH_PreviewWireArgs ghPreviewArgs)
    {

      foreach (ArcPreviewData arc in previewData.Arcs)
      {
        // This Arc constructor sweeps from the plane's X axis through T1 radians, so only the end
        // of the angle domain shapes the arc.
        Rhino.Geometry.Arc rhArc = new Rhino.Geometry.Arc(ToRhino.Convert(arc.Plane), arc.Radius, arc.AngleDomain.T1);
        ghPreviewArgs.Pipeline.DrawArc(rhArc, arc.Color);
      }
    }

    public static void DrawCircles(ModelPreviewData previewData, GH_PreviewWireArgs ghPreviewArgs)
    {

      foreach (CirclePreviewData circle in previewData.Circles)
      {
        Rhino.Geometry.Circle circle_rhino = new Rhino.Geometry.Circle(ToRhino.Convert(circle.Plane), circle.Radius);
        ghPreviewArgs.Pipeline.DrawCircle(circle_rhino, circle.Color, circle.Thickness);
      }
    }

    public static void DrawPolyline(ModelPreviewData previewData, GH_PreviewWireArgs ghPreviewArgs)
    {
      foreach(PolylinePreviewData polylineData in previewData.Polylines)
        ghPreviewArgs.Pipeline.DrawPolyline(polylineData.Points.Select(p => ToRhino.Convert(p)), polylineData.Color);
    }
  }
}
