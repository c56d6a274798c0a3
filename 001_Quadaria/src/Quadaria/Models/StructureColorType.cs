/*
 * Serializable choice of how the structure is coloured: none, or by elements, cross sections or
 * materials.
 */
using System;
using System.Runtime.Serialization;

namespace Quadaria.Models
{
  [Serializable]
  [DataContract]
  public enum StructureColorType
  {
    [EnumMember] ColorNone = 0,
    [EnumMember] ColorElements = 1,
    [EnumMember] ColorCrossSection = 2,
    [EnumMember] ColorMaterials = 3
  }
}
