/*
 * Defines the abstract base for elements of the finite element model. It holds a builder element
 * and forwards most properties to it, such as orientation, cross section, color, visibility,
 * activity and eccentricity. The static build method chooses the concrete subclass from the
 * builder's type, cross section and bending stiffness. Once the solver model exists,
 * copyFEModelNodeIndexes and split_elem rewrite node indexes, ids and builder positions from it.
 * The scaledState methods superimpose load-case results by factor, and addLoads passes the
 * attached loads to the solver element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Quadaria.CrossSections;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Nodes;
using Quadaria.Utilities;

namespace Quadaria.Elements
{
    // Each instance of a model element corresponds to one element in
    // the finite element model.
    [Serializable]
    [DataContract]
    [KnownType(typeof(ModelBeam))]
    [KnownType(typeof(ModelElementStraightLine))]
    [KnownType(typeof(ModelShell))]
    [KnownType(typeof(ModelMembrane))]
    [KnownType(typeof(ModelSpring))]
    [KnownType(typeof(ModelTruss))]
    public abstract class ModelElement : ICloneable, ISerializable
    {
        /// <summary>
        /// Deserialization constructor. It reads the same six keys that GetObjectData writes, so
        /// renaming a key in one place requires the same change in the other.
        /// </summary>
        protected ModelElement(SerializationInfo info, StreamingContext context)
        {
            node_inds_ = (IReadOnlyList<int>)info.GetValue("NodeInds", typeof(IReadOnlyList<int>));
            fe_node_ind_ = (List<int>)info.GetValue("FeNodeInd", typeof(List<int>));
            _eloads = (List<ElementLoad>)info.GetValue("ELoads", typeof(List<ElementLoad>));
            _ind = (int)info.GetValue("Ind", typeof(int));
            _fe_id = (int)info.GetValue("FeId", typeof(int));
            builder_element_ = (BuilderElement)info.GetValue("BuilderElement", typeof(BuilderElement));
        }


        protected ModelElement()
        { }


        /// <summary>
        /// The builder element and node_inds are stored by reference. fe_node_ind_ starts as a
        /// separate list with the same values, so a later change to either list leaves the other
        /// alone. With null node_inds, fe_node_ind_ stays empty.
        /// </summary>
        protected ModelElement(int ind, BuilderElement builder_element, IReadOnlyList<int> node_inds)
        {
            this._ind = ind;
            this.builder_element_ = builder_element;
            this.node_inds_ = node_inds;

            fe_node_ind_ = new List<int>();
            if (node_inds != null)
                foreach (int i in node_inds)
                    fe_node_ind_.Add(i);
        }
        

        /// <summary>
        /// Indexes into the model's node list. SetNodeInds and copyFEModelNodeIndexes replace the
        /// whole list rather than editing it.
        /// </summary>
        [DataMember]
        protected IReadOnlyList<int> node_inds_;
        public IReadOnlyList<int> node_inds => this.node_inds_;
        
        /// <summary>
        /// The public getter returns this mutable list itself, not a copy.
        /// </summary>
        [DataMember]
        protected List<int> fe_node_ind_;
        public List<int> fe_node_ind => this.fe_node_ind_;

        [DataMember]
        protected List<ElementLoad> _eloads = new List<ElementLoad>();
        public IReadOnlyList<ElementLoad> Elem_loads => _eloads;

        /// <summary>
        /// _ind is the position in the model's element list and _fe_id is the element's id in the
        /// solver model. Both are set by set_fe_and_model_index, and split_elem assigns them
        /// directly on clones.
        /// </summary>
        [DataMember]
        protected int _ind;
        [DataMember]
        protected int _fe_id;

        [DataMember]
        BuilderElement builder_element_;
        protected BuilderElement builder_element => builder_element_;
        
        public abstract ModelElement Clone();

        /// <summary>
        /// A beam builder whose cross section is a CroSec_Spring gives a ModelSpring whatever its
        /// bending stiffness. Otherwise bending_stiff selects ModelBeam over ModelTruss. A shell
        /// builder gives ModelShell or ModelMembrane by the same flag. Any other builder type
        /// returns null, so callers must check the result.
        /// </summary>
        public static ModelElement build(int ind, BuilderElement other, List<Node> nodes)
        {
            var indexes = other.Pos.Indexes();

            if (other is BuilderBeam builder_beam)
            {
                if (builder_beam.crosec is CroSec_Spring)
                    return new ModelSpring(ind, builder_beam, indexes, nodes);
                else if (builder_beam.bending_stiff)
                    return new ModelBeam(ind, builder_beam, indexes, nodes);
                else
                    return new ModelTruss(ind, builder_beam, indexes, nodes);
            }
            else if (other is BuilderShell builder_shell)
            {
                CroSec crosec = builder_shell.crosec;

                if (builder_shell.bending_stiff)
                    return new ModelShell(ind, builder_shell, crosec, indexes, nodes);
                else
                    return new ModelMembrane(ind, builder_shell, crosec, indexes, nodes);
            }
            else
                return null;
        }
        
        /// <summary>
        /// Assigns a new list instead of clearing the old one, so a list obtained earlier through
        /// Elem_loads keeps its previous loads.
        /// </summary>
        public void clearLoads()
        {
            _eloads = new List<ElementLoad>();
        }


        /// <summary>
        /// Orientation is read through the builder element's Ori on every access. x_ori_given is
        /// derived from XOri.HasValue, while the y and z flags come from separate properties of
        /// Ori.
        /// </summary>
        public bool y_ori_given => builder_element_.Ori.YOriGiven;
        public bool z_ori_given => builder_element_.Ori.ZOriGiven;
        public Vector3? y_ori => builder_element_.Ori.YOri;
        public Vector3? z_ori => builder_element_.Ori.ZOri;
        public IReadOnlyList<Vector3> z_ori_list => builder_element_.Ori.ZOriList;

        public bool x_ori_given => builder_element_.Ori.XOri.HasValue;
        public Vector3? x_ori => builder_element_.Ori.XOri;
        public IReadOnlyList<Vector3> x_ori_list => builder_element_.Ori.XOriList;

        public bool canBuckle => builder_element_.canBuckle;
        public bool colorIsSet => builder_element_.color.HasValue;

        public ElementEccentricity ecce => builder_element.Ecce;
        public Vector3 ecce_loc => builder_element_.ecce_loc;
        public Vector3 ecce_glo => builder_element_.ecce_glo;
        public bool hasEccent => builder_element_.hasEccent;
        public string id => builder_element_.id;


        public int fe_id => _fe_id;
        /// <summary>
        /// By default an element covers the half-open solver index range [fe_id, fe_id + 1). For
        /// example, fe_id 7 gives begin 7 and end 8. Subclasses can override both ends to cover
        /// more indexes.
        /// </summary>
        public virtual int fe_ind_begin => _fe_id;
        public virtual int fe_ind_end => _fe_id + 1;
        public int ind => _ind;
        /// <summary>
        /// This setter and the ones below write through to the builder element, so elements holding
        /// the same builder element see each other's changes.
        /// </summary>
        public virtual CroSec crosec
        {
            get => builder_element_.crosec;
            set => builder_element_.crosec = value;
        }
        public double nII
        {
            get => builder_element_.nII;
            set => builder_element_.nII = value;
        }
        public Color? color
        {
            get => builder_element_.color;
            set => builder_element_.color = value;
        }
        
        public bool is_visible
        {
            get
            { return builder_element_.is_visible; }
            set
            {
                builder_element_.is_visible = value;
            }
        }

        public virtual bool IsActive
        {
            get
            { return builder_element_.is_active; }
            set
            {
                builder_element_.is_active = value;
            }
        }

        public abstract Vector3 totalEccentricity(Model model);
        public abstract void set_is_active(Model model, bool flg);

        public abstract double weight(IReadOnlyList<Node> nodes);
        public abstract double SurfaceArea(IReadOnlyList<Node> nodes);
        public abstract double Volume(IReadOnlyList<Node> nodes);
        public abstract Point3 cog(Model model);
        public abstract void weightAndCOG(Model model, out Point3 cog, out double weight);

        public abstract void minmaxEpsX(ref double minEpsX, ref double maxEpsX,
            Model model, LCSuperPosition lcSuperImp);

        public abstract void addTo(feb.Model feb_model, LCCombiCollector lcIndexer, int id_num);

        public abstract void addUtilizationMesh(List<IMesh> meshes, Model model, List<double> util_vals, bool withCaps);
        public abstract void addStrainMesh(List<IMesh> meshes, Model model, List<double> strains, bool withCaps);
        public abstract void addStressMesh(List<IMesh> meshes, Model model, List<double> stresses, bool withCaps);

        public abstract ElementStates_OLD GetCrossSectionsStates_OLD(Model model, LCSuperPosition lc_super_pos, bool disp = false);

        public abstract void drawCroSecForceOutput(Model model, List<IMesh> meshes, List<PolyLine3> curves,
            bool fillCSF, double scaling_factor, ElementStates_OLD elemStatesOld);

        public abstract bool snapElement(List<Node> nodes, double limit_dist);

        public abstract void Accept<T>(IModelElementVisitor<T> v, T arg);
        public abstract R Accept<R, T>(IModelElementVisitor<R, T> v, T arg);

        /// <summary>
        /// The test is left to the tester, which receives this element.
        /// </summary>
        public virtual bool is_inside(IInsideBrep inside_brep_tester)
        { return inside_brep_tester.IsInside(this); }
        
        public void SetNodeInds(IReadOnlyList<int> node_inds)
        { this.node_inds_ = node_inds; }
        /// <summary>
        /// Reads the node indexes of the solver element with id fe_id and stores them in both
        /// fe_node_ind_ and a new node_inds_ list. It then swaps in the builder element returned by
        /// clonedBuilderElement and sets the position on that one, not on the builder element held
        /// before the call.
        /// </summary>
        public void copyFEModelNodeIndexes(feb.Model febmodel)
        {
            feb.Element febelem = febmodel.element(fe_id);
            fe_node_ind_ = new List<int>(this.fe_node_ind_.Count);
            var node_inds = new List<int>(node_inds_.Count);
            for (int ni = 0; ni < febelem.nNodes(); ni++)
            {
                int nni = febelem.node(ni).ind();
                fe_node_ind_.Add(nni);
                node_inds.Add(nni);
            }
            node_inds_ = node_inds;
            builder_element_ = clonedBuilderElement();
            builder_element_.Pos = new BuilderElementPositionByIndexes(node_inds);
        }
        public BuilderElement BuilderElement()
        { return builder_element_; }
        /// <summary>
        /// Replaces the field with a clone and does nothing when it is null. clonedBuilderElement
        /// instead returns the clone and leaves the field unchanged. Both pass this element to
        /// Clone.
        /// </summary>
        public void cloneBuilderElement()
        {
            if (builder_element_ != null)
                builder_element_ = (BuilderElement)builder_element_.Clone(this);
        }
        public virtual BuilderElement clonedBuilderElement()
        { return (BuilderElement)builder_element_?.Clone(this); }

        public void set_fe_and_model_index(int mo_ind, int fe_ind)
        {
            _ind = mo_ind;
            _fe_id = fe_ind;
        }

        /// <summary>
        /// Copies axes 0, 1 and 2 of the state's coordinate system into solu[0..2]. Setting
        /// swigCMemOwn gives the managed wrapper ownership of the native object, and GC.KeepAlive
        /// keeps the wrapper alive until after the last axis is read.
        /// </summary>
        public Vector3[] localCoSys(feb.PointState state)
        {
            var coosys = state.coosys();
            coosys.swigCMemOwn = true;
            var solu = new Vector3[3];
            for (int m = 0; m < 3; m++)
            {
                solu[m].X = coosys.axis(m).x();
                solu[m].Y = coosys.axis(m).y();
                solu[m].Z = coosys.axis(m).z();
            }
            GC.KeepAlive(coosys);
            return solu;
        }

        /// <summary>
        /// Does the same for an element's coordinate system, but sets no ownership flag and makes
        /// no KeepAlive call.
        /// </summary>
        public Vector3[] localCoSys(feb.Element elem)
        {
            var coosys = elem.coosys();
            Vector3[] solu = new Vector3[3];
            for (int m = 0; m < 3; m++)
            {
                solu[m].X = coosys.axis(m).x();
                solu[m].Y = coosys.axis(m).y();
                solu[m].Z = coosys.axis(m).z();
            }
            return solu;
        }


        /// <summary>
        /// Returns the first node's position moved by the third local axis vector. For example, a
        /// node at (0,0,0) with a z axis of (0,0,1) gives (0,0,1).
        /// </summary>
        public virtual Point3 referencePointOnZAxis(Model model)
        {
            feb.Element febelem = model.febmodel.element(this.fe_id);
            Vector3[] loc = localCoSys(febelem);
            return new Point3(new Vector3(model.nodes[node_inds[0]].pos) + loc[2]);
        }

        /// <summary>
        /// Returns the plain average of the displaced node positions. For example, nodes displaced
        /// to (0,0,0) and (2,0,0) give (1,0,0).
        /// </summary>
        public virtual Point3 midpoint_disp(Model model, LCSuperPosition lc_super_pos)
        {
            Point3 mp = new Point3();
            foreach (var ni in this.node_inds)
                mp = mp + model.nodes[ni].pos_disp;
            mp /= node_inds.Count;
            return mp;
        }
        /// <summary>
        /// Evaluates the interior state at pos for each load case and scales it by that case's
        /// factor. The first scaled state becomes the accumulator and the rest are added into it.
        /// For example, factors {A: 1.35, B: 1.5} give 1.35·SA + 1.5·SB. The method throws when the
        /// model has no load cases and returns null when factors is empty.
        /// </summary>
        public virtual feb.PointState scaledState(feb.Element element, double pos, LCSuperPosition lc_super_pos,
            Model model)
        {
            if (model.numLC == 0)
                throw new Exception("Can not superimpose load cases because there are none.");

            feb.PointState feb_solu_state = null;
            foreach (var lc in lc_super_pos.factors)
            {
                feb.PointState state = element.interiorState(model.febmodel, model.lc_combinator.lc_ind(lc.Key),
                    pos, model.dp.basic.DisplayEccentricities);
                state.swigCMemOwn = true;
                state.scale(lc.Value);
                if (feb_solu_state == null)
                {
                    feb_solu_state = state;
                } else
                {
                    feb_solu_state.add(state);
                }                   
            }
            return feb_solu_state;
        }        
        /// <summary>
        /// Same superposition as scaledState, but each state is evaluated with interiorStateAtT at
        /// parameter t.
        /// </summary>
        public virtual feb.PointState scaledStateAtT(feb.Element element, double t, LCSuperPosition lc_super_pos,
            Model model)
        {
            if (model.numLC == 0)
                throw new Exception("Can not superimpose load cases because there are none.");

            feb.PointState feb_solu_state = null;
            foreach (var lc in lc_super_pos.factors)
            {
                feb.PointState state = element.interiorStateAtT(model.febmodel, model.lc_combinator.lc_ind(lc.Key),
                    t, model.dp.basic.DisplayEccentricities);
                state.swigCMemOwn = true;
                state.scale(lc.Value);
                if (feb_solu_state == null)
                {
                    feb_solu_state = state;
                }
                else
                {
                    feb_solu_state.add(state);
                }
            }
            return feb_solu_state;
        }
        
        public void add(ElementLoad eload)
        { _eloads.Add(eload); }
        /// <summary>
        /// Adds one axial and one bending energy value only when the element is active and fe_id is
        /// not negative. In every other case both lists are returned empty.
        /// </summary>
        public virtual void deformationEnergy(Model model, feb.EnergyVisitor energy_visitor, out List<double> axial,
            out List<double> bending)
        {
            axial = new List<double>();
            bending = new List<double>();
            if (this.IsActive && this.fe_id >= 0)
            {
                axial.Add(energy_visitor.axialEnergy(this.fe_id));
                bending.Add(energy_visitor.bendingEnergy(this.fe_id));
            }
        }
        /// <summary>
        /// The base implementation reports zero for N, V and M.
        /// </summary>
        public virtual void resultantCroSecForces(Model model, LCSuperPosition lc_super_pos,
            out double N, out double V, out double M)
        { N = M = V = 0; }

        /// <summary>
        /// Replaces elems[ind] with a clone that takes its nodes from the solver model, then
        /// follows the chain of splitElemInd ids until one is 0. Each step clones the previous
        /// element, assigns the sub id and nodes, and sets parent_ind = ind on the new builder
        /// element. This is safe because copyFEModelNodeIndexes has already swapped in a clone. The
        /// new element is appended with _ind equal to its list position. For example, with 10
        /// elements and sub ids 31, 32, 0, new elements land at 10 and 11. The original id then
        /// maps to [10, 11], and "10" and "11" each map to themselves.
        /// </summary>
        public void split_elem(int ind, feb.Model _feb_model, List<ModelElement> elems,
            IdMapper idMapper)
        {
            elems[ind] = elems[ind].Clone();
            ModelElement elem = elems[ind];
            elem.copyFEModelNodeIndexes(_feb_model);
            int sub_id = _feb_model.element(elem.fe_id).splitElemInd();
            int st_ind = elems.Count;
            int n_splits = 0;
            while (sub_id != 0)
            {
                elem = elem.Clone();
                elem._fe_id = sub_id;
                elem.copyFEModelNodeIndexes(_feb_model);
                elem.builder_element_.parent_ind = ind;
                elem._ind = elems.Count;
                elems.Add(elem);
                sub_id = _feb_model.element(elem.fe_id).splitElemInd();
                n_splits++;
            }
            idMapper.Enlist(elems[ind].id, Enumerable.Range(st_ind, n_splits).ToList());
            idMapper.Enlist(string.Empty, Enumerable.Range(st_ind, n_splits).ToList());
            foreach (int i in Enumerable.Range(st_ind, n_splits))
                idMapper.Enlist(i.ToString(), i);
        }

        /// <summary>
        /// Two nodes give their distance. Any other count gives the diagonal of the nodes'
        /// axis-aligned bounding box. For example, corners (0,0,0), (3,0,0), (3,4,0) and (0,4,0)
        /// give 5.
        /// </summary>
        public double characteristic_length(List<Node> nodes)
        {
            double len = 0.0;
            if (this.node_inds.Count == 2)
                len = nodes[this.node_inds[0]].pos.DistanceTo(nodes[this.node_inds[1]].pos);
            else
            {
                double minx = double.MaxValue;
                double miny = double.MaxValue;
                double minz = double.MaxValue;
                double maxx = double.MinValue;
                double maxy = double.MinValue;
                double maxz = double.MinValue;
                foreach (int node_ind in this.node_inds)
                {
                    Point3 pnt = nodes[node_ind].pos;
                    minx = minx < pnt.X ? minx : pnt.X;
                    miny = miny < pnt.Y ? miny : pnt.Y;
                    minz = minz < pnt.Z ? minz : pnt.Z;
                    maxx = maxx > pnt.X ? maxx : pnt.X;
                    maxy = maxy > pnt.Y ? maxy : pnt.Y;
                    maxz = maxz > pnt.Z ? maxz : pnt.Z;
                }
                len = (new Point3(minx, miny, minz)).DistanceTo(new Point3(maxx, maxy, maxz));
            }
            return len;
        }
        /// <summary>
        /// The base implementation does nothing.
        /// </summary>
        public virtual void Accept(ModelElementVisitor visitor) {}

        object ICloneable.Clone() => Clone();


        /// <summary>
        /// Writes the six keys read by the deserialization constructor. A null info throws
        /// ArgumentNullException.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException("info");

            info.AddValue("NodeInds", node_inds_);
            info.AddValue("FeNodeInd", fe_node_ind_);
            info.AddValue("ELoads", _eloads);
            info.AddValue("Ind", _ind);
            info.AddValue("FeId", _fe_id);
            info.AddValue("BuilderElement", builder_element_);
        }

        /// <summary>
        /// Every attached load receives the solver element's own characteristic length, not the
        /// value from characteristic_length.
        /// </summary>
        protected void addLoads(feb.Element feb_elem, LCCombiCollector lcIndexer)
        {
            double charLen = feb_elem.characteristicLength();
            foreach (var eload in _eloads)
                eload.AddToFebElement(feb_elem, charLen, lcIndexer);
        }
    }
}
