/*
 * Base type holding a string-keyed user data dictionary, which is serialized under the name
 * UserData and restored by the protected deserialization constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace SynoRo.Utilities
{
  [Serializable]
  public class CommonObject : ICloneable, ISerializable
  {
    readonly Dictionary<string, object> _UserData = new Dictionary<string, object>();

    protected CommonObject()
    {
    }

    protected CommonObject(SerializationInfo info, StreamingContext context)
    {
      _UserData = (Dictionary<string, object>)info.GetValue("UserData", 
        typeof(Dictionary<string, object>));
    }

    public Dictionary<string, object> UserData => _UserData;

    public bool HasUserData()
    {
      return _UserData.Count != 0;
    }

    /// <summary>
    /// MemberwiseClone is shallow, so the clone shares the same UserData dictionary as the
    /// original.
    /// </summary>
    public virtual object Clone()
    {
      return MemberwiseClone();
    }

    public override string ToString()
    {
      if (HasUserData())
      {
        // Only the values are shown, joined with "; ", and the keys are left out; with no user
        // data the result is an empty string.
        List<string> sDat = _UserData.Values.Select(value => value.ToString()).ToList();
        return string.Join("; ", sDat);
      }
      return string.Empty;
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if (info == null)
        throw new ArgumentNullException(nameof(info));

      info.AddValue("UserData", _UserData);
    }
  }
}
