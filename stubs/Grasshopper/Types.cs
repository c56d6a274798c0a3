// Stand-in for the visual-programming host's data types (goo), written from the plug-in's calls: wrappers and their casts.
using System;
using System.Drawing;
using System.Globalization;
using GH_IO.Serialization;
using Rhino;
using Rhino.Geometry;
using Point = Rhino.Geometry.Point;

namespace Grasshopper.Kernel.Types
{
    public interface IGH_Goo : GH_ISerializable
    {
        bool IsValid { get; }
        string TypeName { get; }
        string TypeDescription { get; }
        IGH_Goo Duplicate();
        IGH_GooProxy EmitProxy();
        bool CastFrom(object source);
        bool CastTo<Q>(out Q target);
        object ScriptVariable();
    }

    public interface IGH_GooProxy { }

    public interface IGH_GeometricGoo : IGH_Goo
    {
        BoundingBox Boundingbox { get; }
        Guid ReferenceID { get; set; }
        bool IsReferencedGeometry { get; }
        bool IsGeometryLoaded { get; }
        IGH_GeometricGoo DuplicateGeometry();
        BoundingBox GetBoundingBox(Transform xform);
        IGH_GeometricGoo Transform(Transform xform);
        IGH_GeometricGoo Morph(SpaceMorph xmorph);
        bool LoadGeometry(RhinoDoc doc);
        void ClearCaches();
    }

    public abstract class GH_Goo<T> : IGH_Goo
    {
        protected T m_value;

        protected GH_Goo() { }
        protected GH_Goo(T value) { m_value = value; }

        public virtual T Value { get => m_value; set => m_value = value; }
        public virtual bool IsValid => m_value != null;
        public virtual string TypeName => GetType().Name.StartsWith("GH_") ? GetType().Name.Substring(3) : GetType().Name;
        public virtual string TypeDescription => TypeName;
        /// <summary>
        /// Duplicate is a shallow copy made with MemberwiseClone, so a wrapped reference value such
        /// as a curve or brep is shared with the copy. The host's own geometry wrappers instead
        /// duplicate their geometry.
        /// </summary>
        public virtual IGH_Goo Duplicate() => (IGH_Goo)MemberwiseClone();
        public virtual IGH_GooProxy EmitProxy() => null;
        public virtual object ScriptVariable() => m_value;
        public virtual bool Write(GH_IWriter writer) => true;
        public virtual bool Read(GH_IReader reader) => true;

        public virtual bool CastFrom(object source)
        {
            if (!GH_Convert.To(source, typeof(T), out object r))
                return false;
            m_value = (T)r;
            return true;
        }

        public virtual bool CastTo<Q>(out Q target)
        {
            target = default(Q);
            if (m_value is Q v)
                target = v;
            else if (this is Q g)
                target = g;
            else if (GH_Convert.To(m_value, typeof(Q), out object r))
                target = (Q)r;
            else
                return false;
            return true;
        }

        public override string ToString() => m_value == null ? "Null" : m_value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : m_value.ToString();
    }

    public abstract class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo
    {
        protected GH_GeometricGoo() { }
        protected GH_GeometricGoo(T value) : base(value) { }

        public virtual BoundingBox Boundingbox => GH_Convert.BoundingBoxOf(m_value);
        public virtual Guid ReferenceID { get; set; }
        public virtual bool IsReferencedGeometry => ReferenceID != Guid.Empty;
        public virtual bool IsGeometryLoaded => m_value != null;
        public virtual IGH_GeometricGoo DuplicateGeometry() => (IGH_GeometricGoo)Duplicate();
        /// <summary>
        /// The document argument is ignored, and nothing is loaded from a ReferenceID. This only
        /// reports whether a value is already held, unlike the host, which loads referenced
        /// geometry from the document.
        /// </summary>
        public virtual bool LoadGeometry(RhinoDoc doc) => IsGeometryLoaded;
        public virtual void ClearCaches() { }
        // Not called on the host's own types by the plug-in.
        public virtual BoundingBox GetBoundingBox(Transform xform) => throw new NotSupportedException();
        public virtual IGH_GeometricGoo Transform(Transform xform) => throw new NotSupportedException();
        public virtual IGH_GeometricGoo Morph(SpaceMorph xmorph) => throw new NotSupportedException();
    }

    public abstract class GH_GooProxy<T> : IGH_GooProxy where T : IGH_Goo
    {
        protected GH_GooProxy(T owner) { Owner = owner; }

        public T Owner { get; }
    }

