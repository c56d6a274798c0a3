/*
 * Collects, for every visible and active beam or truss, the element states found at the positions
 * of its beam loads, keyed by the element's ind value. Each visit computes states from the
 * element's load list and either merges them into an existing collection for that index or adds a
 * new one. The group can be seeded through the constructor, so several passes or callers can build
 * up one shared result. Result hands back that same group once the visits are done.
 */
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;

namespace Quadaria.Results
{
    public class BeamLoadElementStatesVisitor : ModelElementVisitor
    {
        /// <summary>
        /// Holds the object passed to the second constructor rather than a copy, so a caller that
        /// keeps a reference sees every state added here.
        /// </summary>
        private readonly Element1DStateCollectionGroup _collections;

        public BeamLoadElementStatesVisitor(Model model) : base(model)
        {
            _collections = new Element1DStateCollectionGroup();
        }
        public BeamLoadElementStatesVisitor(Model model, Element1DStateCollectionGroup startingCollection) : base(model)
        {
            // A null starting group falls back to an empty one, so Result never returns null.
            _collections = startingCollection ?? new Element1DStateCollectionGroup();
        }

        public Element1DStateCollectionGroup Result()
        {
            // Returns the live group, not a snapshot; later visits keep changing it.
            return _collections;
        }

        public override void VisitBeam(ModelBeam beam)
        {
            // Hidden or inactive beams add nothing and get no entry in the group.
            if (!beam.IsActive || !beam.is_visible)
                return;
            // An index that already has a collection, for example from the starting group, is
            // merged with UnionWith so earlier states are kept instead of replaced.
            if (_collections.TryGetCollection(beam.ind, out var existingCollection))
            {
                var states = GetLoadPositionsStates(beam);
                existingCollection.UnionWith(states);
            }
            else
            {
                var states = GetLoadPositionsStates(beam);
                _collections.Add(beam.ind, states);
            }
        }

        public override void VisitTruss(ModelTruss truss)
        {
            // Same rule as for beams: hidden or inactive trusses are skipped entirely.
            if (!truss.IsActive || !truss.is_visible)
                return;
            if (_collections.TryGetCollection(truss.ind, out var existingCollection))
            {
                var states = GetLoadPositionsStates(truss);
                existingCollection.UnionWith(states);
            }
            else
            {
                var states = GetLoadPositionsStates(truss);
                _collections.Add(truss.ind, states);
            }
        }

        /// <summary>
        /// Builds one collection from all loads on the element, always evaluated against the
        /// model's lc_super_model_results rather than a combination passed in.
        /// </summary>
        private Element1DStatesCollection GetLoadPositionsStates(ModelElementStraightLine element1D)
        {
            Element1DStatesCollection states = new Element1DStatesCollection();
            // Loads that are neither distributed nor concentrated beam loads add no states.
            foreach (var load in element1D.Elem_loads)
            {
                if (load is Loads.Beam.DistributedLoad loadDistr)
                {
                    // A distributed load gives a set of positions, all evaluated in one call and
                    // merged into the running collection.
                    var newstates = element1D.GetElementStates(_model, _model.lc_super_model_results, loadDistr.Positions, true);
                    states.UnionWith(newstates);
                }
                else if (load is Loads.Beam.ConcentratedLoad loadConc)
                {
                    // A concentrated load gives a single position; a null state for it is dropped
                    // rather than stored.
                    var newstate = element1D.GetElementState(_model, _model.lc_super_model_results, loadConc.Position);
                    if (newstate != null)
                        states.TryAddState(newstate);
                }
            }
            return states;
        }
    }
}
