/*
 * Indexed, enumerable list of Brep faces, read through Count, the indexer or GetEnumerator.
 */
using System.Collections.Generic;

namespace Quadaria.Geometry
{
  public interface IBrepFaceList
  {
    int Count { get; }
    IBrepFace this[int index] { get; }
    IEnumerator<IBrepFace> GetEnumerator();
  }
}
