/*
 * Describes a shell or membrane element on a mesh. Its points come from the mesh vertices, its
 * orientation from the mesh, and its cross section must be a shell section. Snapping replaces the
 * points by node indexes, and the element is kept when at least three distinct nodes remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Quadaria.CrossSections;
using Quadaria.Geometry;
using Quadaria.Utilities;

namespace Quadaria.Elements
{
    /// <summary>
    /// Builder of a shell on a mesh: mesh vertex i becomes the element's node i once snapped.
    /// </summary>
    [Serializable]
    public class BuilderShell : BuilderElement
    {
        protected CroSec crosec_ = CroSec_Default.Instance().shell;
        protected IMesh mesh_;

        protected BuilderShell() { }

        public BuilderShell(IMesh mesh)
        {
            mesh_ = mesh;
            _position = new BuilderElementPositionByPoints(new List<Point3>(mesh.Vertices));
            _orientation = new BuilderElementShellOrientation(mesh);
        }

        protected BuilderShell(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            crosec_ = (CroSec)info.GetValue("CroSec", typeof(CroSec));
            mesh_ = (IMesh)info.GetValue("Mesh", typeof(IMesh));
        }

        public IMesh mesh => mesh_;

        public override CroSec crosec
        {
            set
            {
                // The check runs before assignment, so a rejected section leaves the previous one
                // in place.
                if (!accepts(value))
                    throw new Exception("The provided cross section is not a shell cross section.");
                crosec_ = value;
            }
            get { return crosec_; }
        }

        public override bool accepts(CroSec crosec) { return crosec is CroSec_Shell; }

        /// <summary>
        /// Member-wise copy, so the clone shares the mesh, the cross section and every other
        /// referenced object with the original.
        /// </summary>
        public override BuilderElement Clone() { return (BuilderElement)MemberwiseClone(); }

        public override bool snapElement(List<Point3> nodes, feb.NKDTreeDupli kdtree, MessageLogger logger)
        {
            IReadOnlyList<int> inds = Pos.Indexes(kdtree, logger);
            Pos = new BuilderElementPositionByIndexes(inds);
            // Duplicate indexes count once. A quad with two corners on one node therefore still
            // passes, while fewer than three distinct nodes fail.
            return inds.Distinct().Count() >= 3;
        }

        public override string ToString()
        {
            return (bending_stiff ? "Shell '" : "Membrane '") + id + "';" + _position + "crosec:" + crosec.name + ";"
                + (is_active ? "active;" : "inactive;") + Ori;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // These keys must match the ones read by the deserializing constructor.
            info.AddValue("CroSec", crosec_);
            info.AddValue("Mesh", mesh_);
        }
    }
}
