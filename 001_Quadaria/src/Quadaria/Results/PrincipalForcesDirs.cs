using System;
using System.Collections.Generic;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using System.Linq;
using feb;
using Quadaria.Utilities;
using Model = Quadaria.Models.Model;

namespace Quadaria.Results
{
  /// <summary>
  /// Utility class for computing principal force directions.
  /// </summary>
  public static class PrincipalForcesDirs
  {
    /// <summary>
    /// Provides principal directions of internal forces of a shell element with serendipity formulation.
    /// The returned vectors are not normalized to unity length.
    /// For a more detailed explanation see: https://de.wikipedia.org/wiki/Cauchysches_Spannungstensor
    /// </summary>
    /// <param name="model">Analysed Quadaria model.</param>
    /// <param name="elem_id">The shell element ID.</param>
    /// <param name="lcSuperImp">Linear combination of load cases based on which to determine results.</param>
    /// <param name="princ_origins">Positions of principal forces given in global xyz coords.</param>
    /// <param name="princ_n1_vec">Principal directions of normal forces: serendipity case NULL. Direction with higher value.</param>
    /// <param name="princ_n2_vec">Principal directions of normal forces: serendipity case NULL. Direction with lower value..</param>
    /// <param name="princ_m1_vec">Principal directions of bending moments: serendipity case NULL. Direction with higher value.</param>
    /// <param name="princ_m2_vec">Principal directions of bending moments: serendipity case NULL. Direction with lower value.</param>
    /// <param name="v1_vec">Resultant global xyz components of shear forces: serendipity case NULL. Component with higher value.</param>
    /// <param name="v2_vec">Resultant global xyz components of shear forces: serendipity case NULL. Component with lower value.</param>
    /// <param name="princ_n1_val">Value of the resultant normal force corresponding to princ_N1_vec.</param>
    /// <param name="princ_n2_val">Value of the resultant normal force corresponding to princ_N2_vec.</param>
    /// <param name="princ_m1_val">Value of the resultant bending moment corresponding to princ_M1_vec.</param>
    /// <param name="princ_m2_val">Value of the resultant bending moment corresponding to princ_M2_vec.</param>
    public static void solve(Model model, string elem_id, LCSuperPosition lcSuperImp,
      out IList<Point3> princ_origins,
      out IList<Vector3> princ_n1_vec, out IList<Vector3> princ_n2_vec,
      out IList<Vector3> princ_m1_vec, out IList<Vector3> princ_m2_vec,
      out IList<Vector3> v1_vec, out IList<Vector3> v2_vec,
      out IList<double> princ_n1_val, out IList<double> princ_n2_val,
      out IList<double> princ_m1_val, out IList<double> princ_m2_val)
    {
      // Principal directions need solved results, so stop early when there are none.
      if (model.febmodel == null || !model.febmodel.displacementsReady())
        throw new Exception("There are no calculated results available for the model." +
                            " Did you forget to calculate the model?");

      // Every output is created here so that none is left unassigned. The calls below replace
      // them.
      princ_origins = new List<Point3>();
      princ_m1_vec = new List<Vector3>();
      princ_m2_vec = new List<Vector3>();
      princ_n1_vec = new List<Vector3>();
      princ_n2_vec = new List<Vector3>();
      v1_vec = new List<Vector3>();
      v2_vec = new List<Vector3>();
      princ_m1_val = new List<double>();
      princ_m2_val = new List<double>();
      princ_n1_val = new List<double>();
      princ_n2_val = new List<double>();

      // These receive the shear values, which are not returned.
      IList<double> temp1 = new List<double>();
      IList<double> temp2 = new List<double>();

      // The ID can select several elements. All of them are collected together.
      List<int> eleIndex = model.element_selector.Select(elem_id);
      // Layer 0 is the mid-plane of the shell.
      int layerpos = 0;

      // n tensors
      ModelResult.CollectPrincResultants(model, lcSuperImp, layerpos, eleIndex, out princ_origins,
        out princ_n1_vec, out princ_n2_vec, out princ_n1_val, out princ_n2_val, SurfaceResultTag.nRes);

      // m tensors
      princ_origins.Clear();
      // princ_origins is replaced by each call, so the returned origins are those of the last
      // call, for the shear vectors.
      ModelResult.CollectPrincResultants(model, lcSuperImp, layerpos, eleIndex, out princ_origins,
        out princ_m1_vec, out princ_m2_vec, out princ_m1_val, out princ_m2_val, SurfaceResultTag.mRes);

      // v vectors
      princ_origins.Clear();
      // This call gives the final princ_origins that the method returns.
      ModelResult.CollectPrincResultants(model, lcSuperImp, layerpos, eleIndex, out princ_origins,
        out v1_vec, out v2_vec, out temp1, out temp2, SurfaceResultTag.vRes);
    } // solve 
  } // PrincipalForcesDirs 
} // Quadaria.Results
