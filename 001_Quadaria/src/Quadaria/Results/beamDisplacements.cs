using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using feb;
using Model = Quadaria.Models.Model;

namespace Quadaria.Results
{
  /// <summary>
  /// Utility class for beam displacement results.
  /// </summary>
  public static class BeamDisplacements
  {
    /// <summary>
    /// Compute translation and rotation results on an output grid.
    /// Translations are a list of 3d vectors in global space [m].
    /// Rotations are a list of 3d vectors representing axis-angle 
    /// rotations [rad]. The rotation axis ax is parallel
    /// to the rotation and the angle [rad] is equal to the length
    /// of ax.
    /// </summary>
    /// <param name="model_in">Analyzed Quadaria model.</param>
    /// <param name="ret_elem_ids">The IDs of the elements for which results are to be gathered.</param>
    /// <param name="ret_lc_id">The IDs of the load cases for which results are to be retrieved.</param>
    /// <param name="max_res_dist">The requested distance between results along the element axes.</param>
    /// <param name="results_n">The requested minimum number of results along the element axes.</param>
    /// <param name="trans">The translation results. The 3 nested lists follow the order [load case][element][section].</param>
    /// <param name="rot">The rotation results. The 3 nested lists follow the order [load case][element][section] </param>
    public static void solve(Model model_in, List<string> ret_elem_ids,
      string ret_lc_id, double max_res_dist, int results_n,
      out List<List<List<Vector3>>> trans, out List<List<List<Vector3>>> rot)
    {
      // An empty GUID list makes the selection rest on the string IDs alone.
      solve(model_in, ret_elem_ids, new List<Guid>(), ret_lc_id, max_res_dist, results_n, out trans, out rot);
    } // of solve()

    /// <summary>
    /// Compute translation and rotation results on an output grid.
    /// Translations are a list of 3d vectors in global space [m].
    /// Rotations are a list of 3d vectors representing axis-angle 
    /// rotations [rad]. The rotation axis ax is parallel
    /// to the rotation and the angle [rad] is equal to the length
    /// of ax.
    /// </summary>
    /// <param name="model_in">Analyzed Quadaria model.</param>
    /// <param name="ret_elem_ids">The IDs of the elements for which results are to be gathered.</param>
    /// <param name="ret_elem_guids">The GUIDs of the elements for which results are to be gathered.</param>
    /// <param name="ret_lc_id">The IDs of the load cases for which results are to be retrieved.</param>
    /// <param name="max_res_dist">The requested distance between results along the element axes.</param>
    /// <param name="results_n">The requested minimum number of results along the element axes.</param>
    /// <param name="trans">The translation results. The 3 nested lists follow the order [load case][element][section].</param>
    /// <param name="rot">The rotation results. The 3 nested lists follow the order [load case][element][section] </param>
    public static void solve(Model model_in, List<string> ret_elem_ids, List<Guid> ret_elem_guids,
      string ret_lc_id, double max_res_dist, int results_n,
      out List<List<List<Vector3>>> trans, out List<List<List<Vector3>>> rot)
    {
      // Throws before any work is done when the model has no analysis results.
      model_in.check_results_availability();

      // The outputs are created before the loops, so a load case ID that selects no cases returns
      // empty lists, not null.
      trans = new List<List<List<Vector3>>>();
      rot = new List<List<List<Vector3>>>();

      // Work on a clone so that the section length and count set below do not change the caller's
      // model.
      Model model = model_in.Clone();
      // The clone is prepared with fe2model before results are read from it.
      model.fe2model();
      // These two settings control where GetCrossSectionsPositions places sections on each
      // element.
      model.dp.basic.maxSectLength = max_res_dist;
      model.dp.beam.elementSectNumber = results_n;

      // Elements named by both an ID and a GUID appear twice, and their results are repeated in
      // the output.
      var ret_elem_inds = model.ElementInds(ret_elem_ids)
        .Concat(model.ElementInds(ret_elem_guids));

      // One load case ID can expand to several indices, and each index adds one outer list to
      // trans and rot.
      foreach (int lci in model.lc_combinator.lc_inds(ret_lc_id))
      {
        // Each index is checked before it is used, so a bad index throws instead of returning
        // partial results.
        model.check_loadcase_index(lci);

        List<List<Vector3>> loadcase_trans = new List<List<Vector3>>();
        List<List<Vector3>> loadcase_rot = new List<List<Vector3>>();

        foreach (int ei in ret_elem_inds)
        {
          // Elements that are not straight lines get an empty slot, so the element positions in
          // the output match ret_elem_ids.
          if(!(model.elems[ei] is ModelElementStraightLine ele))
          {
            loadcase_trans.Add(new List<Vector3>());
            loadcase_rot.Add(new List<Vector3>());
            continue;
          }
          
          List<Vector3> element_trans = new List<Vector3>();
          List<Vector3> element_rot = new List<Vector3>();

          // The section positions come from the element and the section settings above, so their
          // count can differ from one element to the next.
          List<double> peek_ts = ele.GetCrossSectionsPositions(model);

          // The false flag is the only argument that differs from the force extraction in
          // BeamForces, which passes true.
          foreach (Element1DState s in ele.GetElementStates(model,
            new LCSuperPosition(lci, model), peek_ts, false))
          {
            // The components are read in the global frame, not the element's local axes.
            Vector3 t = new Vector3(
              s.GetGlobalDisplacement(BeamDofs.t_x),
              s.GetGlobalDisplacement(BeamDofs.t_y),
              s.GetGlobalDisplacement(BeamDofs.t_z)
              );
            element_trans.Add(t);


            // The rotation is stored as an axis-angle vector, so its length is the angle in
            // radians.
            Vector3 r = new Vector3(
              s.GetGlobalDisplacement(BeamDofs.r_x),
              s.GetGlobalDisplacement(BeamDofs.r_y),
              s.GetGlobalDisplacement(BeamDofs.r_z)
              );
            element_rot.Add(r);
          }
          loadcase_trans.Add(element_trans);
          loadcase_rot.Add(element_rot);
        }
        trans.Add(loadcase_trans);
        rot.Add(loadcase_rot);

      }
    } // of solve()

