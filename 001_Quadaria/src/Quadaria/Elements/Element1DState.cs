using System;
using System.Linq;
using feb;
using Quadaria.Geometry;
using Quadaria.Utilities;

namespace Quadaria.Elements
{
    /// <summary>
    /// Contains state values of a beam element at a specific position
    /// </summary>
    public class Element1DState
    {
        /// <summary>
        /// Both arrays stay null until SetForces or SetGlobalDisplacements is called, so the
        /// getters throw a NullReferenceException before that.
        /// </summary>
        double[] _forces;
        /// <summary>
        /// Layout is t_x, t_y, t_z, r_x, r_y, r_z, matching the BeamDofs order used by the getters.
        /// </summary>
        double[] _displacements;

        /// <summary>
        /// Constructs a new instance of <see cref="Element1DState"/>
        /// </summary>
        /// <param name="position">Normalized position between 0 and 1</param>
        /// <exception cref="ArgumentOutOfRangeException">If position is out of range</exception>
        public Element1DState(double position)
        {
            // The bounds 0 and 1 are both allowed, so states at the element ends are accepted.
            if (position < 0 || position > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(position), "The position should be between 0 and 1.");
            }
            Position = position;
        }

        /// <summary>
        /// Gets the position of this state
        /// </summary>
        public double Position { get; }

        /// <summary>
        /// Gets or set the base point, from which the states are calculated
        /// </summary>
        public Point3 BasePoint { get; set; }

        /// <summary>
        /// Gets or sets the coordinate vectors of the coordinate system, to view the forces in local coordinates
        /// </summary>
        public Vector3[] Coosys { get; set; }


        /// <summary>
        /// Gets the centric force from the degree of freedom (dof) 
        /// </summary>
        /// <param name="dof">Degree of freedom</param>
        /// <returns>Centric force value</returns>
        public double GetForce(BeamDofs dof)
        {
            switch (dof)
            {
                case BeamDofs.t_x:
                    // Slots 0 to 2 hold n, vy, vz and slots 3 to 5 hold mt, my, mz, in the order
                    // SetForces stores them.
                    return _forces[0];
                case BeamDofs.t_y:
                    return _forces[1];
                case BeamDofs.t_z:
                    return _forces[2];
                case BeamDofs.r_x:
                    return _forces[3];
                case BeamDofs.r_y:
                    return _forces[4];
                case BeamDofs.r_z:
                    return _forces[5];
                default:
                    throw new ArgumentOutOfRangeException(nameof(dof));
            }
        }


        /// <summary>
        /// Gets the forces at this position as vectors
        /// </summary>
        /// <returns>Tuple of centric force vector, and moment vector</returns>
        public (Vector3 force, Vector3 moment) GetForceVectors()
        {
            // The first three slots form the force vector and the last three the moment vector; My is
            // stored with "My > 0 compresses +z", the opposite of the moment vector's y component.
            return (new Vector3(_forces[0], _forces[1], _forces[2]), new Vector3(_forces[3], -_forces[4], _forces[5]));
        }


        /// <summary>
        /// Gets the forces in the centroid.
        /// </summary>
        /// <param name="ecc">Excentricity of the element</param>
        /// <returns>Tuple of centric force vector, and moment vector</returns>
        public (Vector3 force, Vector3 moment) GetCentricForceVectors(Vector3 ecc)
        {
            // calculates the forces in the centroid (Schwerpunkt)
            var tx = _forces[3] - _forces[1] * ecc.Z + _forces[2] * ecc.Y;
            // Moves the moments by m' = m + f × e, with e the eccentricity vector; the force
            // vector itself is unchanged. Example: with only vz = 2 and ecc.Y = 0.5, tx = mt + 1.
            var ty = -_forces[4] + _forces[0] * ecc.Z - _forces[2] * ecc.X;
            var tz = _forces[5] - _forces[0] * ecc.Y + _forces[1] * ecc.X;

            return (new Vector3(_forces[0], _forces[1], _forces[2]), new Vector3(tx, ty, tz));
        }

        /// <summary>
        /// Gets the global displacement in the direction of the degree of freedom (dof) 
        /// </summary>
        /// <param name="dof">Degree of freedom</param>
        /// <returns>Displacement value</returns>
        public double GetGlobalDisplacement(BeamDofs dof)
        {
            switch (dof)
            {
                case BeamDofs.t_x:
                    return _displacements[0];
                case BeamDofs.t_y:
                    return _displacements[1];
                case BeamDofs.t_z:
                    return _displacements[2];
                case BeamDofs.r_x:
                    return _displacements[3];
                case BeamDofs.r_y:
                    return _displacements[4];
                case BeamDofs.r_z:
                    return _displacements[5];
                default:
                    throw new ArgumentOutOfRangeException(nameof(dof));
            }
        }


        /// <summary>
        /// Sets the forces (state) at this element state position
        /// </summary>
        /// <param name="n">Normal force along x-axis</param>
        /// <param name="vy">Shearing force along y-axis</param>
        /// <param name="vz">Shearing force along z-axis</param>
        /// <param name="mt">Torsional moment along x-axis</param>
        /// <param name="my">Bending moment around y-axis</param>
        /// <param name="mz">Bending moment around z-axis</param>
        public void SetForces(double n, double vy, double vz, double mt, double my, double mz)
        {
            // A new array is built on every call, so earlier GetForceVectors results do not change
            // later.
            _forces = new[] { n, vy, vz, mt, my, mz };
        }

        /// <summary>
        /// Sets the displacements (state) in global directions at this element state position
        /// </summary>
        /// <param name="tx">Displacement along x-axis</param>
        /// <param name="ty">Displacement along y-axis</param>
        /// <param name="tz">Displacement along z-axis</param>
        /// <param name="rx">Rotational displacement around x-axis</param>
        /// <param name="ry">Rotational displacement around y-axis</param>
        /// <param name="rz">Rotational displacement around z-axis</param>
        public void SetGlobalDisplacements(double tx, double ty, double tz, double rx, double ry, double rz)
        {
            _displacements = new[] { tx, ty, tz, rx, ry, rz };
        }
    }
}
