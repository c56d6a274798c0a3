using System.Collections.Generic;

namespace Quadaria.Results.ShellSection
{
  /// <summary>
  /// It store the intersections between mesh element and polyline points of a given polyline object.
  /// This class is useful to avoid to calculate several time the intersection when combining two polylines.
  /// </summary>
  public class SubPolyVerticesIntersection
  {
    public SubPolyVerticesIntersection(SubPolyline3 subpoly)
    {
      _subpoly = subpoly;
      // Keys are point indexes in the full polyline, and Add throws if an index is given twice.
      _intersectionsHash = new Dictionary<int, RayMeshIntersection>(subpoly.Count);
    }

    public RayMeshIntersection this[int subpolyIndex] => _intersectionsHash[subpolyIndex];

    public void Add(int subpolyPtIndex, RayMeshIntersection rayMeshIntersection)
    {
      _intersectionsHash.Add(subpolyPtIndex, rayMeshIntersection);
    }

    /// <summary>
    /// Returns true when nothing has been stored, or when every stored intersection is null.
    /// </summary>
    public bool IsEmpty()
    {
      bool empty = true;
      foreach (RayMeshIntersection value in _intersectionsHash.Values)
      {
        empty = empty && value == null;
      }

      return empty;
    }

    /// <summary>
    /// Keeps only the intersection at the last index and drops the rest. It throws if that index
    /// was never added.
    /// </summary>
    public void SaveLastAndInitialize()
    {
      _intersectionsHash = new Dictionary<int, RayMeshIntersection>(_subpoly.Count)
      {
        { _subpoly.LastIndx, _intersectionsHash[_subpoly.LastIndx] }
      };
    }

    private readonly SubPolyline3 _subpoly;
    private Dictionary<int, RayMeshIntersection> _intersectionsHash;
  }
}
