using System;
using System.Xml.Serialization;
using Quadaria.Geometry;

namespace Quadaria.GHopper.Geometry
{
    /// <summary>
    /// Represents a surface object using Rhino Common Surface functionality.
    /// </summary>
    public class RhinoSurface : ISurface
    {
        /// <summary>
        /// the underlying Rhino Common surface object.
        /// </summary>
        [NonSerialized, Newtonsoft.Json.JsonIgnore]
        private Rhino.Geometry.Surface surface;

        /// <summary>
        /// Constructor setting up the wrapper class based on the Rhino Common surface.
        /// </summary>
        /// <param name="surface">the Rhino Common surface object.</param>
        public RhinoSurface(Rhino.Geometry.Surface surface)
        {
            // Null is rejected here so the members below can call surface directly. The field is
            // skipped by JSON serialization.
            this.surface = surface ?? throw new ArgumentNullException(nameof(surface));
        }

        /// <summary>
        /// The underlying Rhino Common surface object.
        /// </summary>
        public Rhino.Geometry.Surface Surface { get => surface; }

        /// <summary>
        /// Return the unit normal vector of this surface at a parameter space location.
        /// </summary>
        /// <param name="u">algebraic parameter in first domain direction.</param>
        /// <param name="v">algebraic parameter in the second domain direction.</param>
        /// <returns>The unit normal at the given location.</returns>
        public Vector3 NormalAt(double u, double v)
            => ToSynoRo.Convert(surface.NormalAt(u, v));

        /// <summary>
        /// Return the point that lies on the surface at a parameter space location.
        /// </summary>
        /// <param name="u">algebraic parameter in first domain direction.</param>
        /// <param name="v">algebraic parameter in the second domain direction.</param>
        /// <returns>the point at the given location.</returns>
        public Point3 PointAt(double u, double v)
            => ToSynoRo.Convert(surface.PointAt(u, v));

        /// <summary>
        /// Evaluate surface.
        /// </summary>
        /// <param name="u">algebraic parameter in first domain direction.</param>
        /// <param name="v">algebraic parameter in the second domain direction.</param>
        /// <param name="numberDerivatives">number of surface derivatives to evaluate</param>
        /// <param name="point">This is set to the surface point[s,t] value.</param>
        /// <param name="derivatives">Retreives the surface derivatives at the given parameter.</param>
        /// <returns>true on success, false on failure</returns>
        public bool Evaluate(double u, double v, int numberDerivatives,
            out Point3 point, out Vector3[] derivatives)
        {
            // The call is made and converted even when it fails. Callers should read point and
            // derivatives only when true is returned.
            bool b = surface.Evaluate(u, v, numberDerivatives,
                out Rhino.Geometry.Point3d r_point, out Rhino.Geometry.Vector3d[] r_derivatives);
            point = ToSynoRo.Convert(r_point);
            // RhinoCommon orders derivatives by degree. For 1 it gives Su and Sv. For 2 it adds
            // Suu, Suv and Svv, so there are 5 vectors.
            derivatives = ToSynoRo.Convert(r_derivatives);
            return b;
        }

        /// <summary>
        /// Returns the parameter interval corresponding to the surface.
        /// </summary>
        /// <param name="direction">Direction to interrogate.</param>
        /// <returns>The interval representing the surface domain.</returns>
        public IInterval Domain(int direction)
            => ToSynoRo.Convert(surface.Domain(direction));

        /// <summary>
        /// Constructs the isoparametric curve where one parameter 
        /// is held constant on this surface.
        /// </summary>
        /// <param name="constantParameter">Any value in the interval Domain().</param>
        /// <param name="direction">0 constant u  1 constant v.</param>
        /// <returns>The isoparametric curve.</returns>
        public ICurve IsoCurve(int direction, double constantParameter)
        {
            // The argument order follows RhinoCommon: direction first. If RhinoCommon returns
            // null, the RhinoCurve constructor throws ArgumentNullException.
            return new RhinoCurve(surface.IsoCurve(direction, constantParameter));
        }

        /// <summary>
        /// Find the surface parameters of the surface point which is closest 
        /// to the test_point.
        /// </summary>
        /// <param name="testPoint">test_point.</param>
        /// <param name="u">u value of the surface's closest point</param>
        /// <param name="v">v value of the surface's closest point</param>
        /// <returns>true on success, false on failure.</returns>
        public bool ClosestPoint(Point3 testPoint, out double u, out double v)
        {
            // Only parameters come back. PointAt(u, v) gives the 3d point.
            return surface.ClosestPoint(ToRhino.Convert(testPoint), out u, out v);
        }

        /// <summary>
        /// Calculates the width and height of this surface. 
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>True on success, false on failure.</returns>
        public bool GetSurfaceSize(out double width, out double height)
        {
            // Both values come straight from RhinoCommon and should be used only when true is
            // returned.
            return surface.GetSurfaceSize(out width, out height);
        }
    }
}
