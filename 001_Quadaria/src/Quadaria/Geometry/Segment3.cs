/*
 * Segment stored as start and end vectors; Point3 input is converted, and Direction is End minus
 * Start, not normalized.
 */
using Quadaria.Utilities;

namespace Quadaria.Geometry
{
  public struct Segment3
  {
    public Segment3(Vector3 start, Vector3 end)
    {
      Start = start;
      End = end;
    }

    public Segment3(Point3 start, Point3 end)
    {
      Start = new Vector3(start);
      End = new Vector3(end);
    }

    public Vector3 Direction { get { return End - Start; } }

    public Vector3 Start { get; set; }
    public Vector3 End { get; set; }
  }
}
