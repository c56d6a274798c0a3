/*
 * Builds a triangular shell element for the solver. The constructor makes sure the cross-section
 * is a shell one, converting a beam cross-section if needed. addTo turns each face of the
 * element's mesh into one native feb.TriShell3D, added both to the solver model and to a ShellMesh
 * block whose id becomes fe_id. Once displacements exist, dispNormalVectors rotates each vertex
 * normal by its node's rotation.
 */
using feb;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Nodes;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;
using Plane = Quadaria.Geometry.Plane3;
using Model = Quadaria.Models.Model;
using Node = Quadaria.Nodes.Node;

namespace Quadaria.Elements
{
    [Serializable]
    [DataContract]
    public class ModelShell : ModelMembrane, ISerializable
    {
        public ModelShell(int _ind,BuilderShell _gh_shell, Quadaria.CrossSections.CroSec _crosec,
            IReadOnlyList<int> _node_inds, List<Node> _vertices) : base(_ind,_gh_shell, _crosec, _node_inds, _vertices)
        {
            // The base constructor receives the raw cross-section; here it is narrowed to the
            // shell type.
            crosec = _crosec as Quadaria.CrossSections.CroSec_Shell;

            if (crosec == null)
            {
                Quadaria.CrossSections.CroSec_Beam csb = _crosec as Quadaria.CrossSections.CroSec_Beam;
                if (csb == null)
                    throw new Exception("can not construct Shell: type of cross section (" + _crosec.GetType() +
                        ") is neither valid for Shell- nor Beam-elements.");
                // A beam cross-section is wrapped into a new shell cross-section; any other type
                // throws above.
                crosec = new CrossSections.CroSec_Shell(csb);
            }
        }// constructor
        #region serialization

        protected ModelShell(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion

        public override void Accept(ModelElementVisitor visitor)
        {
            visitor.VisitShell(this);
        }

        // Implementation of visitor-pattern
        public override void Accept<T>(IModelElementVisitor<T> v, T arg) { v.VisitShell(this, arg); }

        // Another implementation of visitor-pattern
        public override R Accept<R, T>(IModelElementVisitor<R, T> v, T arg) { return v.VisitShell(this, arg); }

        public override void addTo(feb.Model fe_model, LCCombiCollector lcIndexer, int id_num)
        {
            feb.ShellMesh block = new feb.ShellMesh();
            block.swigCMemOwn = false;
            // The element count is read before any triangle is added, so it is the solver index of
            // this shell's first triangle, since the loop adds the triangles one after another.
            this.fe_ind_begin_ = fe_model.numberOfElements();

            // set the rotation vectors
            List<feb.Vec3d> vx_rots = new List<feb.Vec3d>(this.mesh.Faces.Count);
            // The x orientations come from x_ori_list when given, otherwise the single default
            // global X axis is used.
            if (this.x_ori_given)
                foreach (Vector3 v in this.x_ori_list)
                    vx_rots.Add(new feb.Vec3d(v.X, v.Y, v.Z));
            else
                vx_rots.Add(new feb.Vec3d(1.0, 0.0, 0.0));
            // The loop reads one x and one z rotation per face, so both lists must reach
            // Faces.Count entries after their blowUp calls.
            Utils.blowUp(vx_rots, this.mesh.Faces.Count);

            List<feb.Vec3d> vz_rots = new List<feb.Vec3d>(this.mesh.Faces.Count);
            if (this.z_ori_given)
                foreach (Vector3 v in this.z_ori_list)
                    vz_rots.Add(new feb.Vec3d(v.X, v.Y, v.Z));
            else
                vz_rots.Add(null);
            Utils.blowUp(vz_rots, this.mesh.Faces.Count);

            int obj_ind_cnt = 0;
            foreach (Face3 face in this.mesh.Faces)
            {
                // Face corner indices select from node_inds, and obj_ind_cnt picks this face's
                // cross-section solver index and rotation vectors.
                feb.TriShell3D fe_elem = new feb.TriShell3D(fe_model, fe_model.node(node_inds[face.A]),
                                        fe_model.node(node_inds[face.B]),
                                        fe_model.node(node_inds[face.C]),
                                        this.crosec.fe_ind(obj_ind_cnt), vx_rots[obj_ind_cnt], vz_rots[obj_ind_cnt]);

                fe_elem.id_num(id_num);
                double nII = builder_element.nII;
                feb.VectReal nII_inits = new feb.VectReal(3);
                for (int n = 0; n < 3; n++)
                    nII_inits.Add(nII);
                fe_elem.nII_initial(nII_inits);
                // Setting swigCMemOwn to false stops the C# wrapper from freeing the native
                // triangle, which the block and model still reference.
                fe_elem.swigCMemOwn = false;
                block.@add(fe_elem);

                fe_model.@add(fe_elem);
                // Inactive shells still add their triangles but receive no loads.
                if (IsActive)
                    this.addLoads(fe_elem, lcIndexer);

                obj_ind_cnt += 1;
            }

            // The block is finalized before it is added, and the returned id becomes fe_id.
            block.finalizeConstruction();
            this._fe_id = fe_model.@add(block);
        }

        public override bool snapElement(List<Node> nodes, double limit_dist)
        {
            // Shells are never snapped, whatever the distance.
            return false;
        }

        /// <summary>
        /// Get list with normal vectors of this shell. One for each node.
        /// </summary>
        /// <param name="model">model containing this shell</param>
        /// <returns> the list of n1, n2, .. corresponding to nodes 1 2 ... </returns>
        public override IEnumerable<Vector3> dispNormalVectors(Model model)
        {
            model.febmodel?.triMesh( fe_id);
            var ret = new List<Vector3>(node_inds.Count);
            this.mesh.ComputeNormals();
            // Vertex i of the mesh is taken to be the node at node_inds[i].
            for (int i = 0; i < this.mesh.Vertices.Count; i++)
            {
                Vector3 vn = this.mesh.Normals[i];
                // Without a solver model or ready displacements, the undeformed mesh normal is
                // returned.
                if (model.febmodel != null && model.febmodel.displacementsReady())
                {
                    feb.Quaternion q1 = model.febmodel.node(node_inds[i]).rotation(model.febmodel, model.lc_super_model_displacements);
                    feb.Vec3d vnorm = new feb.Vec3d(vn.X, vn.Y, vn.Z);
                    feb.Vec3d vrot = q1.rotatedVector( vnorm);
                    vn = new Vector3(vrot.x(), vrot.y(), vrot.z());
                }
                ret.Add(vn);
            }
            return ret;
        }
    }
}
