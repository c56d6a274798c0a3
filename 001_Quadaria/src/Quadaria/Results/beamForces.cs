using Quadaria.Elements;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quadaria.Results
{
  /// <summary>
  /// Utility class for computing beam force results.
  /// </summary>
  public static class BeamForces
  {
    /// <summary>
    /// Compute beam force results on a grid.
    /// Each innermost list has the structure 
    /// [Nx, Vy, Vz, Mx, My, Mz].
    /// </summary>
    /// <param name="model">Analysed Quadaria model.</param>
    /// <param name="retElemIds">The IDs of the elements for which results are to be gathered.</param>
    /// <param name="retLcId">The IDs of the load cases for which results are to be retrieved.</param>
    /// <param name="maxResDist">The requested distance between results along the element axes.</param>
    /// <param name="maxResNum">The requested minimum number of results along the element axes.</param>
    /// <param name="modelState">The force results. The innermost lists hold normal force, shear forces, bending moments and torsion.</param>
    public static void solve(Model model, List<string> retElemIds, string retLcId,
      double maxResDist, int maxResNum,
      out List<List<List<List<double>>>> modelState)
    {
      // An empty GUID list makes the selection rest on the string IDs alone.
      solve(model, retElemIds, new List<Guid>(), retLcId, maxResDist, maxResNum, out modelState);
    }

    /// <summary>
    /// Compute beam force results on a grid.
    /// Each innermost list has the structure 
    /// [Nx, Vy, Vz, Mx, My, Mz].
    /// </summary>
    /// <param name="model">Analysed Quadaria model.</param>
    /// <param name="retElemIds">The IDs of the elements for which results are to be gathered.</param>
    /// <param name="retElemGuids">The GUIDs of the elements for which results are to be gathered.</param>
    /// <param name="retLcId">The IDs of the load cases for which results are to be retrieved.</param>
    /// <param name="maxResDist">The requested distance between results along the element axes.</param>
    /// <param name="maxResNum">The requested minimum number of results along the element axes.</param>
    /// <param name="modelState">The force results. The innermost lists hold normal force, shear forces, bending moments and torsion.</param>
    public static void solve(Model model, List<string> retElemIds, List<Guid> retElemGuids, string retLcId,
      double maxResDist, int maxResNum,
      out List<List<List<List<double>>>> modelState)
    {
      model.check_results_availability();

      // This overload changes the caller's model directly, with no clone. The two settings are
      // saved here and restored at the end.
      var tempMaxSectLength = model.dp.basic.maxSectLength;
      var tempSectNum = model.dp.beam.elementSectNumber;

      // These values control the grid that GetCrossSectionsPositions returns for each element
      // below.
      model.dp.basic.maxSectLength = maxResDist;
      model.dp.beam.elementSectNumber = maxResNum;

      // The capacity is only a hint. The real count is the number of indices that lc_inds returns.
      modelState = new List<List<List<List<double>>>>(model.numLC);

      var retElemInds = model.ElementInds(retElemIds)
        .Concat(model.ElementInds(retElemGuids));
      
      // If check_loadcase_index throws, the restore at the end is never reached and the model
      // keeps the changed section settings.
      foreach (int lci in model.lc_combinator.lc_inds(retLcId))
      {
        model.check_loadcase_index(lci);

        List<List<List<double>>> loadcaseState = new List<List<List<double>>>(model.numLC);

        foreach (int eleIndex in retElemInds)
        {
          // Elements that are not straight lines get an empty slot, so output positions line up
          // with the requested IDs.
          if (model.elems[eleIndex] is ModelElementStraightLine ele)
          {
            List<double> peek_ts = ele.GetCrossSectionsPositions(model);

            var elementStates = ele.GetElementStates(model,
              new LCSuperPosition(lci, model),
              peek_ts, true);

            List<List<double>> elementState = new List<List<double>>();
            foreach (Element1DState s in elementStates)
            {
              // One value is stored per BeamDofs member, in enum declaration order. The stated
              // order [Nx, Vy, Vz, Mx, My, Mz] depends on that enum order.
              List<double> forces = new List<double>(6);
              foreach (BeamDofs d in ((BeamDofs[])Enum.GetValues(typeof(BeamDofs))))
              {
                forces.Add(s.GetForce(d));
              }

              elementState.Add(forces);
            }
            
            loadcaseState.Add(elementState);
          }
          else
            loadcaseState.Add(new List<List<double>>());
        }

        modelState.Add(loadcaseState);
      }

      // Restore the caller's settings so that later analyses use the original sectioning.
      model.dp.basic.maxSectLength = tempMaxSectLength;
      model.dp.beam.elementSectNumber = tempSectNum;
    }

    /// <summary>
    /// Compute beam force results on a grid.
    /// Each innermost list has the structure 
    /// [Nx, Vy, Vz, Mx, My, Mz].
    /// </summary>
    /// <param name="model">Analysed Quadaria model.</param>
    /// <param name="retElemIds">The IDs of the elements for which results are to be gathered.</param>
    /// <param name="retElemGuids">The GUIDs of the elements for which results are to be gathered.</param>
    /// <param name="retLcId">The IDs of the load cases for which results are to be retrieved.</param>
    /// <param name="ts">The normalized locations along the beam axes for which results are to be gathered.</param>
    /// <param name="modelState">The force results. The innermost lists hold normal force, shear forces, bending moments and torsion.</param>
    public static void solve(Model model, List<string> retElemIds, List<Guid> retElemGuids,
      string retLcId, List<double> ts, out List<List<List<List<double>>>> modelState)
    {
      model.check_results_availability();

      // An empty message means every t is in range. Any other message is thrown.
      string msgTRange = Utils.checkTRange(ts);
      if (msgTRange != string.Empty)
        throw new Exception(msgTRange);

      // Neither value is changed in this overload, so restoring them at the end writes back the
      // same values.
      var tempMaxSectLength = model.dp.basic.maxSectLength;
      var tempSectNum = model.dp.beam.elementSectNumber;

      modelState = new List<List<List<List<double>>>>(model.numLC);

      var retElemInds = model.ElementInds(retElemIds)
        .Concat(model.ElementInds(retElemGuids));

      foreach (int lci in model.lc_combinator.lc_inds(retLcId))
      {
        model.check_loadcase_index(lci);

        List<List<List<double>>> loadcaseState = new List<List<List<double>>>(model.numLC);

        foreach (int eleIndex in retElemInds)
        {
          // Unlike the grid overload, the element list is added before the type check. Skipped
          // elements keep an empty slot, so the output stays aligned with the requested elements.
          List<List<double>> elementState = new List<List<double>>();

          loadcaseState.Add(elementState);

          if (!(model.elems[eleIndex] is ModelElementStraightLine ele))
            continue;
          
          // Results are taken at the given ts, so every straight element gets ts.Count rows of
          // forces.
          var elementStates = ele.GetElementStates(model,
            new LCSuperPosition(lci, model), ts, true);

          foreach (Element1DState s in elementStates)
          {
            List<double> forces = new List<double>(6);
            foreach (BeamDofs d in ((BeamDofs[])Enum.GetValues(typeof(BeamDofs))))
            {
              forces.Add(s.GetForce(d));
            }

            elementState.Add(forces);
          }
        }

        modelState.Add(loadcaseState);
      }

      model.dp.basic.maxSectLength = tempMaxSectLength;
      model.dp.beam.elementSectNumber = tempSectNum;
    }
  }
}
