using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using feb;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Nodes;
using Quadaria.Utilities;

namespace Quadaria.Loads
{
    [Serializable()]
    [System.Runtime.Serialization.DataContract()]
    public class MeshUnitLoadNew : MeshUnitLoad, ISerializable
    {
        public MeshUnitLoadNew(IMesh mesh, LoadOrientation ldType, List<Vector3> unitDistLoad, IReadOnlyList<bool> genType) : 
            base (mesh, ldType, unitDistLoad, genType)
        {
        }

        protected MeshUnitLoadNew(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Returns the local axes v[0], v[1] and v[2] = -n, built from the normal n.
        /// </summary>
        public override Vector3[] localCoordinateSystemShell(Vector3 n)
        {
            var v = new Vector3[3];
            double n_len = n.Length;
            // A normal of near-zero length is replaced by the global X axis, so the cross products
            // below never work on a zero vector.
            if (n_len <= 4.94e-322)
            {
                n = new Vector3(1.0, 0.0, 0.0);
                n_len = 1.0;
            }
            n.Unitize();
            // n now has unit length, so n.X is the unit X component. When the test holds, global Y
            // is used as the reference; otherwise global X is.
            if (Math.Abs(n.X) >= (1.0 / Utils.verticality_tol))
            {
                v[0].Y = 1.0; // support direction
            }
            else
            {
                v[0].X = 1.0;
            }
            v[1] = Vector3.CrossProduct(n, v[0]); // support axis
            v[1].Unitize();
            // Recomputing v[0] from v[1] and n makes the first two axes perpendicular to n.
            v[0] = Vector3.CrossProduct(v[1], n);
            v[2] = -n;

            return v;
        }

    }
}
