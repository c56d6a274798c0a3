/*
 * Holds the data of an element between two nodes: its position, joint, lg and three buckling
 * lengths. Each buckling length is either set by the user or estimated. A user value counts only
 * when it is positive; otherwise BucklingLength returns the estimate negated, so callers tell the
 * two apart by sign. snapElement turns point positions into node indexes, and the buckling values
 * are serialized together as one six-entry array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Quadaria.CrossSections;
using Quadaria.Geometry;
using Quadaria.Utilities;
using Joint = Quadaria.Joints.Joint;

namespace Quadaria.Elements
{
    /// <summary>
    /// Builder of two-node elements: position, joint and buckling lengths (user value, else minus the estimate).
    /// </summary>
    [Serializable]
    public abstract class BuilderElementStraightLine : BuilderElement
    {
        public enum BucklingDir { bklY, bklZ, bklLT, y = bklY, z = bklZ, lt = bklLT }

        /// <summary>
        /// -1 marks "no user value". Any value up to 0 is treated the same way, so setting 0 clears
        /// a user length.
        /// </summary>
        double _bklY = -1, _bklZ = -1, _bklLT = -1;
        double _bklEstY, _bklEstZ, _bklEstLT;

        protected BuilderElementStraightLine() { }

        protected BuilderElementStraightLine(int vtx1, int vtx2)
        {
            _position = new BuilderElementPositionByIndexes(new List<int> { vtx1, vtx2 });
        }

        protected BuilderElementStraightLine(Point3 p1, Point3 p2)
        {
            _position = new BuilderElementPositionByPoints(new List<Point3> { p1, p2 });
        }

        protected BuilderElementStraightLine(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            joint = (Joint)info.GetValue("Joint", typeof(Joint));
            lg = info.GetDouble("Lg");
            var b = (double[])info.GetValue("BklLen", typeof(double[]));
            _bklY = b[0]; _bklZ = b[1]; _bklLT = b[2]; _bklEstY = b[3]; _bklEstZ = b[4]; _bklEstLT = b[5];
        }

        public Joint joint { get; set; }

        public override bool accepts(CroSec crosec) { return crosec is CroSec_Beam || crosec is CroSec_Spring; }

        public double lg { get; set; }

        public double BucklingLength(BucklingDir dir)
        {
            // With _bklZ = -1 and an estimate of 3.5 this returns -3.5. After
            // BucklingLength_Set(z, 4) it returns 4.
            return BucklingLength_IsUserValue(dir) ? BucklingLength(dir, 0.0) : -estimate(dir);
        }

        public double BucklingLength(BucklingDir dir, double defaultValue)
        {
            // Any direction other than y or z reads the lateral-torsional value. lt is only an
            // alias of bklLT.
            double v = dir == BucklingDir.bklY ? _bklY : dir == BucklingDir.bklZ ? _bklZ : _bklLT;
            return v > 0 ? v : defaultValue;
        }

        public bool BucklingLength_IsUserValue(BucklingDir dir) { return BucklingLength(dir, -1) > 0; }

        public void BucklingLength_Set(BucklingDir dir, double value)
        {
            if (dir == BucklingDir.bklY) _bklY = value;
            else if (dir == BucklingDir.bklZ) _bklZ = value;
            else _bklLT = value;
        }

        public void BucklingLength_SetEstimate(BucklingDir dir, double value)
        {
            if (dir == BucklingDir.bklY) _bklEstY = value;
            else if (dir == BucklingDir.bklZ) _bklEstZ = value;
            else _bklEstLT = value;
        }

        public void BucklingLength_SetEstimate(Vector3 values)
        {
            // The vector's X, Y and Z components map to the y, z and lateral-torsional estimates.
            _bklEstY = values.X; _bklEstZ = values.Y; _bklEstLT = values.Z;
        }

        double estimate(BucklingDir dir) { return dir == BucklingDir.bklY ? _bklEstY : dir == BucklingDir.bklZ ? _bklEstZ : _bklEstLT; }

        public override bool snapElement(List<Point3> nodes, feb.NKDTreeDupli kdtree, MessageLogger logger)
        {
            IReadOnlyList<int> inds = Pos.Indexes(kdtree, logger);
            Pos = new BuilderElementPositionByIndexes(inds);
            // The element is valid only if its ends snapped to two different nodes. The position
            // is replaced by indexes even when this returns false.
            return inds.Count == 2 && inds[0] != inds[1];
        }

        public override string ToString() { return joint == null ? string.Empty : "joint:'" + joint.name + "';"; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Joint", joint);
            info.AddValue("Lg", lg);
            // The order must match the deserializing constructor: three user values first, then
            // three estimates.
            info.AddValue("BklLen", new double[] { _bklY, _bklZ, _bklLT, _bklEstY, _bklEstZ, _bklEstLT });
        }
    }
}
