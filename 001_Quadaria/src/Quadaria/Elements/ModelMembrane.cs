using feb;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Nodes;
using Quadaria.Results;
using Quadaria.Supports;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using Model = Quadaria.Models.Model;
using Node = Quadaria.Nodes.Node;

namespace Quadaria.Elements
{
    [Serializable, System.Runtime.Serialization.DataContract]
    public class ModelMembrane : ModelElement, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// First feb element index of this membrane's triangles; set in addTo from the model's
        /// element count before the triangles are added.
        /// </summary>
        protected int fe_ind_begin_;

        public ModelMembrane(int _ind, BuilderShell _gh_shell, CroSec _crosec, IReadOnlyList<int> _node_inds, List<Node> _vertices)
            : base(_ind, _gh_shell, _node_inds)
        {
            // A beam cross section is accepted and turned into a shell section; any other type
            // throws.
            crosec = _crosec as CroSec_Shell;
            if (crosec == null)
            {
                var crosec_beam = _crosec as CroSec_Beam;
                if (crosec_beam == null)
                {
                    throw new Exception("can not construct Shell or Membrane: type of cross section (" +
                                        _crosec.GetType() + ") is neither valid for Shell-, Membrane- nor Beam-elements.");
                }

                crosec = new CroSec_Shell(crosec_beam);
            }
            
        }

