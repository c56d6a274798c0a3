/*
 * Holds beam and shell utilization results as parallel lists with one entry per result location.
 * Per-location beam items are built separately and then appended in order by addItems. addDefault
 * appends zeros for an element without results so the lists stay aligned with the locations.
 * Detail strings are kept only when requested.
 */
using Quadaria.CrossSections;
using Quadaria.Materials;
using System.Collections.Generic;

namespace Quadaria.Results
{
  #region util_beams

  /// <summary>
  /// beam utilization quanities.
  /// </summary>
  public class UtilizationResults_Beam
  {
    /// <summary>
    /// Appends one zero to every numeric list so an element without results still occupies one
    /// location; the detail list grows only when with_details is set.
    /// </summary>
    public void addDefault(int elem_ind, bool with_details)
    {
      sig_max.Add(0);
      sig_min.Add(0);
      tau_max.Add(0);
      util.Add(0);
      util_N.Add(0);
      util_My.Add(0);
      util_Mz.Add(0);
      util_Vz.Add(0);
      util_Vy.Add(0);
      util_Mt.Add(0);
      if (with_details)
        details.Add("elem:" + elem_ind + "\n");
    }
    /// <summary>
    /// adds a detailed list of utilization quanitities for a beam element
    /// </summary>
    /// <param name="items"></param>
    /// <param name="with_details"></param>
    public void addItems(List<UtilizationResults_Item> items, bool with_details,
      int max_n_crosec_4, out int n_crosec_4, out string msg)
    {
      n_crosec_4 = 0;
      msg = string.Empty;
      foreach (var item in items)
      {
        // Class 4 sections are counted for every item, but only the first max_n_crosec_4 get their
        // own message. With a limit of 3 and five such items, three lines are written, followed by
        // a total line reporting 5.
        if (item.crosec_class == 4)
        {
          n_crosec_4++;
          if (n_crosec_4 <= max_n_crosec_4)
            msg += "Cross section class 4 detected at element #" + item.elem_ind + ". May lead to local buckling.\n";
        }
        sig_max.Add(item.sig_max);
        sig_min.Add(item.sig_min);
        tau_max.Add(item.tau_max);
        util.Add(item.util);
        util_N.Add(item.util_N);
        util_My.Add(item.util_My);
        util_Mz.Add(item.util_Mz);
        util_Vz.Add(item.util_Vz);
        util_Vy.Add(item.util_Vy);
        util_Mt.Add(item.util_Mt);
        if (with_details)
          details.Add(item.details);
      }
      if (n_crosec_4 > max_n_crosec_4)
        msg += "In total there were " + n_crosec_4 + " cross sections of class 4.\n";
    }

    /// <summary>
    /// Grows only when details are requested, so its length can differ from the numeric lists.
    /// </summary>
    public List<string> details = new List<string>(); // per location
    public List<double> sig_max = new List<double>();
    public List<double> sig_min = new List<double>();
    public List<double> tau_max = new List<double>();
    public List<double> util = new List<double>();
    public List<double> util_Mt = new List<double>();
    public List<double> util_My = new List<double>();
    public List<double> util_Mz = new List<double>();
    public List<double> util_N = new List<double>();
    public List<double> util_Vy = new List<double>();
    public List<double> util_Vz = new List<double>();
  }

  public class UtilizationResults_Item
  {
    #region Constructors

    public UtilizationResults_Item(int elem_ind_, bool with_details)
    {
      elem_ind = elem_ind_;
      if (with_details)
        details = "elem:" + elem_ind_ + "\n";
    }

    #endregion Constructors

    #region Fields

    public int crosec_class;
    public string details;
    public int elem_ind;
    public double sig_max;
    public double sig_min;
    public double tau_max;
    public double util;
    public double util_Mt;
    public double util_My;
    public double util_Mz;
    public double util_N;
    public double util_Vy;
    public double util_Vz;

    #endregion Fields
  }

  #endregion util_beams

  #region util_shell

  /// <summary>
  /// utilization quantities per layer.
  /// </summary>
  public class UtilizationResults_Shell
  {
    public void addDefault()
    {
      List<double> utils = new List<double> { 0 };
      util.Add(utils);
    }

    /// <summary>
    /// The outer list is per location and the inner list per layer; addDefault adds a location with
    /// a single zero layer.
    /// </summary>
    public List<List<double>> util = new List<List<double>>(); // per location // per layer
  }
  #endregion
}
