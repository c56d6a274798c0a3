/*
 * Indexed, enumerable list of Brep vertices, read through Count, the indexer or GetEnumerator.
 */
using System.Collections.Generic;

namespace Quadaria.Geometry
{
  public interface IBrepVertexList
  {
    int Count { get; }
    IBrepVertex this[int index] { get; }
    IEnumerator<IBrepVertex> GetEnumerator();
  }
}