        protected ModelMembrane(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {

        }

        /// <summary>
        /// Gets the mesh of the underlying <see cref="BuilderShell"/>
        /// </summary>
        public IMesh mesh => ((BuilderShell)builder_element).mesh;

        /// <summary>
        /// Gets the begin index of the <see cref="feb.ShellMesh"/> 
        /// </summary>
        public override int fe_ind_begin => fe_ind_begin_;

        /// <summary>
        /// Gets the end index of the <see cref="feb.ShellMesh"/>
        /// <para>Calculated as <see cref="fe_ind_begin"/> + number of faces in <see cref="mesh"/></para>
        /// </summary>
        public override int fe_ind_end => fe_ind_begin_ + mesh.Faces.Count;



        public override bool IsActive
        {
            get
            {
                bool is_active_flg = base.IsActive;
                // Elements with fewer than three node indexes keep the base flag unchanged.
                if (node_inds == null || node_inds.Count < 3)
                    return is_active_flg;
                // Deactivated when node 2 coincides with node 0 or node 1, so a first triangle
                // that collapsed this way counts as inactive.
                is_active_flg = is_active_flg && node_inds[0] != node_inds[2];
                is_active_flg = is_active_flg && node_inds[1] != node_inds[2];
                return is_active_flg;
            }
            set { base.IsActive = value; }
        }

        /// <summary>
        /// Gets the underlying <see cref="ShellMesh"/>
        /// </summary>
        /// <param name="model">Quadaria model</param>
        /// <returns>Shell mesh</returns>
        public ShellMesh feMesh(Model model)
        {
            return model.febmodel.triMesh(fe_id);
        }

        /// <summary>
        /// Gets the underlying <see cref="ShellMesh"/>
        /// </summary>
        /// <param name="febmodel">Feb model</param>
        /// <returns>Shell mesh</returns>
        public ShellMesh feMesh(feb.Model febmodel)
        {
            return febmodel.triMesh(fe_id);
        }

        /// <summary>
        /// Not Implemented
        /// </summary>
        public override ElementStates_OLD GetCrossSectionsStates_OLD(Model model, LCSuperPosition lc_super_pos, bool disp=false)
        {
            return new ElementStates_OLD();
        }

        /// <summary>
        /// Not Implemented
        /// </summary>
        public override void drawCroSecForceOutput(Model model, List<IMesh> meshes, List<PolyLine3> curves, bool fillCSF, double scaling_factor, ElementStates_OLD elemStatesOld)
        {
        }

        /// <summary>
        /// Calculates the total axial (elongation) and bending energy of the shell.
        /// </summary>
        /// <param name="model">Quadaria model</param>
        /// <param name="energy_visitor">The feb energy visitor</param>
        /// <param name="axial">Axial energy part</param>
        /// <param name="bending">Bending energy part</param>
        public override void deformationEnergy(Model model, feb.EnergyVisitor energy_visitor, out List<double> axial, out List<double> bending)
        {
            axial = new List<double>();
            bending = new List<double>();
            // Inactive membranes or ones never added to the feb model (negative id) give empty
            // lists.
            if (!IsActive || fe_id < 0)
                return;
            for (int i = 0; i < model.febmodel.triMesh(fe_id).numberOfElems(); ++i)
            {
                feb.TriMembrane3D triMembrane = model.febmodel.triMesh(fe_id).elem(i);
                // One entry per triangle, in the shell mesh's element order.
                axial.Add(energy_visitor.axialEnergy(triMembrane.ind()));
                bending.Add(energy_visitor.bendingEnergy(triMembrane.ind()));
            }
        }

        /// <summary>
        /// Calculates the mean displacement of the <paramref name="tri_membrane"/>
        /// </summary>
        /// <param name="tri_membrane">The tri membrane</param>
        /// <param name="model">Quadaria model</param>
        /// <returns>Mean displacement</returns>
        public Vector3 meanDisp(feb.TriMembrane3D tri_membrane, Model model)
        {
            return new Vector3(tri_membrane.meanDisp(model.febmodel));
        }

        /// <summary>
        ///  Calculates the displacement of the <paramref name="tri_membrane"/>
        /// </summary>
        /// <param name="tri_membrane">The tri membrane</param>
        /// <param name="coosys">Coordinate system of the displaced tri membrane</param>
        /// <param name="origin">Origin of the displaced tri membrane</param>
        /// <param name="model">Quadaria model</param>
        public void dispLocalCoordinateSystem(feb.TriMembrane3D tri_membrane, out feb.CooSys coosys, out Point3 origin, Model model)
        {
            List<feb.Vec3d> disp_nds = new List<Vec3d>(3);
            origin = new Point3(0, 0, 0);
            // Origin is the mean of the three displaced node positions, in the node order the
            // triangle reports.
            for (int i = 0; i < 3; ++i)
            {
                int node_ind = tri_membrane.node(i).ind();
                Point3 node_disp = model.nodes[node_ind].pos_disp;
                origin += node_disp;
                disp_nds.Add(new feb.Vec3d(node_disp.X, node_disp.Y, node_disp.Z));
            }
            origin /= 3;
            coosys = tri_membrane.coosysDisplaced(disp_nds[0], disp_nds[1], disp_nds[2]);
        }

        /// <summary>
        /// Gets the displaced normal vectors of the mesh https://developer.rhino3d.com/api/RhinoCommon/html/M_Rhino_Geometry_Mesh_ComputeNormals.htm
        /// </summary>
        /// <param name="model">Quadaria model</param>
        /// <returns>Normal vectors</returns>
        public virtual IEnumerable<Vector3> dispNormalVectors(Model model)
        {
            feb.ShellMesh shell_mesh = model.febmodel?.triMesh(fe_id);
            var nds = new List<Vector3>(node_inds.Count);
            mesh.ComputeNormals();
            return mesh.Normals;
        }

        /// <summary>
        /// Gets the total eccentricity from the <see cref="Model"/>
        /// </summary>
        /// <param name="model">Quadaria model</param>
        /// <returns>Total global eccentricity</returns>
        public override Vector3 totalEccentricity(Model model)
        {
            return ecce_glo;
        }

        /// <summary>
        /// Not Implemented
        /// </summary>
        public override void minmaxEpsX(ref double minEpsX, ref double maxEpsX, Model model, LCSuperPosition lc_super_pos)
        {
        }

        /// <summary>
        /// Adds the utilization mesh to the <paramref name="meshes"/>
        /// </summary>
        /// <param name="meshes">Meshes to add the mesh to</param>
        /// <param name="model">Quadaria model</param>
        /// <param name="strains">Strains</param>
        /// <param name="withCaps">True to add caps in each end, otherwise false</param>
        public override void addUtilizationMesh(List<IMesh> meshes, Model model, List<double> strains, bool withCaps)
        {
            if (crosec.material.ft(0) != 0)
            {
                addStressStrainMesh(meshes, model, crosec.material.ft(0), strains);
            }
        }

        /// <summary>
        /// Adds the strain mesh to the <paramref name="meshes"/>
        /// </summary>
        /// <param name="meshes">Meshes to add the mesh to</param>
        /// <param name="model">Quadaria model</param>
        /// <param name="strains">Strains</param>
        /// <param name="withCaps">True to add caps in each end, otherwise false</param>
        public override void addStrainMesh(List<IMesh> meshes, Model model, List<double> strains, bool withCaps)
        {
            addStressStrainMesh(meshes, model, crosec.material.E(0), strains);
        }


        /// <summary>
        /// Adds the stress mesh to the <paramref name="meshes"/>
        /// </summary>
        /// <param name="meshes">Meshes to add the mesh to</param>
        /// <param name="model">Quadaria model</param>
        /// <param name="stresses">Stress</param>
        /// <param name="withCaps">True to add caps in each end, otherwise false</param>
        public override void addStressMesh(List<IMesh> meshes, Model model, List<double> stresses, bool withCaps)
        {
            addStressStrainMesh(meshes, model, 1.0, stresses);
        }


        /// <summary>
        /// Calculates the mass of the mesh of the shells.
        /// <para>Mass is calculated as shell-segment area times the layer height times the item unit weight.</para>
        /// </summary>
        /// <param name="nodes">Nodes</param>
        /// <returns>Total weight of shells</returns>
        public override double weight(IReadOnlyList<Node> nodes)
        {
            double weight = 0;
            for(int face_i=0; face_i<mesh.Faces.Count; ++ face_i)
            {
                // Only the first layer of each face's cross section counts, so elem_crosecs needs
                // at least one entry per mesh face.
                ShellLayer layer = (crosec as CroSec_Shell).elem_crosecs[face_i].layers[0];
                // Per face: area × height × gamma; for example area 2, height 0.01, gamma 78.5
                // gives 1.57.
                weight += (mesh.faceArea(face_i, out Vector3 _) * layer.height * layer.material.gamma());
            }
            return weight;
        }

        /// <summary>
        /// Calculates the area of each segment in the shell <see cref="mesh"/>
        /// <para>Segment face orientation is neglected, and the surface area is calculated by adding an equal downside plane to the model</para>
        /// </summary>
        /// <param name="nodes">Nodes</param>
        /// <returns>Surface area</returns>
        public override double SurfaceArea(IReadOnlyList<Node> nodes)
        {
            // Counts both faces of the sheet: twice the projected mesh area.
            return area() * 2;
        }

        /// <summary>
        /// Calculates the volume by adding each segment area multiplied with the layer height
        /// </summary>
        /// <param name="nodes">Nodes</param>
        /// <returns>Total volume</returns>
        public override double Volume(IReadOnlyList<Node> nodes)
        {
            double volumne = 0;
            for (int face_i = 0; face_i < mesh.Faces.Count; ++face_i)
            {
                ShellLayer layer = (crosec as CroSec_Shell).elem_crosecs[face_i].layers[0];
                // Volume uses only the first layer's height, the same as weight.
                volumne += (mesh.faceArea(face_i, out Vector3 _) * layer.height);
            }
            return volumne;
        }

        /// <summary>
        /// Calculates the total area of the faces of the <see cref="mesh"/>
        /// </summary>
        /// <returns>Area</returns>
        public double area()
        {
            double area = 0.0;
            for (int i = 0; i < mesh.Faces.Count; i++)
                area += mesh.faceArea(i, out Vector3 _);
            return area;
        }

        /// <summary>
        /// Gets the area of a shell element
        /// </summary>
        /// <param name="elem_ind">Element index</param>
        /// <returns>Shell element area</returns>
        public double area(int elem_ind)
        {
            return mesh.faceArea(elem_ind, out Vector3 _);
        }


        /// <summary>
        /// Gets the centroid of a tri membrane
        /// </summary>
        /// <param name="model">Quadaria model</param>
        /// <returns>Centroid coordinate</returns>
        public override Point3 cog(Model model)
        {
            Point3 cog=new Point3();
            double total_mass = 0;
            for (int face_i = 0; face_i < mesh.Faces.Count; ++face_i)
            {
                // Weights each face centroid by area × height without density, so this centre is
                // geometric and can differ from weightAndCOG when materials vary.
                double elem_mass = mesh.faceArea(face_i, out Vector3 _) * crosec.getHeight(face_i);
                total_mass += elem_mass;
                cog += mesh.faceCOG(face_i) * elem_mass;
            }
            // With zero total mass the unscaled sum is returned, which is the origin when no faces
            // exist.
            return total_mass!=0.0 ? cog / total_mass : cog;
        }

        /// <summary>
        /// Calculates the centroid and weight of a tri membrane
        /// </summary>
        /// <param name="model">Quadaria model</param>
        /// <param name="cog">Centroid coordinate</param>
        /// <param name="weight">Total weight</param>
        public override void weightAndCOG(Model model, out Point3 cog, out double weight)
        {
            cog = new Point3();
            weight = 0;
            for (int face_i = 0; face_i < mesh.Faces.Count; ++face_i)
            {
                ShellLayer layer = (crosec as CroSec_Shell)?.elem_crosecs[face_i].layers[0];
                double elem_mass = mesh.faceArea(face_i, out Vector3 _) * layer.height * layer.material.gamma();
                weight += elem_mass;
                cog += mesh.faceCOG(face_i) * elem_mass;
            }
            // Dividing by 1 when the weight is zero leaves cog at the origin for an empty mesh.
            cog /= (weight != 0.0 ? weight : 1.0);
        }

        /// <summary>
        /// Clones <see cref="ModelMembrane"/> and its <see cref="BuilderElement"/>
        /// </summary>
        /// <returns>Clone</returns>
        public override ModelElement Clone()
        {
            // Shallow copy: fields such as crosec stay shared with the original; only the builder
            // element is cloned.
            ModelElement m_new = (ModelElement)this.MemberwiseClone();
            m_new.cloneBuilderElement();
            return m_new;

        }
        /// <summary>
        /// Adds this <see cref="ModelMembrane"/> to a <paramref name="fe_model"/>
        /// </summary>
        /// <param name="fe_model">Feb model to add element to</param>
        /// <param name="lcIndexer">Load collector</param>
        /// <param name="id_num">Unique element id</param>
        public override void addTo(feb.Model fe_model, LCCombiCollector lcIndexer, int id_num)
        {
            // --- add tri-membrane-mesh ---
            feb.ShellMesh fe_mesh = new feb.ShellMesh {swigCMemOwn=false};
            // Must be read before any triangle is added, so that it equals the index of the first
            // triangle added below.
            fe_ind_begin_ = fe_model.numberOfElements();
            // define normal vector for each shell
            System.Collections.Generic.List<feb.Vec3d> tri_x_axs = new List<feb.Vec3d>(mesh.Faces.Count);
            // A single axis given for the whole mesh is repeated by blowUp to one entry per face;
            // for example 1 vector and 4 faces gives 4 copies.
            if (x_ori_given)
            {
                foreach (var vector in x_ori_list)
                {
                    tri_x_axs.Add(new feb.Vec3d(vector.X, vector.Y, vector.Z));
                }
            }
            else
            {
                // there are faster (repeating once and indexing) ways to do this,
                // but it's fast enough as the list is usually short
                tri_x_axs.Add(new feb.Vec3d(1, 0, 0));
            }
            Utils.blowUp(tri_x_axs, mesh.Faces.Count);

            System.Collections.Generic.List<feb.Vec3d> tri_z_axs = new List<feb.Vec3d>(mesh.Faces.Count);
            if (z_ori_given)
            {
                foreach (Vector3 vector in z_ori_list)
                {
                    tri_z_axs.Add(new feb.Vec3d(vector.X, vector.Y, vector.Z));
                }
            }
            else
            {
                // there are faster (repeating once and indexing) ways to do this,
                // but it's fast enough as the list is usually short
                tri_z_axs.Add(null);
            }
            Utils.blowUp(tri_z_axs, mesh.Faces.Count);

            int face_ind = 0;
            foreach (Face3 face in mesh.Faces)
            {
                // Face corners index node_inds, so node_inds must hold a feb node index for every
                // mesh vertex.
                feb.TriMembrane3D tri = new feb.TriMembrane3D(fe_model,
                                fe_model.node(node_inds[face.A]),
                                fe_model.node(node_inds[face.B]),
                                fe_model.node(node_inds[face.C]),
                                crosec.fe_ind(face_ind), tri_x_axs[face_ind], tri_z_axs[face_ind]);
                tri.id_num(id_num);

                double nii = builder_element.nII;
                feb.VectReal nii_vec = new feb.VectReal(3);
                for (int nii_i = 0; nii_i < 3; ++nii_i)
                    nii_vec.Add(nii);
                tri.nII_initial(nii_vec);
                // The native side owns each triangle once it has been added, so the managed
                // wrapper must not free it.
                tri.swigCMemOwn = false;

                fe_mesh.add(tri);
                fe_model.add(tri);
                // Inactive membranes still add their triangles to the model but get no loads.
                if (IsActive)
                {
                    addLoads(tri, lcIndexer);
                }

                ++face_ind;
            }

            // Must come after all triangles are in the mesh and before the mesh is added; the
            // returned id is what feMesh later looks up.
            fe_mesh.finalizeConstruction();
            _fe_id = fe_model.add(fe_mesh);
        }

        /// <summary>
        /// Sets whether the element is active and soft-kills its shell mesh accordingly
        /// </summary>
        /// <param name="model">Quadaria model</param>
        /// <param name="flg">True to activate, false to deactivate</param>
        public override void set_is_active(Model model, bool flg)
        {
            IsActive = flg;
            // The triangles stay in the model and are only switched off, so fe_id must already be
            // valid; call after addTo.
            model.febmodel.triMesh(fe_id).softKilled(!flg);
        }


        /// <summary>
        /// Gets the utilization values of a given load case from the <see cref="Model"/>
        /// <para>Takes the maximum utilizations, of either Von Mises theory of failure, and the second principle of failure</para>
        /// </summary>
        /// <param name="model">Quadaria model</param>
        /// <param name="lc">Load case index</param>
        /// <returns>Utilizations</returns>
        public List<double> utilization(Model model, int lc)
        {
            // The result is read at 1.0 and at -1.0; the larger value per element is kept, so both
            // results must have the same count.
            feb.VectReal strengthRes1 = feMesh(model).elementScalarResult(model.febmodel, feb.SurfaceResultTag.util, 1.0, lc, 1.0);
            feb.VectReal strengthRes2 = feMesh(model).elementScalarResult(model.febmodel, feb.SurfaceResultTag.util, -1.0, lc, 1.0);
            var strengthEleVal = new List<double>(strengthRes1.Count);
            for (int ind = 0; ind < strengthRes1.Count; ind++)
            {
                strengthEleVal.Add(strengthRes1[ind] > strengthRes2[ind] ? strengthRes1[ind] : strengthRes2[ind]);
            }
            return strengthEleVal;
        }


        /// <summary>
        /// Not Implemented
        /// </summary>
        public override bool snapElement(List<Node> nodes, double limit_dist)
        {
            return false;
        }



        public override void Accept(ModelElementVisitor visitor)
        {
            visitor.VisitMembrane(this);
        }

        public override void Accept<T>(IModelElementVisitor<T> v, T arg)
        {
            v.VisitMembrane(this, arg);
        }

        public override R Accept<R, T>(IModelElementVisitor<R, T> v, T arg)
        {
            return v.VisitMembrane(this, arg);
        }


        protected void addStressStrainMesh(List<IMesh> meshes,Model model, double E, List<double> res_values)
        {
        }
    }
}
