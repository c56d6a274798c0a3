// Stand-in for the host CAD program's SDK, written from the plug-in's calls: application, document, display; these only keep or print what they receive.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino
{
    public static class RhinoApp
    {
        public static void WriteLine(string message) => Console.WriteLine(message);
    }

    public class RhinoDoc
    {
        public ObjectTable Objects { get; } = new ObjectTable();
        public ObjectAttributes CreateDefaultAttributes() => new ObjectAttributes();
    }
}

namespace Rhino.Commands
{
    public enum Result { Success = 0, Cancel = 1, Nothing = 2, Failure = 3 }
}

namespace Rhino.UI
{
    internal static class Namespace { }
}

namespace Rhino.Collections
{
    public class Point3dList : List<Point3d>
    {
        public Point3dList() { }
        public Point3dList(IEnumerable<Point3d> collection) : base(collection) { }
        public void Transform(Transform xform)
        {
            for (int i = 0; i < Count; i++) this[i] = xform * this[i];
        }
    }
}

namespace Rhino.Geometry
{
    public abstract class SpaceMorph { }
}

namespace Rhino.DocObjects
{
    public enum CoordinateSystem { World = 0, Camera = 1, Clip = 2, Screen = 3 }

    public class ObjectAttributes { }

    public class RhinoObject
    {
        internal RhinoObject(GeometryBase geometry) { Geometry = geometry; }
        internal Guid Id { get; } = Guid.NewGuid();
        public GeometryBase Geometry { get; }
    }
}

namespace Rhino.DocObjects.Tables
{
    public class ObjectTable : List<RhinoObject>
    {
        private Guid Add(GeometryBase geometry)
        {
            var o = new RhinoObject(geometry);
            Add(o);
            return o.Id;
        }
        /// <summary>
        /// The attributes are ignored in this stub, unlike RhinoCommon, which applies them to the
        /// added object.
        /// </summary>
        public Guid AddLine(Point3d from, Point3d to, ObjectAttributes attributes) => Add(new LineCurve(from, to));
        public Guid AddMesh(Mesh mesh, ObjectAttributes attributes) => Add(mesh.Duplicate());
        public RhinoObject Find(Guid id) => this.FirstOrDefault(o => o.Id == id);
    }
}

namespace Rhino.Display
{
    public class RhinoViewport
    {
        /// <summary>
        /// Always gives the identity in this stub, whatever the two systems, whereas RhinoCommon
        /// returns the actual mapping between the viewport's coordinate systems.
        /// </summary>
        public Transform GetTransform(CoordinateSystem sourceSystem, CoordinateSystem destinationSystem) => Transform.Identity;
    }

    public class DisplayPipeline
    {
        public List<object[]> Drawn { get; } = new List<object[]>();
        private void Keep(string call, params object[] args) => Drawn.Add(new object[] { call }.Concat(args).ToArray());
        public void Draw2dText(string text, Color color, Point2d screenCoordinate, bool middleJustified, int height) => Keep(nameof(Draw2dText), text, color, screenCoordinate, middleJustified, height);
        public void Draw2dText(string text, Color color, Point3d worldCoordinate, bool middleJustified, int height) => Keep(nameof(Draw2dText), text, color, worldCoordinate, middleJustified, height);
        public void DrawArc(Arc arc, Color color) => Keep(nameof(DrawArc), arc, color);
        public void DrawArrow(Line line, Color color) => Keep(nameof(DrawArrow), line, color);
        public void DrawArrows(IEnumerable<Line> lines, Color color) => Keep(nameof(DrawArrows), lines.ToArray(), color);
        public void DrawCircle(Circle circle, Color color, int thickness) => Keep(nameof(DrawCircle), circle, color, thickness);
        public void DrawLine(Point3d from, Point3d to, Color color) => Keep(nameof(DrawLine), from, to, color);
        public void DrawLine(Point3d from, Point3d to, Color color, int thickness) => Keep(nameof(DrawLine), from, to, color, thickness);
        public void DrawLines(IEnumerable<Line> lines, Color color, int thickness) => Keep(nameof(DrawLines), lines.ToArray(), color, thickness);
        public void DrawPolyline(IEnumerable<Point3d> polyline, Color color) => Keep(nameof(DrawPolyline), polyline.ToArray(), color);
        public void DrawSphere(Sphere sphere, Color color, int thickness) => Keep(nameof(DrawSphere), sphere, color, thickness);
    }
}
