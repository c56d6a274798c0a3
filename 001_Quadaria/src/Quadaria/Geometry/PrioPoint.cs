/*
 * Line endpoint tagged with its line's index, ordered by X then Y so a sorted list gives a sweep
 * order along X.
 */
using System;

namespace Quadaria.Geometry
{
    class PrioPoint : IComparable<PrioPoint>
    {
        public PrioPoint(
          Point3 vtx,
          int line_index)
        {
            this.vertex = vtx;
            this.line_index = line_index;
        }
        public int CompareTo(PrioPoint pt)
        {
            // X values within EPS count as equal and fall back to Y, e.g. X 1.0 and 1.0000005
            // compare by Y; Z is never compared.
            if (Math.Abs(this.vertex.X - pt.vertex.X) < PrioPoint.EPS)
            {
                if (this.vertex.Y < pt.vertex.Y)
                    return -1;
                if (this.vertex.Y > pt.vertex.Y)
                    return 1;
            }
            else
            {
                if (this.vertex.X < pt.vertex.X)
                    return -1;
                if (this.vertex.X > pt.vertex.X)
                    return 1;
            }
            return 0;
        }
        public int line_index;
        public Point3 vertex;
        public static double EPS = 0.000001;
    }
}
