using System;
using feb;
using Quadaria.Geometry;

namespace Quadaria.Elements
{
    /// <summary>
    /// Contains state data for a given element.
    /// Base point, state data and local coordinate system.
    /// </summary>
    public class ElementState
    {
        /// <summary>
        /// Constructs a new instance of <see cref="ElementState"/>
        /// </summary>
        /// <param name="position">Normalized position between 0 and 1</param>
        /// <param name="basePoint">Base point for this state</param>
        /// <param name="state">State values (forces, displacement, etc.)</param>
        /// <param name="coosys">Local coordinate system</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if <paramref name="position"/> is out of range</exception>
        public ElementState(double position, Point3 basePoint, PointState state, Vector3[] coosys)
        {
            // Both 0 and 1 are accepted; the message string is passed as the parameter name of the
            // exception.
            if (position < 0 || position > 1)
            {
                throw new ArgumentOutOfRangeException("Position has to be between 0 and 1.");
            }
            BasePoint = basePoint;
            State = state;
            Coosys = coosys;
            // Coosys is stored by reference, so changes to the caller's array show through this
            // property.
            Position = position;
        }


        /// <summary>
        /// Normalized position between 0 and 1
        /// </summary>
        public double Position { get; }

        /// <summary>
        /// Gets the base point, from which the states are taken
        /// </summary>
        public Point3 BasePoint { get; }

        /// <summary>
        /// Gets the state, which includes, displacement and forces at the base point 
        /// </summary>
        public PointState State { get; }

        /// <summary>
        /// Gets the local coordinate system origin, and the x, y and z vectors.
        /// </summary>
        public Vector3[] Coosys { get; }
    }
}
