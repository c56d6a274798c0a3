/*
 * Collects cross-section states for active, visible beams and trusses into a group keyed by
 * element index. Each visit asks the element for its cross-section positions and evaluates states
 * there. It then either merges them into an existing entry or adds a new one.
 */
using Quadaria.Elements;
using Quadaria.Models;
using System.Collections.Generic;

namespace Quadaria.Results
{
  public class BeamCrossSectionElementStatesVisitor : ModelElementVisitor
  {
    private readonly Element1DStateCollectionGroup _collections;

    #region ModelElementVisitor

    public BeamCrossSectionElementStatesVisitor(Model model) : base(model)
    {
      _collections = new Element1DStateCollectionGroup();
    }

    public BeamCrossSectionElementStatesVisitor(Model model, Element1DStateCollectionGroup startingCollection) : base(model)
    {
      // A null starting group falls back to an empty one. Otherwise the given instance is filled
      // in place, so states from earlier runs are extended rather than replaced.
      _collections = startingCollection ?? new Element1DStateCollectionGroup();
    }

    public Element1DStateCollectionGroup Result()
    {
      // Returns the live group, not a copy, so later visits still change what the caller holds.
      return _collections;
    }

    public override void VisitBeam(ModelBeam beam)
    {
      if (!beam.IsActive || !beam.is_visible)
      {
        return;
      }

      // An index that is already present has its new states merged by union instead of getting a
      // second entry.
      if (_collections.TryGetCollection(beam.ind, out Element1DStatesCollection existingCollection))
      {
        var states = GetCrossSectionStates(beam);
        existingCollection.UnionWith(states);
      }
      else
      {
        Element1DStatesCollection newCollection = GetCrossSectionStates(beam);
        _collections.Add(beam.ind, newCollection);
      }
    }

    public override void VisitTruss(ModelTruss truss)
    {
      if (!truss.IsActive || !truss.is_visible)
      {
        return;
      }

      if (_collections.TryGetCollection(truss.ind, out Element1DStatesCollection existingCollection))
      {
        var states = GetCrossSectionStates(truss);
        existingCollection.UnionWith(states);
      }
      else
      {
        Element1DStatesCollection newCollection = GetCrossSectionStates(truss);
        _collections.Add(truss.ind, newCollection);
      }
    }

    #endregion ModelElementVisitor

    private Element1DStatesCollection GetCrossSectionStates(ModelElementStraightLine element1D)
    {
      List<double> cross_section_results_locations = element1D.GetCrossSectionsPositions(_model);
      // States are evaluated with the model's superposed load case results at the positions the
      // element reports for its cross sections.
      return element1D.GetElementStates(_model, _model.lc_super_model_results, cross_section_results_locations, true);
    }
  }
}
