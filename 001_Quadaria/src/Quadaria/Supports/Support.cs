/*
 * Holds one user-defined support: six restraint flags, optional prescribed displacements tied to a
 * load-case name, an optional local coordinate system, and a node index or a position. addTo turns
 * each flagged degree of freedom into an FE-kernel boundary condition and records the returned
 * handles in fe_bc_ind. transReactForceLocal and rotReactForceLocal read reactions back through
 * those handles, so addTo must run first. GetObjectData and the protected constructor write and
 * read the same named keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Nodes;
using Quadaria.Results;
using Quadaria.Utilities;

namespace Quadaria.Supports
{
    /// <summary>
    /// This class represents supports that have been defined by the user.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Support : SynoRo.Utilities.CommonObject, ICloneable
    {
        ///The six degrees of freedom, ordered as translations along the three spatial directions
        /// and rotations.
        [DataMember]
        public double[] _displacement = new double[6];

        public Support()
        {
        }

        /// <summary>
        /// Creates six false flags, so conditionSet is true but nothing is restrained. The system
        /// is Plane3.Default, so _has_local_coosys stays false.
        /// </summary>
        public Support(int ID) : this()
        {
            node_ind = ID;
            _condition = new List<bool>();
            _local_coosys = Plane3.Default;

            for (int i = 0; i < 6; i++)
                _condition.Add(false);
        }

        /// <summary>
        /// The flags are copied into a new list, so later changes to the caller's list do not reach
        /// this support. The count is not checked here; conditionSet reports whether it is six.
        /// </summary>
        public Support(int ID, IReadOnlyList<bool> cond, Plane3 plane) : this()
        {
            node_ind = ID;
            _condition = new List<bool>(cond);
            setLocalCordinateSystem(plane);
        }

        /// <summary>
        /// In position mode _node_ind stays -1 and indexSet stays false.
        /// </summary>
        public Support(Point3 pos, IReadOnlyList<bool> cond, Plane3 plane) : this()
        {
            position = pos;
            _condition = new List<bool>(cond);
            setLocalCordinateSystem(plane);
        }

        /// <summary>
        /// Rotations are stored as given. ToString passes indices 3 to 5 through Utils.ToDeg, so it
        /// prints them as converted angles.
        /// </summary>
        public Support(int ind,
                       List<bool> conds,
                       Plane3 plane,
                       Vector3 prescribed_trans,
                       Vector3 prescribed_rot,
                       string load_case_name) : this()
        {
            node_ind = ind;
            _condition = new List<bool>(conds);
            setLocalCordinateSystem(plane);
            init_prescribed_disp(prescribed_trans, prescribed_rot, load_case_name);
        }

        public Support(Point3 pos,
                       List<bool> conds,
                       Plane3 plane,
                       Vector3 prescribed_trans,
                       Vector3 prescribed_rot,
                       string load_case_name) : this()
        {
            position = pos;
            _condition = new List<bool>(conds);
            setLocalCordinateSystem(plane);
            init_prescribed_disp(prescribed_trans, prescribed_rot, load_case_name);
        }

        /// <summary>
        /// Each key must match the one written in GetObjectData exactly, or GetValue fails for that
        /// entry.
        /// </summary>
        protected Support(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _displacement = (double[]) info.GetValue("Displacement", typeof(double[]));
            _condition = (List<bool>) info.GetValue("Condition", typeof(List<bool>));
            fe_bc_ind = (List<int>) info.GetValue("FeBcInd", typeof(List<int>));
            lc_name_ = (string) info.GetValue("LCName", typeof(string));
            _has_local_coosys = (bool) info.GetValue("HasLocalCoosys", typeof(bool));
            _local_coosys = (Plane3) info.GetValue("LocalCoosys", typeof(Plane3));
            _node_ind = (int) info.GetValue("NodeInd", typeof(int));
            _node_ind_set = (bool) info.GetValue("NodeIndSet", typeof(bool));
            _pos_set = (bool) info.GetValue("PosSet", typeof(bool));
            _position = (Point3) info.GetValue("Position", typeof(Point3));
        }

        public IReadOnlyList<bool> Condition => _condition;

        public Plane3 local_coosys => _local_coosys;

        public bool hasLocalCoosys => _has_local_coosys;

        public bool indexSet => _node_ind_set;

        public bool positionSet => _pos_set;

        public string LcName => lc_name_;

        /// <summary>
        /// setCondition, ToString and addTo index the flags by degree of freedom 0 to 5, which
        /// needs exactly six entries.
        /// </summary>
        public bool conditionSet => _condition.Count == 6;

        /// <summary>
        /// The parameterless constructor leaves _condition null, so IsValid is false for an
        /// instance built only that way.
        /// </summary>
        public bool IsValid => _condition != null;

        // node index

        public int node_ind
        {
            get => _node_ind;

            // Setting the index clears _pos_set, which switches the support to index mode. The
            // position setter does not clear _node_ind_set, so if the position is assigned last
            // both flags are true. ToString and plane then use the position.
            set
            {
                _node_ind = value;
                _node_ind_set = true;
                _pos_set = false;
            }
        }

        public Point3 position
        {
            get => _position;

            set
            {
                _position = value;
                _pos_set = true;
            }
        }


        [DataMember] private bool _has_local_coosys;

        /// <summary>
        /// The default name "-1" is what lc_ind receives when no prescribed displacement was given.
        /// </summary>
        [DataMember] protected string lc_name_ = "-1";

        [DataMember] protected List<bool> _condition;

        /// <summary>
        ///  Rotation of local coordinate system relative to the global one
        /// </summary>
        [DataMember] private Plane3 _local_coosys;

        /// <summary>
        /// Holds one entry per degree of freedom: -1 where no FE condition was added, otherwise the
        /// index returned by fe_model.add.
        /// </summary>
        [DataMember] protected List<int> fe_bc_ind;
        [DataMember] private int _node_ind = -1;

        [DataMember] private bool _node_ind_set;

        [DataMember] private bool _pos_set;

        [DataMember] private Point3 _position;

        /// <summary>
        /// MemberwiseClone is shallow, so the clone shares _displacement, _condition and fe_bc_ind
        /// with the original. setCondition on either one changes both.
        /// </summary>
        public virtual Support Clone() => (Support) MemberwiseClone();

        public void addTo(Model model, feb.Model fe_model)
        {
            // The order matches _condition and _displacement: entries 0 to 2 are translations and
            // 3 to 5 are rotations.
            feb.Node.DOF[] dofs = {
                                      feb.Node.DOF.x_t, feb.Node.DOF.y_t, feb.Node.DOF.z_t,
                                      feb.Node.DOF.x_r, feb.Node.DOF.y_r, feb.Node.DOF.z_r
                                  };

            // Resetting to -1 on every call makes unrestrained degrees of freedom read as absent
            // in reactForce.
            fe_bc_ind = Enumerable.Repeat(-1, 6).ToList();
            var k = 0;

            foreach (bool b in _condition)
            {
                // k follows the position of b, so the same index selects the flag, the DOF and the
                // displacement.
                if (_condition[k])
                {
                    // For a fixed support the value is 0. The load-case index is looked up from
                    // lc_name_ through the model's combinator.
                    var feSup = new feb.BoundaryCondition(node_ind,
                                                          dofs[k], // degree of freedom
                                                          feb.BoundaryCondition.BCType.disp, // type of support
                                                          _displacement[k], // displacement value (0 for fixed supports)
                                                          model.lc_combinator
                                                               .lc_ind(LcName))
                              { // index of load case (-1 for    self-weight)
                                  swigCMemOwn = false
                              }; 

                    //BC's are not owned by Kart, Kart only has a handle to an BC object in the FE-kernel
                    //BC's are auto destructed when their respective node is destructed

                    fe_bc_ind[k] = fe_model.@add(feSup);
                }

                k++;
            }

            // The local system is sent to the kernel only when it differs from Plane3.Default.
            if (!_has_local_coosys)
                return;

            var xom = new feb.Vec3d(_local_coosys.XAxis.X, _local_coosys.XAxis.Y, _local_coosys.XAxis.Z);
            var yom = new feb.Vec3d(_local_coosys.YAxis.X, _local_coosys.YAxis.Y, _local_coosys.YAxis.Z);

            // With swigCMemOwn false, the managed wrapper does not free the native coordinate
            // system, so the node is left holding it.
            var localcs = new feb.CooSys(xom, yom) { swigCMemOwn = false };

            fe_model.node(node_ind).coosys(localcs);
        }

        /// <summary>
        /// Returns a zero vector when there is no local system.
        /// </summary>
        public Vector3 euler_rotations()
        {
            if (hasLocalCoosys)
                return _local_coosys.eulerRotationsDeg();

            return new Vector3(0, 0, 0);
        }

        public Vector3 globalRotationsDeg()
        {
            if (hasLocalCoosys)
                return _local_coosys.globalRotationsDeg();

            return new Vector3(0, 0, 0);
        }

        /// <summary>
        /// The origin is the position when one is set, otherwise (0,0,0). The axes come from the
        /// local system, otherwise they are global X (1,0,0) and Y (0,1,0).
        /// </summary>
        public Plane3 plane()
        {
            Point3 pos = new Point3(0, 0, 0);
            Vector3 X = new Vector3(1, 0, 0);
            Vector3 Y = new Vector3(0, 1, 0);

            if (positionSet)
                pos = position;

            if (!hasLocalCoosys)
                return new Plane3(pos, X, Y);

            X = _local_coosys.XAxis;
            Y = _local_coosys.YAxis;

            return new Plane3(pos, X, Y);
        }

        /// <summary>
        /// Index 3 selects the three rotational degrees of freedom.
        /// </summary>
        public Vector3 rotReactForceLocal(Model model, LCSuperPosition lcSuperImp)
        {
            return scaledReactForce(model, lcSuperImp, 3);
        }

        /// <summary>
        /// Indices of 6 or more are ignored without notice.
        /// </summary>
        public void setCondition(int tt, bool value)
        {
            if (tt >= 6)
                return;

            _condition[tt] = value;
        }

        public override string ToString()
        {
            string sup;

            if (positionSet)
            {
                UnitConversion unitconv = UnitsConversionFactory.Conv().m();
                sup = "Support:(" + position + ")" + unitconv.unitB + ";";
            }
            else
            {
                sup = "Support:" + node_ind + ";";
            }

            sup += "DOF(";

            for (int i = 0; i < 6; i++)
            {
                sup += _condition[i];
                sup += i < 5 ? " " : string.Empty;
            }

            sup += ");";

            sup += "LC[" + LcName + "];";

            // A free degree of freedom prints "-". A restrained one prints its prescribed value,
            // with rotations converted through ToDeg.
            sup += "DISP(";
            for (int i = 0; i < 6; i++)
            {
                if (_condition[i])
                {
                    sup += i < 3 ? _displacement[i] : Utils.ToDeg(_displacement[i]);
                    sup += i < 5 ? " " : string.Empty;
                }
                else
                {
                    sup += "- ";
                }
            }

            sup += ")";

            sup += "; " + base.ToString();
            return sup;
        }

        /// <summary>
        /// Only the position moves. The node index and the local coordinate system are left
        /// unchanged.
        /// </summary>
        public void Transform(Transform3 xform)
        {
            if (_position != null)
                _position.Transform(xform);
        }

        public Vector3 transReactForceLocal(Model model, LCSuperPosition lcSuperImp)
        {
            return scaledReactForce(model, lcSuperImp, 0);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Displacement", _displacement);
            info.AddValue("Condition", _condition);
            info.AddValue("FeBcInd", fe_bc_ind);
            info.AddValue("LCName", lc_name_);
            info.AddValue("HasLocalCoosys", _has_local_coosys);
            info.AddValue("LocalCoosys", _local_coosys);
            info.AddValue("NodeInd", _node_ind);
            info.AddValue("NodeIndSet", _node_ind_set);
            info.AddValue("PosSet", _pos_set);
            info.AddValue("Position", _position);
        }


        /// <summary>
        /// ind is 0 for translations or 3 for rotations and selects three consecutive entries of
        /// fe_bc_ind. A component stays zero when no condition was added or the kernel condition is
        /// inactive. fe_bc_ind is set by addTo, so that call must come first.
        /// </summary>
        protected Vector3 reactForce(Model model, int lc_num, int ind)
        {
            var r = new Vector3(0, 0, 0);

            for (var i = 0; i < 3; i++)
            {
                if (fe_bc_ind[ind + i] >= 0)
                {
                    feb.BoundaryCondition fe_bc = model.febmodel.boundaryCondition(fe_bc_ind[ind + i]);

                    if (fe_bc.isActive())
                        r[i] = fe_bc.reaction(lc_num);
                }
            }

            return r;
        }

        /// <summary>
        /// Sums each load case's reaction times its factor. For example, factors LC1 = 1.35 and LC2
        /// = 1.5 with x reactions of 10 and 4 give x = 13.5 + 6 = 19.5.
        /// </summary>
        protected Vector3 scaledReactForce(Model model, LCSuperPosition lcSuperImp, int ind)
        {
            var r = new Vector3(0, 0, 0);

            foreach (var comp in lcSuperImp.factors)
                r.Add(comp.Value * reactForce(model, model.lc_combinator.lc_ind(comp.Key), ind));

            return r;
        }

        private void init_prescribed_disp(Vector3 prescribed_trans, Vector3 prescribed_rot, string load_case_name)
        {
            lc_name_ = load_case_name;
            _displacement[0] = prescribed_trans.X;
            _displacement[1] = prescribed_trans.Y;
            _displacement[2] = prescribed_trans.Z;
            _displacement[3] = prescribed_rot.X;
            _displacement[4] = prescribed_rot.Y;
            _displacement[5] = prescribed_rot.Z;
        }

        /// <summary>
        /// Any plane equal to Plane3.Default counts as no local system, so addTo skips the
        /// coordinate transfer for it.
        /// </summary>
        private void setLocalCordinateSystem(Plane3 local_coosys)
        {
            _local_coosys = local_coosys;
            _has_local_coosys = !_local_coosys.Equals(Plane3.Default);
        }
    }

    /// <summary>
    /// Assembly namespace documentation
    /// </summary>
    internal class NamespaceDoc
    {
        // This class is just for documentation purposes. It's necessary to make the documentation
        // generated by Sandcast work.
    }
}
