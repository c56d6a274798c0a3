/*
 * Describes a stitch mapping over sets of beams. mapping() creates one prototype straight-line
 * element from _prototype_id and passes it to the virtual getStitch hook, which picks the native
 * stitch type. It then adds each beam set of the model as an edge of that stitch. The parameter
 * count is the stitch count times the number of sets.
 */
using Quadaria.Elements;
using Quadaria.Models;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quadaria.Utilities.Mappings
{
  [Serializable, DataContract]
  public class SimpleStitch : Mapping
  {

    [DataMember]
    protected List<ElemSet> _beam_sets;

    [DataMember]
    protected int _n_stitches;

    [DataMember]
    protected string _prototype_id;

    #region constructors
    public SimpleStitch() { }

    public SimpleStitch(int n_stitches, List<ElemSet> beam_sets, string prototype_id)
    {
      _n_stitches = n_stitches;
      _beam_sets = beam_sets;
      _prototype_id = prototype_id;
    }
    #endregion

    public override object Clone()
    {
      return MemberwiseClone();
    }

    public override feb.GeMapping mapping(Model model)
    {
      // With no nodes there is nothing to build the prototype element on, so null is returned and
      // Mapper skips this mapping.
      if (model.febmodel.numberOfNodes() == 0)
        return null;
      ModelBeam modelBeam = model.createFemBeam(_prototype_id);
      // The prototype element needs two end nodes; the existing node 0 is passed for both.
      var helperNodes = new List<feb.Node>();
      helperNodes.Add(model.febmodel.node(0));
      helperNodes.Add(model.febmodel.node(0));
      // The id -id_num-1 is always negative, e.g. id_num 0 gives -1 and id_num 4 gives -5. The
      // cast throws if the beam's element is not a straight line.
      feb.ElementStraightLine proto_beam = (feb.ElementStraightLine)modelBeam.finite_element(model.febmodel, helperNodes, model.lc_combinator, -model.id_num(_prototype_id) - 1);

      feb.Stitch st = getStitch(proto_beam);
      addEdgesToStitch(model, st);
      return st;
    }

    public override int numberOfParameters()
    {
      // E.g. 3 stitches over 2 sets give 6 parameters.
      return _n_stitches * _beam_sets.Count;
    }

    public override string toString()
    {
      string ret = "SimpleStitch: " + _n_stitches + "x; sets:";
      for (int i = 0; i < _beam_sets.Count - 1; ++i)
        ret += _beam_sets[i].id + ",";
      // Requires at least one beam set, because the last id is read outside the loop.
      ret += _beam_sets[_beam_sets.Count - 1].id + " ";
      return ret;
    }

    #region private stuff
    /// <summary>
    /// Hook for subclasses, which override it to build a different native stitch type from the same
    /// prototype element.
    /// </summary>
    protected virtual feb.Stitch getStitch(feb.ElementStraightLine elem)
    {
      return new feb.Stitch(_n_stitches, elem){swigCMemOwn = false};
    }

    private void addEdgesToStitch(Model model, feb.Stitch stitch)
    {
      foreach (ElemSet elemSet in _beam_sets)
        stitch.addEdge(elemSet.fem_beam_set(model));
    }
    #endregion

  }
}
