/*
 * Describes a window into a shared polyline by first and last point indexes, both inclusive, plus
 * a march start index. The indexer and point properties use indexes of the whole polyline, and
 * copies share the same polyline object.
 */
using System;
using Quadaria.Geometry;

namespace Quadaria.Results.ShellSection
{
  public class SubPolyline3
  {
    public SubPolyline3(PolyLine3 polyline, int firstIndex = 0, int lastIndex = 0)
    {
      _polyline = polyline;
      FirstIndx = firstIndex;
      LastIndx = lastIndex;
      MarchStartingIndx = FirstIndx;
    }

    public SubPolyline3(SubPolyline3 other)
    {
      _polyline = other._polyline;
      FirstIndx = other.FirstIndx;
      LastIndx = other.LastIndx;
      MarchStartingIndx = other.MarchStartingIndx;
    }

    public Point3 FirstPoint => _polyline[FirstIndx];
    public Point3 LastPoint => _polyline[LastIndx];
    public Point3 MarchStartingPt => _polyline[MarchStartingIndx];
    /// <summary>
    /// The default indexes 0 and 0 give a count of 1.
    /// </summary>
    public int Count => LastIndx - FirstIndx + 1;
    public int FirstIndx { get; set; }
    public int LastIndx { get; set; }
    public int MarchStartingIndx { get; set; }

    public Point3 this[int index] => _polyline[index];

    /// <summary>
    /// Moves the window to run from the old last point to the polyline end; e.g. 2..5 on a 10-point
    /// polyline becomes 5..9, sharing point 5. GetComplement builds the same window without
    /// changing this one.
    /// </summary>
    public void BecomesItsComplement()
    {
      FirstIndx = LastIndx;
      MarchStartingIndx = FirstIndx;
      LastIndx = _polyline.Count - 1;
    }

    public SubPolyline3 GetComplement()
    {
      return new SubPolyline3(_polyline, LastIndx, _polyline.Count - 1);
    }

    public bool IsLastPointEqualPolylineEnd()
    {
      return LastPoint.Equals(_polyline.PointAtEnd);
    }
    
    #region Fields

    private readonly PolyLine3 _polyline;

    #endregion
  }
}
