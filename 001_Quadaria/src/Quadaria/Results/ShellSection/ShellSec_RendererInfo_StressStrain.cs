/*
 * Sets up rendering parameters for the six stress and strain result kinds, passing
 * ShellSec_BaseObj.Element to the base class. Every kind starts hidden with a scale of 1. Positive
 * and negative colors are read from the INI reader under "shellsec_color_pos_" or
 * "shellsec_color_neg_" plus the result name, falling back to LightBlue and LightSalmon. The color
 * maps are filled from the DisplayResults keys, so they cover exactly the same kinds.
 */
using System.Collections.Generic;
using System.Drawing;
using Quadaria.Utilities;

namespace Quadaria.Results.ShellSection
{
  /// <summary>
  /// This class is a container for parameters used for rendering stress and strain results.
  /// </summary>
  public class ShellSec_RendererInfo_StressStrain : ShellSec_RendererInfo
  {
    /// <summary>
    /// Static and fixed at 1, separate from the per-result ScaleResults entries.
    /// </summary>
    public static double StressScale { get; } = 1;
    public static double StrainScale { get; } = 1;

    public ShellSec_RendererInfo_StressStrain() : base (ShellSec_BaseObj.Element)
    {
      DisplayResults = new Dictionary<ShellSecResult, bool>
      {
        { ShellSecResult.Sig_tt, false },
        { ShellSecResult.Sig_nn, false },
        { ShellSecResult.Sig_tn, false },
        { ShellSecResult.Eps_nn, false },
        { ShellSecResult.Eps_tt, false },
        { ShellSecResult.Eps_tn, false }
      };

      ScaleResults = new Dictionary<ShellSecResult, double>
      {
        { ShellSecResult.Sig_tt, 1 },
        { ShellSecResult.Sig_nn, 1 },
        { ShellSecResult.Sig_tn, 1 },
        { ShellSecResult.Eps_nn, 1 },
        { ShellSecResult.Eps_tt, 1 },
        { ShellSecResult.Eps_tn, 1 }
      };

      ColorPos = new Dictionary<ShellSecResult, Color>(DisplayResults.Count);
      ColorNeg = new Dictionary<ShellSecResult, Color>(DisplayResults.Count);

      foreach (ShellSecResult result in DisplayResults.Keys)
      {
        ColorPos.Add(result,
          INIReader.Instance().asColor("shellsec_color_pos_" + result, Color.FromName("LightBlue")));
        ColorNeg.Add(result,
          INIReader.Instance().asColor("shellsec_color_neg_" + result, Color.FromName("LightSalmon")));
      }
    }

    
  }
}
