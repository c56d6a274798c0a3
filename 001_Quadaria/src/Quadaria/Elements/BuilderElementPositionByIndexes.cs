/*
 * Describes an element's position as a list of node indexes and resolves it on demand.
 * Indexes(kdtree, logger) checks each index against the tree's point count and maps it through
 * snapIndex. The two Points overloads look each index up in a node or point list. A bad index
 * throws in the index path, but in the point paths it is logged and an empty list is returned. The
 * parameterless Points returns an empty list, since this form holds no coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using feb;
using Quadaria.Geometry;
using Quadaria.Nodes;
using Quadaria.Utilities;
using Node = Quadaria.Nodes.Node;

namespace Quadaria.Elements
{
    [Serializable]
    public class BuilderElementPositionByIndexes : IBuilderElementPosition, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Holds the very list passed to the constructor, so later changes to that list show
        /// through here; Clone gives its copy a new list.
        /// </summary>
        readonly IReadOnlyList<int> indexes_;

        public BuilderElementPositionByIndexes(IReadOnlyList<int> Indexes)
        {
            indexes_ = Indexes;
        }
        public IBuilderElementPosition Clone()
        {
            return new BuilderElementPositionByIndexes(
                new List<int>(indexes_));
        }

        /** returns true unless the element is closed plane 
         * with just one node at [0] = [indexes.size()].
         */
        public bool UniqueEndpoints()
        {
            // True only for two or more indexes whose first and last differ: [3, 5] gives true,
            // while [3, 5, 3] and a single [4] give false.
            if ((indexes_.Count > 1) && (indexes_[0] != indexes_[indexes_.Count - 1]))
                return true;
            else
                return false;
        }
        public override string ToString()
        {
            // With no indexes there are no endpoints to print, and reading [0] below would throw.
            if (indexes_.Count == 0)
                return "from:(?) to:(?);";
            string ret = string.Format("from:({0}) to:({1})", indexes_[0], indexes_[indexes_.Count - 1]);
            string mid = string.Empty;
            for (int i = 2; i < indexes_.Count; ++i)
                mid += indexes_[i];
            if (mid == string.Empty)
                return ret + ";";
            else
                return ret + " via:(" + mid + ");";
        }


        public IReadOnlyList<int> Indexes()
        {
            return indexes_;
        }

        public IReadOnlyList<int> Indexes(NKDTreeDupli kdtree, MessageLogger logger)
        {
            List<int> indsOut = new List<int>(indexes_.Count);
            foreach (int ind in indexes_)
            {
                // Each index must lie in 0..numberOfPoints-1. The first one outside that range
                // throws, so no partial list is ever returned. Each valid index is replaced by the
                // tree's snapped index.
                if (ind < kdtree.numberOfPoints() && ind >= 0)
                {
                    indsOut.Add(kdtree.snapIndex(ind));
                }
                else
                {
                    throw new Exception("node-index " + ind.ToString() + " is out of permissible range.");
                }
            }

            return indsOut;
        }

        public IReadOnlyList<Point3> Points()
        {
            return new List<Point3>();
        }

        public IReadOnlyList<Point3> Points(IReadOnlyList<Node> nodes, MessageLogger logger)
        {
            List<Point3> pntsOut = new List<Point3>(indexes_.Count);
            foreach (int ind in indexes_)
            {
                // On the first bad index the message is logged and an empty list replaces any
                // points gathered so far. For example, indexes [0, 7] against 5 nodes log index 7
                // and return nothing.
                if (ind >= nodes.Count || ind < 0)
                {
                    logger.add("node-index " + ind.ToString() + " is out of permissible range.");
                    return new List<Point3>();
                }
                pntsOut.Add(nodes[ind].pos);
            }
            return pntsOut;
        }

        public IReadOnlyList<Point3> Points(IReadOnlyList<Point3> points, MessageLogger logger)
        {
            List<Point3> pntsOut = new List<Point3>(indexes_.Count);
            foreach (int ind in indexes_)
            {
                // Same check as the node overload, but the coordinates are read straight from the
                // point list.
                if (ind >= points.Count || ind < 0)
                {
                    logger.add("node-index " + ind.ToString() + " is out of permissible range.");
                    return new List<Point3>();
                }
                pntsOut.Add(points[ind]);
            }
            return pntsOut;
        }

        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");

            // Stored under the key "Indexes", which the protected constructor below reads back, so
            // both names must match.
            info.AddValue("Indexes", indexes_);
        }

        protected BuilderElementPositionByIndexes(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            indexes_ = (IReadOnlyList<int>)(info.GetValue("Indexes", typeof(IReadOnlyList<int>)));
        }
    }
}
