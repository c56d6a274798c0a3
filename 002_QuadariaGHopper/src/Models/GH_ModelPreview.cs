/*
 * Collects the preview primitives the model renderer emits through IModelPreviewData: text, lines,
 * arrows, spheres, polylines, arcs and circles. Each is converted from Quadaria to Rhino geometry
 * as it is added, and Draw later renders them all into a Grasshopper wire preview. Lines are
 * grouped by colour and thickness, and arrows by colour, so each group needs only one pipeline
 * call. Concurrent collections, plus locks around group creation, let renderer methods add from
 * several threads. Bounding boxes are computed from the stored primitives and cached; later adds
 * do not reset those caches.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;

using Quadaria.PreviewData;

using Grasshopper.Kernel;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Models
{
    public class GH_ModelPreview : IModelPreviewData
    {
        #region Fields

        /// <summary>
        /// Arrow shafts grouped by colour; each colour is drawn with a single DrawArrows call.
        /// </summary>
        private readonly ConcurrentDictionary<Color, ConcurrentBag<Line>> _arrows = new ConcurrentDictionary<Color, ConcurrentBag<Line>>();

        /// <summary>
        /// Lines grouped by a (colour, thickness) tuple. Tuple compares by value, so equal pairs
        /// share one bag.
        /// </summary>
        private readonly ConcurrentDictionary<Tuple<Color, int>, ConcurrentBag<Line>> _lines = new ConcurrentDictionary<Tuple<Color, int>, ConcurrentBag<Line>>();

        /// <summary>
        /// These locks make the look-up-then-create step atomic. Without them, two threads adding
        /// the first line of a new key could each create a bag, and the later store would drop the
        /// lines held by the earlier one.
        /// </summary>
        private readonly object _addLineLock = new object();
        private readonly object _addArrowLock = new object();
        #endregion
        #region Properties
        /// <summary>
        /// ConcurrentBag.Add accepts concurrent callers, so these collections are filled without
        /// locks.
        /// </summary>
        private ConcurrentBag<GH_AnnotationPreviewData> Annotations { get; set; } = new ConcurrentBag<GH_AnnotationPreviewData>();
        private ConcurrentBag<GH_SpherePreviewData> Spheres { get; set; } = new ConcurrentBag<GH_SpherePreviewData>();
        private ConcurrentBag<GH_PolylinePreviewData> Polylines { get; set; } = new ConcurrentBag<GH_PolylinePreviewData>();
        private ConcurrentBag<GH_ArcPreviewData> Arcs { get; set; } = new ConcurrentBag<GH_ArcPreviewData>();
        private ConcurrentBag<GH_CirclePreviewData> Circles { get; set; } = new ConcurrentBag<GH_CirclePreviewData>();
        #endregion
        #region Public Methods

        /// <summary>
        /// Only the middle-justified flag survives the conversion; every other alignment is drawn
        /// as not middle-justified. The offsets are applied in screen pixels at draw time, not in
        /// model units.
        /// </summary>
        public void AddAnnotation(Point3 position, string text, Color color, int textHeight, TextAlignment textAlignment, double offsetY = 0.0, double offsetX = 0.0)
        {
            bool middleJustified = textAlignment == TextAlignment.MiddleJustified;
            Annotations.Add(new GH_AnnotationPreviewData(text, color, Geometry.ToRhino.Convert(position), offsetX, offsetY, textHeight, middleJustified));
        }

        /// <summary>
        /// For example, two calls with (Red, 1) share one bag, while (Red, 2) gets a bag of its own
        /// and is drawn with a separate call.
        /// </summary>
        public void AddLine(Point3 startPoint, Point3 endPoint, Color color, int thickness = 1)
        {
            var key = new Tuple<Color, int>(color, thickness);
            lock (_addLineLock)
            {
                ConcurrentBag<Line> bag;
                if (!_lines.TryGetValue(key, out bag))
                {
                    bag = new ConcurrentBag<Line>();
                    _lines[key] = bag;
                }
                bag.Add(new Line(Geometry.ToRhino.Convert(startPoint), Geometry.ToRhino.Convert(endPoint)));
            }
        }

        public void AddSphere(Point3 origin, double radius, Color color)
        {
            Sphere sphere = new Sphere(Geometry.ToRhino.Convert(origin), radius);
            Spheres.Add(new GH_SpherePreviewData(sphere, color));
        }
        
        public void AddArrow(Point3 startPoint, Point3 endPoint, Color color)
        {
            lock (_addArrowLock)
            {
                ConcurrentBag<Line> bag;
                if (!_arrows.TryGetValue(color, out bag))
                {
                    bag = new ConcurrentBag<Line>();
                    _arrows[color] = bag;
                }
                bag.Add(new Line(Geometry.ToRhino.Convert(startPoint), Geometry.ToRhino.Convert(endPoint)));
            }
        }

        public void AddPolyline(List<Point3> points, Color color)
        {
            Polylines.Add(new GH_PolylinePreviewData(points.ConvertAll((i) => Geometry.ToRhino.Convert(i)), color));
        }

        /// <summary>
        /// The Rhino arc starts at the plane's X axis and spans AngleDomain.T1 radians; only the
        /// domain's end value is passed.
        /// </summary>
        public void AddArc(Quadaria.Geometry.Arc3 arc, Color color)
        {
            Arcs.Add(new GH_ArcPreviewData(new Rhino.Geometry.Arc(Geometry.ToRhino.Convert(arc.Plane), (double)arc.Radius, (double)arc.AngleDomain.T1), color));
        }

        public void AddCircle(Quadaria.Geometry.Plane3 plane, double radius, Color color, int thickness)
        {
            Circles.Add(new GH_CirclePreviewData(new Circle(Geometry.ToRhino.Convert(plane), radius), color, thickness));
        }

        /// <summary>
        /// Each category is drawn from its own collection in a fixed order. Annotations are
        /// included, even though they are not part of either bounding box.
        /// </summary>
        public void Draw(GH_PreviewWireArgs args)
        {
            DrawAnnotation(args);
            DrawLines(args);
            DrawArrows(args);
            DrawSphere(args);
            DrawArcs(args);
            DrawCircles(args);
            DrawPolyline(args);
        }

        #endregion
        #region Private Methods
        /// <summary>
        /// The world-to-screen transform is computed once per draw. Point3d is a struct, so
        /// transforming pos3D leaves the stored position untouched. Adding the offsets after
        /// projection keeps labels a fixed pixel distance from their anchor at any zoom level.
        /// </summary>
        private void DrawAnnotation(GH_PreviewWireArgs args)
        {
            var worldToScreenXform = args.Viewport.GetTransform(CoordinateSystem.World, CoordinateSystem.Screen);
            foreach (var preview in Annotations)
            {
                var pos3D = preview.Position;
                pos3D.Transform(worldToScreenXform);
                Point2d pos2D = new Point2d(pos3D.X + preview.OffsetX, pos3D.Y + preview.OffsetY);
                args.Pipeline.Draw2dText(preview.Text, preview.Color, pos2D, preview.MiddleJustified, preview.TextHeight);
            }
        }
        /// <summary>
        /// The dictionary key supplies both the colour (Item1) and the thickness (Item2) for the
        /// group.
        /// </summary>
        private void DrawLines(GH_PreviewWireArgs ghPreviewArgs)
        {
            foreach (var entry in _lines)
            {
                ghPreviewArgs.Pipeline.DrawLines(entry.Value, entry.Key.Item1, entry.Key.Item2);
            }
        }

        private void DrawArrows(GH_PreviewWireArgs ghPreviewArgs)
        {
            foreach (var entry in _arrows)
            {
                ghPreviewArgs.Pipeline.DrawArrows(entry.Value, entry.Key);
            }
        }

        /// <summary>
        /// Spheres are always drawn as wires with thickness 1, whatever thickness the caller used
        /// for other items.
        /// </summary>
        private void DrawSphere(GH_PreviewWireArgs ghPreviewArgs)
        {
            foreach (GH_SpherePreviewData item in Spheres)
            {
                ghPreviewArgs.Pipeline.DrawSphere(item.Sphere, item.Color, 1);
            }
        }
        private void DrawArcs(GH_PreviewWireArgs ghPreviewArgs)
        {
            foreach (GH_ArcPreviewData item in Arcs)
            {
                ghPreviewArgs.Pipeline.DrawArc(item.Arc, item.Color);
            }
        }
        private void DrawCircles(GH_PreviewWireArgs ghPreviewArgs)
        {
            foreach (GH_CirclePreviewData item in Circles)
            {
                ghPreviewArgs.Pipeline.DrawCircle(item.Circle, item.Color, item.Thickness);
            }
        }
        private void DrawPolyline(GH_PreviewWireArgs ghPreviewArgs)
        {
            foreach (GH_PolylinePreviewData item in Polylines)
            {
                ghPreviewArgs.Pipeline.DrawPolyline(item.Points, item.Color);
            }
        }
        #endregion

        #region Nested type: GH_CirclePreviewData

        /// <summary>
        /// Holder for a circle with its colour and wire thickness; AddCircle fills it and
        /// DrawCircles reads it.
        /// </summary>
        internal class GH_CirclePreviewData
        {
            #region Constructors

            public GH_CirclePreviewData(Circle circle, Color color, int thickness)
            {
                Circle = circle;
                Color = color;
                Thickness = thickness;
            }

            #endregion
            #region Properties
            internal Circle Circle { get; set; }
            internal Color Color { get; set; }
            internal int Thickness { get; set; }
            #endregion
        }

        #endregion
        #region Nested type: GH_ArcPreviewData

        internal class GH_ArcPreviewData
        {
            #region Constructors

            public GH_ArcPreviewData(Arc arc, Color color)
            {
                Arc = arc;
                Color = color;
            }

            #endregion
            #region Properties
            internal Arc Arc { get; set; }
            internal Color Color { get; set; }
            #endregion
        }

        #endregion
        #region Nested type: GH_PolylinePreviewData

        internal class GH_PolylinePreviewData
        {
            #region Constructors

            public GH_PolylinePreviewData(List<Point3d> points, Color color)
            {
                Points = points;
                Color = color;
            }

            #endregion
            #region Properties
            internal List<Point3d> Points { get; set; }
            internal Color Color { get; set; }
            #endregion
        }

        #endregion
        #region Nested type: GH_SpherePreviewData

        internal class GH_SpherePreviewData
        {
            #region Constructors

            public GH_SpherePreviewData(Sphere sphere, Color color)
            {
                Sphere = sphere;
                Color = color;
            }

            #endregion
            #region Properties
            internal Sphere Sphere { get; set; }
            internal Color Color { get; set; }
            #endregion
        }

        #endregion
        #region Nested type: GH_AnnotationPreviewData

        /// <summary>
        /// Keeps the world position and the pixel offsets separately, because the screen position
        /// can only be found per viewport at draw time.
        /// </summary>
        internal class GH_AnnotationPreviewData
        {
            public GH_AnnotationPreviewData(string text, Color color, Point3d position, double offsetX, double offsetY, int textHeight, bool middleJustified)
            {
                Text = text;
                Color = color; 
                Position = position;
                OffsetX = offsetX;
                OffsetY = offsetY;
                TextHeight = textHeight;
                MiddleJustified = middleJustified;
            }
            public string Text { get; set; }
            public Color Color { get; set; }
            public Point3d Position { get; set; }
            public double OffsetX { get; set; }
            public double OffsetY { get; set; }
            public int TextHeight { get; set; }
            public bool MiddleJustified { get; set; }
        }

        #endregion

        /// <summary>
        /// Cache for the untransformed box; it is filled on first use and never reset.
        /// </summary>
        private BoundingBox? _boundingBox;

        /// <summary>
        /// Cache for the last transformed box; it is valid only together with
        /// _boundingBoxTransform.
        /// </summary>
        private BoundingBox? _boundingBoxTransformed;

        private Transform _boundingBoxTransform;

        #region Public Methods

        /// <summary>
        /// Unions the boxes of every primitive except annotations, which are screen-space text.
        /// With nothing added it returns BoundingBox.Empty. The result is cached on first call, so
        /// primitives added afterwards are not reflected.
        /// </summary>
        public BoundingBox Boundingbox()
        {
            if (_boundingBox.HasValue)
                return _boundingBox.Value;

            BoundingBox rc = BoundingBox.Empty;
            foreach (ConcurrentBag<Line> lineSet in _lines.Values)
            {
                foreach (Line line in lineSet)
                {
                    rc.Union(line.BoundingBox);
                }
            }
            foreach (ConcurrentBag<Line> arrowSet in _arrows.Values)
            {
                foreach (Line arrow in arrowSet)
                {
                    rc.Union(arrow.BoundingBox);
                }
            }
            foreach (GH_SpherePreviewData sphereData in Spheres)
            {
                rc.Union(sphereData.Sphere.BoundingBox);
            }
            foreach (var item in Polylines)
            {
                rc.Union(new BoundingBox(item.Points));
            }
            foreach (var arc in Arcs)
            {
                rc.Union(arc.Arc.BoundingBox());
            }
            foreach (var circle in Circles)
            {
                rc.Union(circle.Circle.BoundingBox);
            }

            _boundingBox = rc;
            return rc;
        }

        /// <summary>
        /// The cache has a single slot and is hit only when xform equals the transform from the
        /// previous call, so alternating between two transforms recomputes every time. Line,
        /// Sphere, Arc, Circle and Point3d are structs, so each primitive is copied before
        /// Transform and the stored preview geometry stays unchanged.
        /// </summary>
        public BoundingBox Boundingbox(Transform xform)
        {
            if (_boundingBoxTransformed.HasValue && _boundingBoxTransform.Equals(xform))
                return _boundingBoxTransformed.Value;

            BoundingBox rc = BoundingBox.Empty;
            foreach (ConcurrentBag<Line> lineSet in _lines.Values)
            {
                foreach (Line line in lineSet)
                {
                    Line tLine = line;
                    tLine.Transform(xform);
                    rc.Union(tLine.BoundingBox);
                }
            }
            foreach (ConcurrentBag<Line> arrowSet in _arrows.Values)
            {
                foreach (Line arrow in arrowSet)
                {
                    Line tArrow = arrow;
                    tArrow.Transform(xform);
                    rc.Union(tArrow.BoundingBox);
                }
            }
            foreach (GH_SpherePreviewData sphereData in Spheres)
            {
                Sphere sphere = sphereData.Sphere;
                sphere.Transform(xform);
                rc.Union(sphere.BoundingBox);
            }
            foreach (GH_PolylinePreviewData pl in Polylines)
            {
                // The points are copied into a new list because the List is shared by reference;
                // transforming in place would move the stored polyline that Draw uses.
                var points = new List<Point3d>(pl.Points);

                for (int i = 0; i < points.Count; i++)
                {
                    Point3d p = points[i];
                    p.Transform(xform);
                    points[i] = p;
                }

                rc.Union(new BoundingBox(points));
            }
            foreach (GH_ArcPreviewData arc in Arcs)
            {
                Arc tArc = arc.Arc;
                tArc.Transform(xform);
                rc.Union(tArc.BoundingBox());
            }
            foreach (GH_CirclePreviewData circle in Circles)
           {
                Circle c = circle.Circle;
                c.Transform(xform);
                rc.Union(c.BoundingBox);
            }

            _boundingBoxTransform = xform;
            _boundingBoxTransformed = rc;
            return rc;
        }
        
        #endregion
    }
}
