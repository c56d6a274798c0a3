using System;
using System.Collections;
using System.Collections.Generic;
using Quadaria.Geometry;

namespace Quadaria.GHopper.Geometry
{
    /// <summary>
    /// Represents a read-only list of BrepVertex objects, based on Rhino Common.
    /// </summary>
    public class RhinoBrepVertexList : IBrepVertexList
    {
        /// <summary>
        /// the underlying Rhino Common BrepVertexList object.
        /// </summary>
        [NonSerialized, Newtonsoft.Json.JsonIgnore]
        private Rhino.Geometry.Collections.BrepVertexList vertices;

        /// <summary>
        /// Constructor setting up the wrapper class based on the Rhino Common BrepVertexList.
        /// </summary>
        /// <param name="vertices">the Rhino Common BrepVertexList object.</param>
        public RhinoBrepVertexList(
            Rhino.Geometry.Collections.BrepVertexList vertices)
        {
            // Null is rejected so the members below can use vertices without checks.
            this.vertices = vertices ?? throw new ArgumentNullException(nameof(vertices));
        }

        /// <summary>
        /// The underlying Rhino Common BrepVertexList object.
        /// </summary>
        public Rhino.Geometry.Collections.BrepVertexList Vertices { get => vertices; }

        public int Count => vertices.Count;

        /// <summary>
        /// Range checking is left to RhinoCommon. Each read creates a new wrapper around the same
        /// Rhino vertex.
        /// </summary>
        public IBrepVertex this[int index]
            => new RhinoBrepVertex(vertices[index]);

        /// <summary>
        /// Deferred iterator: the Rhino enumerator is obtained only on the first MoveNext, and
        /// every pass yields new wrappers.
        /// </summary>
        public IEnumerator<IBrepVertex> GetEnumerator()
        {
            IEnumerator<Rhino.Geometry.BrepVertex> rhEnumerator = vertices.GetEnumerator();
            while (rhEnumerator.MoveNext())
                yield return new RhinoBrepVertex(rhEnumerator.Current);
        }
    }
}
