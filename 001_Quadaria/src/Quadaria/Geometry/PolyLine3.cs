/*
 * Keeps an ordered list of points; adding, inserting and reversing change that list in place.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quadaria.Geometry
{
    /// <summary>
    /// Open or closed polyline through a list of points.
    /// </summary>
    [Serializable, DataContract]
    public class PolyLine3
    {
        [DataMember] private List<Point3> _points;

        public PolyLine3() { _points = new List<Point3>(); }
        public PolyLine3(IEnumerable<Point3> points) { _points = new List<Point3>(points); }
        public PolyLine3(Point3 start, Point3 end) { _points = new List<Point3> { start, end }; }

        public int Count { get { return _points.Count; } }
        public IEnumerable<Point3> Points { get { return _points; } }
        public Point3 this[int i] { get { return _points[i]; } }
        /// <summary>
        /// Both ends throw on an empty polyline because the list index is out of range.
        /// </summary>
        public Point3 PointAtStart { get { return _points[0]; } }
        public Point3 PointAtEnd { get { return _points[_points.Count - 1]; } }

        public void Add(Point3 p) { _points.Add(p); }
        /// <summary>
        /// Points are appended as they are, so an end point the two polylines share appears twice.
        /// </summary>
        public void AddPolyline(PolyLine3 other) { _points.AddRange(other._points); }
        public void InsertRange(int index, PolyLine3 other) { _points.InsertRange(index, other._points); }
        public void Reverse() { _points.Reverse(); }
    }
}
