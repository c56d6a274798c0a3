using System;
using System.Collections;
using System.Collections.Generic;
using Quadaria.Geometry;

namespace Quadaria.GHopper.Geometry
{
    /// <summary>
    /// Represents a read-only list of surface or curve boundary BrepLoop objects, based on Rhino Common.
    /// </summary>
    public class RhinoBrepLoopList : IBrepLoopList
    {
        /// <summary>
        /// The underlying Rhino Common BrepLoopList object.
        /// </summary>
        [NonSerialized, Newtonsoft.Json.JsonIgnore]
        private Rhino.Geometry.Collections.BrepLoopList loops;

        /// <summary>
        /// Constructor setting up the wrapper class based on the Rhino Common BrepLoopList.
        /// </summary>
        /// <param name="loops">The Rhino Common BrepLoopList object.</param>
        public RhinoBrepLoopList(
            Rhino.Geometry.Collections.BrepLoopList loops)
        {
            // Null is rejected so Count, the indexer and enumeration can use loops without checks.
            this.loops = loops ?? throw new ArgumentNullException(nameof(loops));
        }

        /// <summary>
        /// The underlying Rhino Common BrepLoopList object.
        /// </summary>
        public Rhino.Geometry.Collections.BrepLoopList Loops { get => loops; }

        /// <summary>
        ///  The number of loops in this list.
        /// </summary>
        public int Count => loops.Count;

        /// <summary>
        /// <para>
        /// Gets the loop at the specified index.
        /// </para>
        /// </summary>
        /// <param name="index">a valid zero-based index.</param>
        /// <returns></returns>
        public IBrepLoop this[int index]
            => new RhinoBrepLoop(loops[index]);

        /// <summary>
        /// Gets an enumerator providing access to the loops in this list.
        /// </summary>
        /// <returns>an enumerator with the loops.</returns>
        public IEnumerator<IBrepLoop> GetEnumerator()
        {
            // The iterator is deferred, so this runs only on the first MoveNext of the returned
            // enumerator. Each pass creates new wrappers, so loops from two passes are different
            // objects around the same Rhino loop.
            IEnumerator<Rhino.Geometry.BrepLoop> rhEnumerator = loops.GetEnumerator();
            // Wrapping happens one item at a time, in RhinoCommon's order.
            while (rhEnumerator.MoveNext())
                yield return new RhinoBrepLoop(rhEnumerator.Current); 
        }
    }
}
