/*
 * Models a spring element between two nodes that has no mass and no geometry of its own.
 * finite_element builds a feb.Spring3D whose direction comes from x_direction of its two end
 * nodes. addTo looks those nodes up in the finite element model by node_inds, adds the element and
 * keeps the returned id in _fe_id. The geometric queries return fixed neutral values, and the
 * visitor overloads dispatch to VisitSpring.
 */
using feb;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Models;
using Quadaria.Nodes;
using Quadaria.Results;
using Quadaria.Loads.Combinations;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;
using Quadaria.CrossSections;
using Quadaria.Supports;
using Quadaria.Utilities;
using Quadaria.Materials;
using Quadaria.Joints;
using Model = Quadaria.Models.Model;
using Node = Quadaria.Nodes.Node;

namespace Quadaria.Elements
{
    /// <summary>
    /// ModelSpring implements an almost rigid spring.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ModelSpring : ModelElementStraightLine, ISerializable
    {
        public ModelSpring(
            int ind,
            BuilderBeam builder_beam,
            IReadOnlyList<int> node_inds,
            List<Node> vertices)
            : base(ind, builder_beam, node_inds, vertices) { }

        protected ModelSpring(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        public override ModelElement Clone()
        {
            // Shallow copy; cloneBuilderElement is then called on the copy, not on this instance.
            var clone = (ModelElement)this.MemberwiseClone();
            clone.cloneBuilderElement();
            return clone;
        }

        public override void addTo(
            feb.Model fe_model, LCCombiCollector lcIndexer, int id_num)
        {
            var nodes = new List<feb.Node>() {
                fe_model.node(node_inds[0]),
                fe_model.node(node_inds[1]) };

            feb.Element fe_elem = finite_element(fe_model, nodes, lcIndexer, id_num);
            _fe_id = fe_model.add(fe_elem);
        }
        public override feb.Element finite_element(
            feb.Model fe_model, List<feb.Node> nodes, LCCombiCollector lcIndexer, int id_num)
        {
            // Direction passed to Spring3D as three components, taken from the two end nodes.
            Vector3 ZDirection = x_direction( nodes[0], nodes[1]);

            feb.Element fe_elem =
                new feb.Spring3D(fe_model,
                    nodes[0], nodes[1],
                    crosec.fe_ind(0),
                    ZDirection.X,
                    ZDirection.Y,
                    ZDirection.Z,
                    this.res_alpha);

            fe_elem.id_num(id_num);

            // SWIG wrapper flag: the managed proxy will not delete the native element when it is
            // collected.
            fe_elem.swigCMemOwn = false;

            // Inactive springs are still built and returned, only soft-killed; no loads are
            // attached to a spring in either case.
            if (!IsActive)
            {
                fe_elem.softKilled(true);
            }

            return fe_elem;
        }

        /// <summary>
        /// A spring adds nothing to weight, while its centre of gravity still comes from
        /// cog(model).
        /// </summary>
        public override double weight(IReadOnlyList<Node> nodes) => 0.0;

        public override void weightAndCOG(Model model, out Point3 cog_, out double weight)
        {
            cog_ = cog(model);
            weight = 0.0;
        }

        public override double SurfaceArea(IReadOnlyList<Node> nodes) => 0.0;

        public override double Volume(IReadOnlyList<Node> nodes) => 0.0;

        /// <summary>
        /// Length is fixed at 1.0 for both overloads rather than measured between the nodes.
        /// </summary>
        public override double elementLength(Model model) => 1.0;

        public override double elementLength(feb.Element elem) => 1.0;

        /// <summary>
        /// Springs are never snapped and provide no axis points.
        /// </summary>
        public override bool snapElement(List<Node> nodes, double limit_dist)
            => false;

        public override List<Point3> pointsOnAxis(List<Node> nodes,
                                                  double max_dist, double min_dist)
            => new List<Point3>();

        public override void Accept(ModelElementVisitor visitor) => visitor.VisitSpring(this);
        public override void Accept<T>(IModelElementVisitor<T> v, T arg) => v.VisitSpring(this, arg);
        public override R Accept<R, T>(IModelElementVisitor<R, T> v, T arg) => v.VisitSpring(this, arg);

        protected override void addStressStrainMesh(List<IMesh> meshes, Model model, double ETen, double ECom, List<double> resValues, bool withCaps)
        {
            // no stresses or strains to plot
        }
    }
}
