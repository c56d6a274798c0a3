using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Quadaria.Geometry
{
  /// <summary>
  /// Size 8 with Pack 4 holds exactly the uint type followed by the int index.
  /// </summary>
  [Serializable]
  [StructLayout(LayoutKind.Sequential, Pack = 4, Size = 8)]
  [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
  public struct ComponentIndex3
  {
    /// <summary>
    /// type of the component should be in:
    /// NoType,InvalidType
    /// </summary>
    readonly uint _type;

    /// <summary>
    /// index in the array of the corresponding component type    
    /// </summary>
    readonly int _index;

    /// <summary>
    /// initializator for component index in a three dimensional context.
    /// </summary>
    /// <param name="type">NoType, InvalidType</param>
    /// <param name="index">an interger index</param>
    public ComponentIndex3(ComponentIndexType3 type, int index)
    {
      // The enum is stored as uint, so an enum value of -1 becomes uint.MaxValue.
      _type = (uint)type;
      _index = index;
    }

    /// <summary>
    /// Unset uses InvalidType with index -1, which differs from NoType.
    /// </summary>
    public static ComponentIndex3 Unset
    {
      get { return new ComponentIndex3(ComponentIndexType3.InvalidType, -1); }
    }

    public ComponentIndexType3 ComponentIndexType
    {
      // uint.MaxValue is read back as NoType, whatever other enum value it would otherwise cast
      // to.
      get { return (_type == uint.MaxValue) ? ComponentIndexType3.NoType : (ComponentIndexType3)_type; }
    }

    public int Index { get { return _index; } }
  }
}