    public class GH_Number : GH_Goo<double> { public GH_Number() { } public GH_Number(double value) : base(value) { } }
    public class GH_Integer : GH_Goo<int> { public GH_Integer() { } public GH_Integer(int value) : base(value) { } }
    public class GH_Boolean : GH_Goo<bool> { public GH_Boolean() { } public GH_Boolean(bool value) : base(value) { } }
    public class GH_String : GH_Goo<string> { public GH_String() { } public GH_String(string value) : base(value) { } }
    public class GH_Colour : GH_Goo<Color> { public GH_Colour() { } public GH_Colour(Color value) : base(value) { } }
    public class GH_Interval : GH_Goo<Interval> { public GH_Interval() { } public GH_Interval(Interval value) : base(value) { } }
    public class GH_Vector : GH_Goo<Vector3d> { public GH_Vector() { } public GH_Vector(Vector3d value) : base(value) { } }
    public class GH_ObjectWrapper : GH_Goo<object> { public GH_ObjectWrapper() { } public GH_ObjectWrapper(object value) : base(value) { } }
    public class GH_Point : GH_GeometricGoo<Point3d> { public GH_Point() { } public GH_Point(Point3d value) : base(value) { } }
    public class GH_Line : GH_GeometricGoo<Line> { public GH_Line() { } public GH_Line(Line value) : base(value) { } }
    public class GH_Plane : GH_GeometricGoo<Plane> { public GH_Plane() { } public GH_Plane(Plane value) : base(value) { } }
    public class GH_Curve : GH_GeometricGoo<Curve> { public GH_Curve() { } public GH_Curve(Curve value) : base(value) { } }
    public class GH_Mesh : GH_GeometricGoo<Mesh> { public GH_Mesh() { } public GH_Mesh(Mesh value) : base(value) { } }
    public class GH_Brep : GH_GeometricGoo<Brep> { public GH_Brep() { } public GH_Brep(Brep value) : base(value) { } }

    // The host's conversions between plain values, Rhino types and goo.
    internal static class GH_Convert
    {
        internal static IGH_Goo Wrap(object v)
        {
            switch (v)
            {
                case null: return null;
                case IGH_Goo g: return g;
                case double d: return new GH_Number(d);
                case int i: return new GH_Integer(i);
                case bool b: return new GH_Boolean(b);
                case string s: return new GH_String(s);
                case Color c: return new GH_Colour(c);
                case Interval t: return new GH_Interval(t);
                case Vector3d x: return new GH_Vector(x);
                case Point3d p: return new GH_Point(p);
                case Line l: return new GH_Line(l);
                case Plane p: return new GH_Plane(p);
                case Curve c: return new GH_Curve(c);
                case Mesh m: return new GH_Mesh(m);
                case Brep b: return new GH_Brep(b);
                default: return new GH_ObjectWrapper(v);
            }
        }

        internal static BoundingBox BoundingBoxOf(object v)
        {
            switch (v)
            {
                case Point3d p: return new BoundingBox(p, p);
                case Line l: return l.BoundingBox;
                case Plane p: return new BoundingBox(p.Origin, p.Origin);
                case GeometryBase g: return g.GetBoundingBox(true);
                default: return BoundingBox.Empty;
            }
        }

        internal static bool To(object v, Type t, out object r)
        {
            r = null;
            if (v is IGH_Goo goo && !t.IsInstanceOfType(v))
                v = goo.ScriptVariable();
            if (v == null)
                return false;
            if (t.IsInstanceOfType(v))
                r = v;
            else if (typeof(IGH_Goo).IsAssignableFrom(t))
            {
                if (t.IsInterface || t.IsAbstract)
                    r = Wrap(v);
                else if (t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var g = (IGH_Goo)Activator.CreateInstance(t);
                    r = g.CastFrom(v) ? g : null;
                }
                return t.IsInstanceOfType(r);
            }
            else if (t == typeof(string))
                r = v is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : v.ToString();
            else if (t == typeof(double) || t == typeof(int) || t == typeof(bool))
            {
                double d;
                if (v is string s)
                {
                    if (bool.TryParse(s, out bool b))
                        d = b ? 1 : 0;
                    else if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                        return false;
                }
                else if (v is IConvertible && !(v is char))
                    d = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                else
                    return false;
                r = t == typeof(double) ? d : t == typeof(int) ? (object)(int)Math.Round(d) : d != 0;
            }
            else if (t == typeof(Point3d))
                r = v is Vector3d x ? new Point3d(x.X, x.Y, x.Z) : v is Plane p ? p.Origin : v is Point pt ? pt.Location : (object)null;
            else if (t == typeof(Vector3d))
                r = v is Point3d p ? new Vector3d(p.X, p.Y, p.Z) : v is Line l ? l.To - l.From : v is Plane pl ? pl.ZAxis : (object)null;
            else if (t == typeof(Line))
                r = v is Curve c && c.IsLinear() ? new Line(c.PointAtStart, c.PointAtEnd) : (object)null;
            else if (t == typeof(Curve) || t == typeof(GeometryBase))
                r = v is Line l ? new LineCurve(l.From, l.To) : v is Polyline pl ? new PolylineCurve(pl) : v is Point3d p && t == typeof(GeometryBase) ? new Point(p) : (object)null;
            else if (t == typeof(Color))
                r = v is int argb ? Color.FromArgb(argb) : v is string s && Color.FromName(s).IsKnownColor ? Color.FromName(s) : (object)null;
            return r != null;
        }
    }
}
