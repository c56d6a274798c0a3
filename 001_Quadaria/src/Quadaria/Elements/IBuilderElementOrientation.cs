/*
 * Read-only view of a builder element's local axes and rotation angles. Changes go through Writer,
 * which works on copies and returns a new orientation through its Reader.
 */
using System.Collections.Generic;
using Quadaria.Geometry;

namespace Quadaria.Elements
{
    /// <summary>
    /// Orientation of a builder element and the writer that makes a changed copy of it.
    /// </summary>
    public interface IBuilderElementOrientation
    {
        double Alpha { get; }
        IReadOnlyList<double> AlphaList { get; }
        Vector3? XOri { get; }
        IReadOnlyList<Vector3> XOriList { get; }
        bool YOriGiven { get; }
        Vector3? YOri { get; }
        bool ZOriGiven { get; }
        Vector3? ZOri { get; }
        IReadOnlyList<Vector3> ZOriList { get; }
        bool IsDefault { get; }
        IBuilderElementOrientationWriter Writer { get; }
        Vector3[] CooSys(IBuilderElementPosition elem_pos, int segment_ind = 0);
    }

    public interface IBuilderElementOrientationWriter
    {
        Vector3 ZOri { set; }
        List<Vector3> XOriList { set; }
        List<Vector3> ZOriList { set; }
        IBuilderElementOrientation Reader { get; }
    }
}
