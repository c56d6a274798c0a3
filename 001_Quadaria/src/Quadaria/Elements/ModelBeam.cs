/*
 * A beam element of the model, extending the truss element, that must carry a beam cross section.
 * It turns into a feb Beam3D between its two nodes, with eccentricity, cross-section index,
 * buckling lengths and loads. Visitors reach it through VisitBeam, and a serialization constructor
 * restores it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using feb;
using Quadaria.CrossSections;
using Quadaria.Loads.Combinations;
using Quadaria.Nodes;

namespace Quadaria.Elements
{
    [System.Serializable]
    [DataContract()]
    public class ModelBeam : ModelTruss, ISerializable
    {
        public ModelBeam(int ind, BuilderBeam other,
           IReadOnlyList<int> node_inds, List<Quadaria.Nodes.Node> vertices)
           : base(ind, other, node_inds, vertices)
        {
            // The as-cast gives null for any non-beam cross section, so the exception here stops
            // the later casts in _invEIyy and _invEIzz from failing.
            crosec = other.crosec as CroSec_Beam;
            if (crosec == null)
                throw new System.Exception("can not construct Truss: type of cross section (" + (other.crosec?.GetType())?.ToString() + ") does not match. It has to be a beam cross section. ");
        }

        protected ModelBeam(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        protected ModelBeam() {}


        public override void Accept(ModelElementVisitor visitor)
        {
            visitor.VisitBeam(this);
        }

        public override void Accept<T>(IModelElementVisitor<T> v, T arg)
        {
            v.VisitBeam(this, arg);
        }

        public override R Accept<R, T>(IModelElementVisitor<R, T> v, T arg)
        {
            return v.VisitBeam(this, arg);
        }


        public override void addTo(Model fe_model,
            LCCombiCollector lcIndexer,
            int id_num)
        {
            // Both end nodes are looked up in fe_model by node_inds, so those nodes must already
            // be in fe_model.
            List<feb.Node> nodes = new List<feb.Node>
            {
                fe_model.node(node_inds[0]),
                fe_model.node(node_inds[1])
            };
            Element fe_beam = finite_element(fe_model, nodes, lcIndexer, id_num);
            _fe_id = fe_model.add(fe_beam);
        }

        public override ModelElement Clone()
        {
            // MemberwiseClone makes a shallow copy, and cloneBuilderElement is then called on the
            // copy only.
            var copy = (ModelElement)MemberwiseClone();
            copy.cloneBuilderElement();
            return copy;
        }

        public override Element finite_element
        (feb.Model fe_model, List<feb.Node> nodes,
            Quadaria.Loads.Combinations.LCCombiCollector lcIndexer,
            int id_num)
        {
            // One eccentricity object is passed for both beam ends.
            Eccentricity e = fe_model.eccentricity(ecce.fe_ind);
            // Cross-section index 0 is used, and the buckling lengths are given for the Y, Z and
            // lateral-torsional directions.
            var fe_beam = new Beam3D(fe_model, nodes[0], nodes[1], crosec.fe_ind(0), res_alpha, lcIndexer.lc_num,
                e, e,
                buckling_length(BuilderElementStraightLine.BucklingDir.bklY),
                buckling_length(BuilderElementStraightLine.BucklingDir.bklZ),
                buckling_length(BuilderElementStraightLine.BucklingDir.bklLT));

            fe_beam.nII_initial(builder_element.nII);
            fe_beam.id_num(id_num);
            // memory management of fe_beam
            // is handled by the ModelBeam
            fe_beam.swigCMemOwn = false;

            // An inactive beam is still returned but is soft-killed and gets no loads.
            if (IsActive)
                addLoads(fe_beam, lcIndexer);
            else
                fe_beam.softKilled(true);

            return fe_beam;
        }

        /// <summary>
        /// Creates a copy of the current beam and changes the nodes that are connected to it.
        /// Used by joints.
        /// </summary>
        public ModelBeam SetNodeInds(List<int> node_inds)
        {
            // The clone keeps the original's node indices unchanged; the given list is assigned to
            // the copy, not copied.
            ModelBeam copy = (ModelBeam)Clone();
            copy.node_inds_ = node_inds;
            return copy;
        }

        #region private methods
        protected override double _invEIyy(double E)
        {
            // Inverse bending stiffness 1/(E·Iyy); with E = 2.1e8 and Iyy = 1e-5 this is 1/2100,
            // about 4.76e-4.
            return 1 / (E * ((CroSec_Beam)crosec).Iyy);
        }

        protected override double _invEIzz(double E)
        {
            return 1 / (E * ((CroSec_Beam)crosec).Izz);
        }
        #endregion
    }
}
