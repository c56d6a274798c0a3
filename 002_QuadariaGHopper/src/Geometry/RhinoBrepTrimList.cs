using System;
using System.Collections;
using System.Collections.Generic;
using Quadaria.Geometry;

namespace Quadaria.GHopper.Geometry
{
    /// <summary>
    /// Represents a read-only list of BrepTrim objects, based on Rhino Common.
    /// </summary>
    public class RhinoBrepTrimList : IBrepTrimList
    {
        /// <summary>
        /// the underlying Rhino Common BrepTrimList object.
        /// </summary>
        [NonSerialized, Newtonsoft.Json.JsonIgnore]
        private Rhino.Geometry.Collections.BrepTrimList trims;

        /// <summary>
        /// Constructor setting up the wrapper class based on the Rhino Common BrepTrimList.
        /// </summary>
        /// <param name="trims">the Rhino Common BrepTrimList object.</param>
        public RhinoBrepTrimList(
            Rhino.Geometry.Collections.BrepTrimList trims)
        {
            // Null is rejected so the members below can use trims without checks.
            this.trims = trims ?? throw new ArgumentNullException(nameof(trims));
        }

        /// <summary>
        /// The underlying Rhino Common BrepTrimList object.
        /// </summary>
        public Rhino.Geometry.Collections.BrepTrimList Trims { get => trims; }

        public int Count => trims.Count;

        /// <summary>
        /// Range checking is left to RhinoCommon. Every read wraps anew, so two reads of one index
        /// give different wrappers sharing one Rhino trim.
        /// </summary>
        public IBrepTrim this[int index]
            => new RhinoBrepTrim(trims[index]);

        /// <summary>
        /// Deferred iterator: nothing is read from trims until the first MoveNext, and each pass
        /// yields new wrappers.
        /// </summary>
        public IEnumerator<IBrepTrim> GetEnumerator()
        {
            IEnumerator<Rhino.Geometry.BrepTrim> rhEnumerator = trims.GetEnumerator();
            while (rhEnumerator.MoveNext())
                yield return new RhinoBrepTrim(rhEnumerator.Current);
        }
    }
}
