using System;
using Quadaria.Geometry;

namespace Quadaria.GHopper.Geometry
{
    /// <summary>
    /// Represents a BrepLoop object using Rhino Common BrepLoop functionality.
    /// </summary>
    public class RhinoBrepLoop : IBrepLoop
    {
        /// <summary>
        /// the underlying Rhino Common BrepLoop object.
        /// </summary>
        [NonSerialized, Newtonsoft.Json.JsonIgnore]
        private Rhino.Geometry.BrepLoop loop;

        /// <summary>
        /// Constructor setting up the wrapper class based on the Rhino Common BrepLoop.
        /// </summary>
        /// <param name="loop">the Rhino Common BrepLoop object.</param>
        public RhinoBrepLoop(
            Rhino.Geometry.BrepLoop loop)
        {
            // Null is rejected here so every member can use loop without a check. The field is
            // skipped by JSON serialization, so a loop is not carried over there.
            this.loop = loop ?? throw new ArgumentNullException(nameof(loop));
        }

        /// <summary>
        /// The underlying Rhino Common BrepLoop object.
        /// </summary>
        public Rhino.Geometry.BrepLoop Loop { get => loop; }

        /// <summary>
        /// The list of BrepTrims of this loop.
        /// </summary>
        public IBrepTrimList Trims { get => new RhinoBrepTrimList(loop.Trims); }

        /// <summary>
        /// <para>
        /// The index of this loop in the owning Brep.Loops. 
        /// If this BrepLoop is not contained in a Brep the value of this property is -1. 
        /// </para>
        /// </summary>
        public int LoopIndex { get => loop.LoopIndex; }

        /// <summary>
        /// <para>
        /// The type of this loop.
        /// </para>
        /// </summary>
        public BrepLoopType3 LoopType { get => (BrepLoopType3)loop.LoopType; }

        /// <summary>
        /// <para>
        /// Get a 2d curve representation for a boundary loop of a surface. 
        /// </para>
        /// </summary>
        /// <returns>
        /// 2d curve on success.
        /// </returns>
        public ICurve To2dCurve()
        {
            // Each call builds a new curve. If RhinoCommon returns null, the RhinoCurve
            // constructor throws ArgumentNullException instead of passing null on.
            return new RhinoCurve(loop.To2dCurve());
        }

        /// <summary>
        /// <para>
        /// Get a 3d curve representation for a boundary loop. 
        /// If the underlying surface is closed in a direction, there might exist 
        /// an additional 3d curve segment to close the gap at the seam. 
        /// </para>
        /// </summary>
        /// <returns>
        /// 3d curve on success.
        /// </returns>
        public ICurve To3dCurve()
        {
            // Each call builds a new curve. A null result from RhinoCommon surfaces as
            // ArgumentNullException from the RhinoCurve constructor.
            return new RhinoCurve(loop.To3dCurve());
        }
    }
}
