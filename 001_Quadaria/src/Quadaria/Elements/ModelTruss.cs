/*
 * Models a two-node truss element, its conversion into a feb.Truss3D and the meshes that draw it.
 * addTo and finite_element create the solver element with its cross section, buckling lengths and
 * initial normal force, and attach loads only to active trusses. _fe_id ties this object to that
 * solver element; the three mesh methods read it back through model.febmodel.element(fe_id), so
 * addTo must have run first. Each mesh method samples n_ax evenly spaced stations along the
 * element, sketches a cross section at each, then joins them with Utils.generateBeamMesh. Weight,
 * surface and volume are node distance times cross-section values.
 */
using feb;
using Quadaria.CrossSections;
using Quadaria.Geometry;
using Quadaria.Joints;
using Quadaria.Loads;
using Quadaria.Loads.Combinations;
using Quadaria.Materials;
using Quadaria.Models;
using Quadaria.Nodes;
using Quadaria.Supports;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Model = Quadaria.Models.Model;
using Joint = Quadaria.Joints.Joint;
using static Quadaria.Elements.BuilderElementStraightLine;
using Node = Quadaria.Nodes.Node;

namespace Quadaria.Elements
{
    /// <summary>
    /// A truss is a finite element class of one-dimensional
    /// elements that is free form orientation in 3D space,
    /// and that is incapable of resisting bending or shearing effects
    /// </summary>
    [Serializable]
    [DataContract]
    public class ModelTruss : ModelElementStraightLine, ISerializable
    {
        /// <summary>
        /// Construct an object representing a truss/beam.
        /// </summary>
        /// <param name="ind">       the new truss/beam object's index in the Model's elements list </param>
        /// <param name="builder_beam">    the BuilderBeam used to construct the truss/beam object </param>
        /// <param name="node_inds"> list with node indices in the Model's node list </param>
        /// <param name="nodes">     list with beam specific copies of the nodes </param>
        public ModelTruss(int ind, BuilderBeam builder_beam,
                    IReadOnlyList<int> node_inds,
                    List<Node> nodes)
            : base(ind, builder_beam, node_inds, nodes) { }

