using System;
using Quadaria.Geometry;

namespace Quadaria.GHopper.Geometry
{
    /// <summary>
    /// Represents a BrepVertex object using Rhino Common BrepVertex functionality.
    /// </summary>
    public class RhinoBrepVertex : IBrepVertex
    {
        /// <summary>
        /// the underlying Rhino Common BrepVertex object.
        /// </summary>
        [NonSerialized, Newtonsoft.Json.JsonIgnore]
        private Rhino.Geometry.BrepVertex vertex;

        /// <summary>
        /// Constructor setting up the wrapper class based on the Rhino Common BrepVertex.
        /// </summary>
        /// <param name="vertex">the Rhino Common BrepVertex object.</param>
        public RhinoBrepVertex(
            Rhino.Geometry.BrepVertex vertex)
        {
            // Null is rejected here. Location goes through the Point base type of BrepVertex. That
            // cast is an upcast, so it cannot fail for a non-null vertex.
            this.vertex = vertex ?? throw new ArgumentNullException(nameof(vertex));
        }

        /// <summary>
        /// The underlying Rhino Common BrepVertex object.
        /// </summary>
        public Rhino.Geometry.BrepVertex Vertex { get => vertex; }

        /// <summary>
        /// <para>
        /// The 3d location of this BrepVertex. 
        /// </para>
        /// </summary>
        public Point3 Location
            => ToSynoRo.Convert(((Rhino.Geometry.Point)vertex).Location);

        /// <summary>
        /// <para>
        /// The index of this vertex 
        /// in the owning Breps.Vertices. 
        /// </para>
        /// <para>
        /// If this BrepVertex is not contained in a Brep the value of this property is -1. 
        /// </para>
        /// </summary>
        public int VertexIndex { get => vertex.VertexIndex; }
    }
}