    /// <summary>
    /// Compute translation and rotation results on an output grid.
    /// Translations are a list of 3d vectors in global space [m].
    /// Rotations are a list of 3d vectors representing axis-angle 
    /// rotations [rad]. The rotation axis ax is parallel
    /// to the rotation and the angle [rad] is equal to the length
    /// of ax.
    /// </summary>
    /// <param name="modelIn">Analyzed Quadaria model.</param>
    /// <param name="retElemIds">The IDs of the elements for which results are to be gathered.</param>
    /// <param name="retElemGuids">The GUIDs of the elements for which results are to be gathered.</param>
    /// <param name="retLcId">The IDs of the load cases for which results are to be retrieved.</param>
    /// <param name="ts">The normalized locations along the beam axes for which results are to be gathered.</param>
    /// <param name="trans">The translation results. The 3 nested lists follow the order [load case][element][section].</param>
    /// <param name="rot">The rotation results. The 3 nested lists follow the order [load case][element][section] </param>
    public static void solve(Model modelIn, List<string> retElemIds, List<Guid> retElemGuids,
      string retLcId, List<double> ts, out List<List<List<Vector3>>> trans, out List<List<List<Vector3>>> rot)
    {
      // Unlike the grid overload, this one takes explicit positions, so the model's section
      // settings are neither read nor changed.
      modelIn.check_results_availability();

      // An empty message means every t is in range. Any other message is thrown as an exception.
      string msgTRange = Utils.checkTRange(ts);
      if (msgTRange != string.Empty)
        throw new Exception(msgTRange);

      trans = new List<List<List<Vector3>>>();
      rot = new List<List<List<Vector3>>>();

      // The clone keeps fe2model from touching the caller's model.
      Model model = modelIn.Clone();
      model.fe2model();

      var retElemInds = model.ElementInds(retElemIds)
        .Concat(model.ElementInds(retElemGuids));

      foreach (int lci in model.lc_combinator.lc_inds(retLcId))
      {
        model.check_loadcase_index(lci);

        List<List<Vector3>> loadcaseTrans = new List<List<Vector3>>();
        List<List<Vector3>> loadcaseRot = new List<List<Vector3>>();

        foreach (int ei in retElemInds)
        {
          // Skipped elements keep an empty entry, so the element count per load case matches the
          // number requested.
          if(!(model.elems[ei] is ModelElementStraightLine ele))
          {
            loadcaseTrans.Add(new List<Vector3>());
            loadcaseRot.Add(new List<Vector3>());
            continue;
          }
          
          List<Vector3> elementTrans = new List<Vector3>();
          List<Vector3> elementRot = new List<Vector3>();

          // The same ts list is used for every element. Each element therefore gets ts.Count
          // results at the same relative positions.
          foreach (Element1DState s in ele.GetElementStates(model, 
            new LCSuperPosition(lci, model), ts, false))
          {
            Vector3 t = new Vector3(
              s.GetGlobalDisplacement(BeamDofs.t_x),
              s.GetGlobalDisplacement(BeamDofs.t_y),
              s.GetGlobalDisplacement(BeamDofs.t_z)
              );
            elementTrans.Add(t);

            Vector3 r = new Vector3(
              s.GetGlobalDisplacement(BeamDofs.r_x),
              s.GetGlobalDisplacement(BeamDofs.r_y),
              s.GetGlobalDisplacement(BeamDofs.r_z)
              );
            elementRot.Add(r);
          }
          loadcaseTrans.Add(elementTrans);
          loadcaseRot.Add(elementRot);
        }
        trans.Add(loadcaseTrans);
        rot.Add(loadcaseRot);

      }
    } // of solve()

  } // of static class BeamDisplacements
} // of namespace Quadaria.Results