        protected ModelTruss(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        protected ModelTruss() { }

        public double lg
            => ((BuilderElementStraightLine)this.builder_element).lg;

        public bool bending_stiff
            => ((BuilderBeam)this.builder_element).bending_stiff;

        public override bool IsActive
        {
            get
            {
                bool result = base.IsActive;
                // A truss whose two node indices are equal has zero length and is reported
                // inactive regardless of the base flag; a null or empty node_inds list leaves the
                // base value unchanged.
                if ((node_inds != null) && (node_inds.Count != 0))
                {
                    result = result && !(node_inds[0] == node_inds[1]);
                }
                return result;
            }

            set => base.IsActive = value;
        }

        public Joint joint
        {
            get => ((BuilderBeam)this.builder_element).joint;
            // cloneBuilderElement runs before the joint is written into the builder element.
            set
            {
                cloneBuilderElement();
                ((BuilderBeam)this.builder_element).joint = value;
            }
        }

        /// <summary>
        /// Deep copies an ModelTruss.
        /// </summary>
        public override ModelElement Clone()
        {
            var clone = (ModelElement)this.MemberwiseClone();
            clone.cloneBuilderElement();
            return clone;
        }

        public override void addTo(
            feb.Model fe_model, LCCombiCollector lcIndexer, int id_num)
        {
            // Solver nodes are fetched by the same indices this element holds in node_inds.
            var nodes = new List<feb.Node>() {
                fe_model.node(node_inds[0]),
                fe_model.node(node_inds[1]) };

            feb.Element fe_elem = finite_element(
                fe_model, nodes, lcIndexer, id_num);

            _fe_id = fe_model.add(fe_elem);
        }

        public override feb.Element finite_element(
            feb.Model fe_model, List<feb.Node> nodes, LCCombiCollector lcIndexer, int id_num)
        {
            feb.Truss3D fe_elem =
                new feb.Truss3D(fe_model,
                                nodes[0], nodes[1],
                                crosec.fe_ind(0),
                                res_alpha,
                                lcIndexer.lc_num,
                                buckling_length(BucklingDir.bklY),
                                buckling_length(BucklingDir.bklZ),
                                buckling_length(BucklingDir.bklLT));

            // The initial normal force from the builder element is set on the solver element right
            // after construction.
            fe_elem.nII_initial(builder_element.nII);

            fe_elem.id_num(id_num);

            // SWIG wrapper flag: the managed proxy will not delete the native element when it is
            // collected.
            fe_elem.swigCMemOwn = false;

            // Loads are attached only to active trusses; inactive ones stay in the solver model
            // but are soft-killed.
            if (IsActive)
            {
                addLoads(fe_elem, lcIndexer);
            }
            else
            {
                fe_elem.softKilled(true);
            }

            return fe_elem;
        }

        public void addResultantDispMesh(
            List<IMesh> meshes, Model model, List<double> res_values, bool withCaps)
        {
            // Hidden or inactive trusses add no mesh, and returning here also keeps an empty mesh
            // out of meshes.
            if (!is_visible || !this.IsActive)
            {
                return;
            }

            feb.Element febTruss = model.febmodel.element(fe_id);
            int n_ax = nCroSec(model, febTruss);
            // Stations are evenly spaced from 0 to the full length: with length 6 and n_ax 4, div
            // is 2 and cpos runs 0, 2, 4, 6.
            double div = elementLength(febTruss) / (n_ax - 1);
            double cpos = 0.0;
            Mesh3 mesh = new Mesh3();
            meshes.Add(mesh);
            // At least one face per cross section, even when the display setting is zero or
            // negative.
            int mSegs = Math.Max(model.dp.beam.nCroSecFaces, 1);

            // draw the pipe meshes
            for (int current_ax = 0; current_ax < n_ax; current_ax++)
            {
                feb.PointState state = scaledState(febTruss, cpos, model.lc_super_model_results, model);
                // Strain is built from the resultant translation before scaleDisp, so the values
                // colouring the mesh are unscaled while the drawn position uses the scaled state.
                // The same object serves as both tension and compression strain.
                var strain = new CroSecStrain(0, 0,
                                              state.resDispTrans(model.dp.basic.dispProjector.febProjector));
                state.scaleDisp(model.dp.basic.DisplacementScale);

                Vector3[] coSys = localCoSys(state);
                feb.Vec3d pos = state.pos(model.dp.basic.dispProjector.febProjector);

                var p3 = new Point3(pos.x(), pos.y(), pos.z());

                this.crosec.sketch(mesh, res_values, p3, coSys, strain, strain, mSegs);

                cpos += div;
            }

            Utils.generateBeamMesh(mesh, crosec.sketchGroupSizes(mSegs), 0, n_ax, crosec.sketchFlipFaceNormals(), withCaps);
        }

        public void addCroSecMesh(List<IMesh> meshes, Model model, bool withCaps)
        {
            if (!is_visible || !this.IsActive)
            {
                return;
            }

            feb.Element febTruss = model.febmodel.element(fe_id);
            int n_ax = nCroSec(model, febTruss);
            double div = elementLength(febTruss) / (n_ax - 1);
            double cpos = 0.0;
            Mesh3 mesh = new Mesh3();
            meshes.Add(mesh);
            int mSegs = Math.Max(model.dp.beam.nCroSecFaces, 1);

            // draw the pipe meshes
            for (int current_ax = 0; current_ax < n_ax; current_ax++)
            {
                feb.Vec3d pos;
                Vector3[] coSys;

                // With displacements available the cross section follows the scaled deformed
                // state; otherwise it sits on the undeformed axis of the solver element.
                if (model.displacementsReady())
                {
                    PointState state = scaledState(febTruss, cpos,
                                              model.lc_super_model_results, model);
                    state.scaleDisp(model.dp.basic.DisplacementScale);

                    pos = state.pos(model.dp.basic.dispProjector.febProjector);
                    coSys = localCoSys(state);
                }
                else
                {
                    pos = febTruss.pointOnAxis(cpos);
                    coSys = localCoSys(febTruss);
                }

                var p3 = new Point3(pos.x(), pos.y(), pos.z());

                // No result values or strains are passed, so this mesh shows shape only, with
                // optional colour added below.
                crosec.sketch(mesh, null, p3, coSys, null, null, mSegs);

                cpos += div;
            }

            Color? beam_color;
            // The display setting picks whether colour comes from the element, its cross section
            // or its material; any other setting leaves the mesh uncoloured.
            switch (model.dp.basic.structureColor)
            {
                case StructureColorType.ColorElements:
                    beam_color = this.color;
                    break;
                case StructureColorType.ColorCrossSection:
                    beam_color = this.crosec.color;
                    break;
                case StructureColorType.ColorMaterials:
                    beam_color = this.crosec.material.color;
                    break;
                default: beam_color = null;
                    break;
            }

            if (beam_color is Color color)
            {
                // Runs after all cross sections are sketched, so every vertex of the mesh gets the
                // same colour.
                for (int i = 0; i < mesh.Vertices.Count; ++i)
                {
                    mesh.AddVertexColor(color);
                }
            }

            // The rings are joined only after all n_ax stations have been sketched.
            Utils.generateBeamMesh(mesh, crosec.sketchGroupSizes(mSegs), 0, n_ax, crosec.sketchFlipFaceNormals(), withCaps);
        }

        /// <summary>
        /// Length between the two nodes times area times material gamma: length 4, A 0.01 and gamma
        /// 78.5 give 3.14. The cast throws InvalidCastException if crosec is not a CroSec_Beam.
        /// </summary>
        public override double weight(IReadOnlyList<Node> nodes)
            => nodes[node_inds[0]].pos.DistanceTo(nodes[node_inds[1]].pos) *
               ((CroSec_Beam)(this.crosec)).A *
               ((CroSec_Beam)(this.crosec)).material.gamma();

        public override void weightAndCOG(Model model,
                                          out Point3 cog, out double weight)
        {
            // Centre of gravity is the midpoint of the two nodes shifted by totalEccentricity:
            // nodes at (0,0,0) and (4,0,0) with no eccentricity give (2,0,0).
            cog = 0.5 * (model.nodes[node_inds[0]].pos + model.nodes[node_inds[1]].pos)
                      + totalEccentricity(model);

            double l = model.nodes[node_inds[0]].pos.DistanceTo(model.nodes[node_inds[1]].pos);

            weight = l *
                     ((CroSec_Beam)(this.crosec)).A *
                     ((CroSec_Beam)(this.crosec)).material.gamma();
        }
        /// <summary>
        /// Node distance times the exterior perimeter of the cross section.
        /// </summary>
        public override double SurfaceArea(IReadOnlyList<Node> nodes)
            => nodes[node_inds[0]].pos.DistanceTo(nodes[node_inds[1]].pos) *
               ((CroSec_Beam)(this.crosec)).exteriorPerimeter;

        public override double Volume(IReadOnlyList<Node> nodes)
            => nodes[node_inds[0]].pos.DistanceTo(nodes[node_inds[1]].pos) *
               ((CroSec_Beam)(this.crosec)).A;

        public override double elementLength(Model model)
            => model.nodes[node_inds[0]].pos.DistanceTo(model.nodes[node_inds[1]].pos);

        /// <summary>
        /// The solver element's characteristic length, which the mesh methods divide into stations.
        /// </summary>
        public override double elementLength(feb.Element elem)
            => elem.characteristicLength();

        public override void Accept(ModelElementVisitor visitor) => visitor.VisitTruss(this);
        public override void Accept<T>(IModelElementVisitor<T> v, T arg) => v.VisitTruss(this, arg);
        public override R Accept<R, T>(IModelElementVisitor<R, T> v, T arg) => v.VisitTruss(this, arg);

        /// <summary>
        /// Bending flexibilities are zero for a truss, so the strains built below get no bending
        /// part; derived classes can override both.
        /// </summary>
        virtual protected double _invEIyy(double E) => 0.0;
        virtual protected double _invEIzz(double E) => 0.0;

        protected override void addStressStrainMesh(
            List<IMesh> meshes, Model model, double ETen, double ECom, List<double> resValues, bool withCaps)
        {
            if (!is_visible || !this.IsActive)
            {
                return;
            }
            feb.Element febTruss = model.febmodel.element(fe_id);
            int n_ax = nCroSec(model, febTruss);
            double div = elementLength(febTruss) / (n_ax - 1);
            double cpos = 0.0;
            Mesh3 mesh = new Mesh3();
            meshes.Add(mesh);
            int mSegs = Math.Max(model.dp.beam.nCroSecFaces, 1);

            // Inverse axial stiffness for each modulus: E 210000 and A 0.01 give 1/2100. Separate
            // tension and compression moduli yield two strain sets per station.
            double invEA_Ten = 1 / (ETen * ((CroSec_Beam)this.crosec).A);
            double invEIyy_Ten = _invEIyy(ETen);
            double invEIzz_Ten = _invEIzz(ETen);

            double invEA_Com = 1 / (ECom * ((CroSec_Beam)this.crosec).A);
            double invEIyy_Com = _invEIyy(ECom);
            double invEIzz_Com = _invEIzz(ECom);

            // draw the pipe meshes
            for (int current_ax = 0; current_ax < n_ax; current_ax++)
            {
                feb.PointState state =
                    scaledState(febTruss, cpos, model.lc_super_model_results, model);
                state.scaleDisp(model.dp.basic.DisplacementScale);

                var coSys = this.localCoSys(state);
                feb.Vec3d pos = state.pos(model.dp.basic.dispProjector.febProjector);

                var p3 = new Point3(pos.x(), pos.y(), pos.z());

                var strainTen =
                    new CroSecStrain(state, invEA_Ten, invEIyy_Ten, invEIzz_Ten);
                var strainCom =
                    new CroSecStrain(state, invEA_Com, invEIyy_Com, invEIzz_Com);

                // Both strain sets go to sketch together, one for tension and one for compression
                // at this station.
                crosec.sketch(mesh, resValues, p3, coSys, strainTen, strainCom, mSegs);

                cpos += div;
            }

            Utils.generateBeamMesh(mesh, crosec.sketchGroupSizes(mSegs), 0, n_ax, crosec.sketchFlipFaceNormals(), withCaps);
        }

    } // ModelTruss
} // end ns Quadaria.Elements
