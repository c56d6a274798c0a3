using System;
using Quadaria.Elements;
using Quadaria.Nodes;
using Quadaria.Geometry;
using Quadaria.Utilities;
using feb;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Node = Quadaria.Nodes.Node;

namespace Quadaria.Loads
{
    /// <summary>
    /// This load acts on all the elements of one node.
    /// A set of elements can be assigned to a point mass load.
    /// This set consists of elements that should share the given mass.
    /// The given mass is divided by the number of all elements assigned to this load.
    /// The force vector of the point-mass load is calculated by a gravity vector given in the ModelBuilder-component.
    /// This gravity vector is multiplied with the mass share of every element.
    /// The resulting force vector acts on the node, that has been assigned to this load as well.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PointMass : Load, ISerializable
    {
        /// <summary>
        /// Readonly, so mass and rho can only change by making a new instance.
        /// </summary>
        [DataMember]
        private readonly double _mass;

        [DataMember]
        private readonly double _rho;


        [DataMember]
        private bool _node_ind_set = false;

        [DataMember]
        private int _node_ind = -1;

        [DataMember]
        private bool _pos_set = false;

        [DataMember]
        private Point3 _position;


        /// <summary>
        /// All point masses use load-case name "-1" rather than one passed in by the caller.
        /// </summary>
        public PointMass()
            : base(lc_name: "-1")
        { }

        /// <summary>
        /// The copy keeps the node, position, mass and flags, but the load-case name is reset to
        /// "-1".
        /// </summary>
        public PointMass(PointMass other)
            : base(lc_name: "-1")
        {
            _node_ind = other._node_ind;
            _position = other._position;
            _mass = other._mass;
            _rho = other._rho;
            _pos_set = other._pos_set;
            _node_ind_set = other._node_ind_set;
        }

        public PointMass(int ID, double m, double rho)
            : base(lc_name: "-1")
        {
            // Assigning through the node_ind property sets the index flag and clears the position
            // flag.
            node_ind = ID; _mass = m; _rho = rho;
        }

        public PointMass(Point3 pos, double m, double rho)
            : base(lc_name: "-1")
        {
            // Assigning through the position property sets the position flag, which causes
            // setNodeInd to snap it to a node.
            position = pos; _mass = m; _rho = rho;
        }

        /// <summary>
        /// Keys must match the ones written in GetObjectData.
        /// </summary>
        protected PointMass(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
            _mass = (double)info.GetValue(
              "Mass",
              typeof(double));

            _rho = (double)info.GetValue(
              "Rho",
              typeof(double));

            _node_ind_set = (bool)info.GetValue(
              "NodeIndSet",
              typeof(bool));

            _node_ind = (int)info.GetValue(
              "NodeInd",
              typeof(int));

            _pos_set = (bool)info.GetValue(
              "PosSet",
              typeof(bool));

            _position = (Point3)info.GetValue(
              "Position",
              typeof(Point3));
        }

        public double Rho
        {
            get { return _rho; }
        }

        public bool indexSet
        {
            get { return _node_ind_set; }
        }

        public bool positionSet
        {
            get { return _pos_set; }
        }

        public override BoundingBox3 BoundingBox
        {
            get
            {
                return new BoundingBox3(0, 0, 0, 5, 5, 5);
            }
        }

        /// <summary>
        /// Return the character color.
        /// Use this when displaying loads so that different types of load will have different default colors.
        /// </summary>
        public override Color CharColor => INIReader.Instance().asColor("load_point_mass", Color.FromName("DarkGreen"));

        public int node_ind
        {
            get
            {
                return _node_ind;
            }
            set
            {
                _node_ind = value;

                // Since a new index is assigned we have to refresh the position no matter if it was set from outside or not.

                _pos_set = false;
                // Once an index is set, setNodeInd no longer searches by position.
                _node_ind_set = true;
            }
        }

        public Point3 position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;

                _pos_set = true;
            }
        }


        public override void Accept<T>(IModelLoadVisitor<T> v, T arg)
        {
            v.VisitPointMassLoad(this, arg);
        }

        public double mass()
        {
            return _mass;
        }

        public override double MaxAbsLoad()
        {
            // Fixed value, not derived from the mass.
            return 1.0;
        }

        /// <summary>
        /// Resolves the node index and checks it; i is used only in error messages.
        /// </summary>
        public PointMass setNodeInd(int i, NKDTree nodes_tree, List<Node> vertices, double limit_dist)
        {
            // Starts by working on this instance; it is replaced by a clone only when the position
            // snaps to a node.
            PointMass pm = this;
            // If a point-mass has no index but a position we have to search for a node at that position first.
            if (pm.positionSet)
            {
                // -1 means no node lies within limit_dist of the position.
                var node_idx = nodes_tree.snapIndex_isNear(pm.position.X, pm.position.Y, pm.position.Z, limit_dist);
                
                if (node_idx != -1)
                {
                    // The deep-copy shall make sure that caching of the results works.
                    // (Geometry changes, data does not.)
                    pm = (PointMass)pm.Clone();
                    // Setting the index on the clone clears its position flag, so a later call
                    // keeps this node and does not search again.
                    pm.node_ind = node_idx;
                }
                else
                {
                    throw new Exception("Point-mass: Could not find node at (" + pm.position.X + "/" + pm.position.Y + "/" + pm.position.Z + ") where point-mass number " + i + " is attached.");
                }
            }
            if (!pm.indexSet)
            {
                throw new Exception("Point-mass number " + i + " is not attached to any node.");
            }
            // The index must lie in [0, vertices.Count); e.g. with 10 vertices, 10 is rejected.
            if (pm.node_ind >= vertices.Count || pm.node_ind < 0)
            {
                throw new Exception("Point-mass number " + i + ": node-index " + pm.node_ind + " is out of permissible range.");
            }

            return pm;
        }

        public override string ToString()
        {
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            var massConv = ucf.kg();
            string cont;
            // Shows the node index when one is set and the position otherwise.
            if (indexSet)
                cont = "Point-mass: PInd(" + node_ind + ") " + massConv.toUnit(_mass) + massConv.unitB;
            else
                cont = "Point-mass: (" + position + ") " + massConv.toUnit(_mass) + massConv.unitB;

            cont += "; " + base.ToString();
            return cont;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("Mass", _mass);
            info.AddValue("Rho", _rho);
            info.AddValue("NodeIndSet", _node_ind_set);
            info.AddValue("NodeInd", _node_ind);
            info.AddValue("PosSet", _pos_set);
            info.AddValue("Position", _position);
        }
    }
}
