/*
 * For one node, collects the end forces and moments of every active straight-line element attached
 * to it. There is one entry per load case of the requested case or combination. For each element
 * it builds the local frame at the end that touches the node, reversing the frame when that end is
 * not the element's first node. It can optionally express the force and moment vectors in a given
 * reference plane. Elements of other kinds, and inactive ones, are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Utilities;

namespace Quadaria.Results
{
    public static class NodeForces
    {
        /// <summary>
        /// Holds one element's results. Dir is the element's first local axis in the reference
        /// plane. Forces and Moments grow together, one pair per load case that yields a state.
        /// </summary>
        public class NodeForcesResult
        {
            public Vector3 Dir;
            public BuilderElementStraightLine Beam;
            public List<Vector3> Forces = new List<Vector3>(); 
            public List<Vector3> Moments = new List<Vector3>();
        }

        public static void solve(Model model, int nodeInd, Plane3 refPlane, string loadcaseId, 
            bool localCroSecForces, bool eccentricCroSecForces, out List<NodeForcesResult> nodeForcesResults)
        {
            model.check_results_availability();
            var elementInds = model.NodeIndToElementInds(nodeInd);
            nodeForcesResults = new List<NodeForcesResult>();
            foreach (int ei in elementInds)
            {
                ModelElement me = model.elems[ei];
                if(me.IsActive)
                {
                    if (me is ModelElementStraightLine mesl)
                    {
                        var nodeForcesResult = new NodeForcesResult()
                        {
                            Beam = (BuilderElementStraightLine)me.BuilderElement()
                        };

                        Vector3[] coSys = me.localCoSys(model.febmodel.element(me.fe_id));
                        Plane3 beamPlane = new Plane3(coSys);

                        var t_0 = Transform3.PlaneToPlane(new Plane3(), beamPlane);
                        // The total eccentricity is moved into the element's local frame by the
                        // world-to-beam transform t_0, for use by GetCentricForceVectors below.
                        Vector3 total_eccent = new Vector3(mesl.totalEccentricity(model));
                        total_eccent.Transform(t_0);

                        double pos = 0;
                        // pos is 0 when the node is the element's first node and 1 otherwise. At
                        // pos 1 all three axes are negated, so the frame at that end is the start
                        // frame with every axis reversed.
                        if (me.node_inds[0] != nodeInd)
                        {
                            pos = 1; // reverse the local axes at the beam end
                            for (int i = 0; i < 3; i++)
                            {
                                coSys[i] = -coSys[i];
                            }
                            beamPlane = new Plane3(coSys);
                        }

                        var t0 = Transform3.PlaneToPlane(beamPlane, refPlane);
                        var t = Transform3.PlaneToPlane(new Plane3(), refPlane);
                        nodeForcesResult.Dir = new Vector3(coSys[0]);
                        nodeForcesResult.Dir.Transform(t);
                        // A load case that returns no state adds nothing, so Forces and Moments
                        // can hold fewer entries than there are load case indices.
                        foreach(int lci in model.lc_combinator.lc_inds(loadcaseId))
                        {
                            var states = mesl.GetElementStates(model, new LCSuperPosition(lci, model), new List<double>() { pos }, true);
                            if(states.Any())
                            {
                                var state = states.First();
                                // With eccentricCroSecForces set, the vectors are used as the
                                // state gives them. Otherwise GetCentricForceVectors receives the
                                // local total eccentricity.
                                ValueTuple<Vector3, Vector3> fm_vecs = eccentricCroSecForces ? state.GetForceVectors() : state.GetCentricForceVectors(total_eccent);
                                // When localCroSecForces is false, both vectors are mapped by t0
                                // from the end frame, reversed or not, into refPlane.
                                if (!localCroSecForces)
                                {
                                    fm_vecs.Item1.Transform(t0);
                                    fm_vecs.Item2.Transform(t0);
                                }
                                nodeForcesResult.Forces.Add(fm_vecs.Item1);
                                nodeForcesResult.Moments.Add(fm_vecs.Item2);
                            }
                        }
                        nodeForcesResults.Add(nodeForcesResult);
                    }
                }
            }
        }
    }
}
