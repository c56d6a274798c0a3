using System.Collections.Generic;
using feb;
using Quadaria.Geometry;
using Quadaria.Utilities;
using Node = Quadaria.Nodes.Node;

namespace Quadaria.Elements
{
    /// <summary>
    /// Where a builder element lies: as node indexes or as points (see BuilderElementPositionBy*).
    /// </summary>
    public interface IBuilderElementPosition
    {
        IReadOnlyList<int> Indexes();
        IReadOnlyList<int> Indexes(NKDTreeDupli kdtree, MessageLogger logger);
        IReadOnlyList<Point3> Points();
        IReadOnlyList<Point3> Points(IReadOnlyList<Node> nodes, MessageLogger logger);
    }

    public static class BuilderElementPosition
    {
        public static IBuilderElementPosition Default => new BuilderElementPositionByIndexes(new List<int>());
    }
}
