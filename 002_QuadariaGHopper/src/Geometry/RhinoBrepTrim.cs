using System;
using Quadaria.Geometry;

namespace Quadaria.GHopper.Geometry
{
    /// <summary>
    /// Represents a BrepTrim object using Rhino Common BrepTrim functionality.
    /// </summary>
    public class RhinoBrepTrim : IBrepTrim
    {
        /// <summary>
        /// the underlying Rhino Common BrepTrim object.
        /// </summary>
        [NonSerialized, Newtonsoft.Json.JsonIgnore]
        private Rhino.Geometry.BrepTrim trim;

        /// <summary>
        /// Constructor setting up the wrapper class based on the Rhino Common BrepTrim.
        /// </summary>
        /// <param name="trim">the Rhino Common BrepTrim object.</param>
        public RhinoBrepTrim(
            Rhino.Geometry.BrepTrim trim)
        {
            // Null is rejected here. Face, Edge and EndVertex pass through wrapper constructors
            // that also reject null, so a trim whose Edge or EndVertex is null makes that property
            // throw ArgumentNullException rather than return null.
            this.trim = trim ?? throw new ArgumentNullException(nameof(trim));
        }

        /// <summary>
        /// The underlying Rhino Common BrepTrim object.
        /// </summary>
        public Rhino.Geometry.BrepTrim Trim { get => trim; }

        /// <summary>
        /// <para>
        /// The BrepFace that this BrepTrim is part of.
        /// </para>
        /// </summary>
        public IBrepFace Face { get =>  new RhinoBrepFace(trim.Face); }

        /// <summary>
        /// <para>
        /// The BrepEdge that this BrepTrim is based on.
        /// </para>
        /// </summary>
        public IBrepEdge Edge { get =>  new RhinoBrepEdge(trim.Edge); }

        /// <summary>
        /// <para>
        /// The type of this BrepTrim.
        /// </para>
        /// </summary>
        public BrepTrimType3 TrimType { get => (BrepTrimType3)trim.TrimType; }

        /// <summary>
        /// <para>
        /// Index of the trimming curve.
        /// </para>
        /// </summary>
        public int TrimCurveIndex { get => trim.TrimCurveIndex; }

        /// <summary>
        /// <para>
        /// The BrepVertex that is the end of this trim.
        /// </para>
        /// </summary>
        public IBrepVertex EndVertex { get => new RhinoBrepVertex(trim.EndVertex); }

        /// <summary>
        /// <para>
        /// The index of this trim in the owning brep's Brep.Trims. 
        /// If this BrepTrim is not contained in a Brep the value of this property is -1. 
        /// </para>
        /// </summary>
        public int TrimIndex { get => trim.TrimIndex; }

        /// <summary>
        /// <para>
        /// Determines whether the trim's 3d curve is orientated the same as the Brep edge it references. 
        /// </para>
        /// </summary>
        /// <returns>
        /// true if trim direction is orientated with brep edge; otherwise false.
        /// </returns>
        public bool IsReversed()
        {
            // The result is not cached; every call asks the Rhino trim again.
            return trim.IsReversed();
        }
    }
}
