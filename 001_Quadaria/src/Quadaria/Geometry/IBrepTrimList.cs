/*
 * Indexed, enumerable list of trims, read through Count, the indexer or GetEnumerator.
 */
using System.Collections.Generic;

namespace Quadaria.Geometry
{
  public interface IBrepTrimList
  {
    int Count { get; }
    IBrepTrim this[int index] { get; }
    IEnumerator<IBrepTrim> GetEnumerator();
  }
}
