using System;
using System.Runtime.Serialization;

namespace Quadaria.Loads
{
  /// <summary>
  /// Coordinate system in which a load is given.
  /// </summary>
  [Serializable]
  [DataContract]
  public enum LoadOrientation
  {
    /// <summary>
    /// The leading @ lets the keyword global be used as a member name; values are serialized
    /// through EnumMember.
    /// </summary>
    [EnumMember] local = 0,
    [EnumMember] @global = 1,
    [EnumMember] proj = 2
  }
}
