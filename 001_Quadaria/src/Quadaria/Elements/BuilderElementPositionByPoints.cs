/*
 * Describes an element's position by 3D coordinates rather than by node indexes. Indexes(kdtree,
 * logger) turns each point into a node index through snapIndex_minConnect. Every Points overload
 * ignores its arguments and returns the stored points. The parameterless Indexes returns an empty
 * list, because no node index is known until a tree is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Quadaria.Geometry;
using Quadaria.Nodes;
using Quadaria.Utilities;
using feb;
using Node = Quadaria.Nodes.Node;

namespace Quadaria.Elements
{
    [Serializable]
    public class BuilderElementPositionByPoints : IBuilderElementPosition, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Kept as the reference passed in; Clone copies it into a new List.
        /// </summary>
        readonly IReadOnlyList<Point3> points_;

        public BuilderElementPositionByPoints(IReadOnlyList<Point3> points)
        {
            points_ = points;
        }

        public IBuilderElementPosition Clone()
        {
            return new BuilderElementPositionByPoints(
                new List<Point3>(points_));
        }

        /** returns true unless the element is closed plane 
         * with just one node at [0] = [indexes.size()].
         */
        public bool UniqueEndpoints()
        {
            // Compares the first and last point with Point3's != operator. A single point, or a
            // list that starts and ends at the same point, yields false.
            if ((points_.Count > 1) && (points_[0] != points_[points_.Count - 1]))
                return true;
            else
                return false;
        }
        public override string ToString()
        {
            if (points_.Count == 0)
                return "from:(?) to:(?);";
            string ret = string.Format("from:{0} to:{1}", points_[0], points_[points_.Count - 1]);
            string mid = string.Empty;
            for (int i = 2; i < points_.Count; ++i)
                mid += points_[i].ToString();
            if (mid == string.Empty)
                return ret + ";";
            else
                return ret + " via:" + mid + ";";
        }

        public IReadOnlyList<int> Indexes()
        {
            return new List<int>();
        }

        public IReadOnlyList<int> Indexes(NKDTreeDupli kdtree, MessageLogger logger)
        {
            List<int> indsOut = new List<int>(points_.Count);

            foreach (Point3 p in points_)
            {
                // A negative result is taken to mean the tree holds no nodes yet. The message is
                // logged and an empty list is returned, dropping any indexes already snapped.
                int iSnap = kdtree.snapIndex_minConnect(p.X, p.Y, p.Z);

                if (iSnap < 0)
                {
                    logger.add("Vertex (" + p.X.ToString() + "/" + p.Y.ToString() + "/" + p.Z.ToString() + 
                                ") is not part of the model because no nodes have been added yet.");

                    return new List<int>();
                }

                indsOut.Add(iSnap);
            }

            return indsOut;
        }

        public IReadOnlyList<Point3> Points()
        {
            return points_;
        }

        public IReadOnlyList<Point3> Points(IReadOnlyList<Node> nodes, MessageLogger logger)
        {
            return points_;
        }

        public IReadOnlyList<Point3> Points(IReadOnlyList<Point3> points, MessageLogger logger)
        {
            return points_;
        }

        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");

            // Saved under "Points", the key the protected constructor reads back.
            info.AddValue("Points", points_);
        }

        protected BuilderElementPositionByPoints(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            points_ = (IReadOnlyList<Point3>)(info.GetValue("Points", typeof(IReadOnlyList<Point3>)));
        }
    }
}
