/*
 * Variant of SimpleStitch that adds a minimum and a maximum offset. It reuses the base class's
 * mapping flow and replaces only the getStitch hook, so the prototype beam goes into a native
 * ProxyStitch carrying both offsets.
 */
using Quadaria.Elements;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quadaria.Utilities.Mappings
{
  [Serializable, DataContract]
  public class ProxyStitch : SimpleStitch
  {

    [DataMember]
    private readonly double _max_offset;

    [DataMember]
    private readonly double _min_offset;

    #region constructors
    public ProxyStitch() { }

    public ProxyStitch(int n_stitches, List<ElemSet> beam_sets, 
      string elem_id, double min_offset, double max_offset)
      : base(n_stitches, beam_sets, elem_id)
    {
      _min_offset = min_offset;
      _max_offset = max_offset;
    }
    #endregion

    public override Object Clone()
    {
      // The new instance shares the same beam-set list object as this one.
      return new ProxyStitch(_n_stitches, _beam_sets, _prototype_id, _min_offset, _max_offset);
    }

    public override string toString()
    {
      string ret = "ProxyStitch: " + _n_stitches + "x; sets:";
      // Requires at least one beam set: the last id is read outside the loop so it gets no
      // trailing comma.
      for (int i = 0; i < _beam_sets.Count - 1; ++i)
        ret += _beam_sets[i].id + ",";
      ret += _beam_sets[_beam_sets.Count - 1].id + " ";
      ret += "min_offset: " + _min_offset + " ";
      ret += "max_offset: " + _max_offset;
      return ret;
    }

    protected override feb.Stitch getStitch(feb.ElementStraightLine elem)
    {
      // The wrapper does not own the native stitch, since swigCMemOwn is false.
      return new feb.ProxyStitch(_n_stitches, elem, _min_offset, _max_offset){swigCMemOwn = false};
    }

  }
}
