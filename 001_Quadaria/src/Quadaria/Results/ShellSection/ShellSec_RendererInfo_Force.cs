/*
 * Renderer settings for force results, using element-based values, one entry per key in every
 * dictionary, and sign colours read from INI entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Quadaria.Utilities;

namespace Quadaria.Results.ShellSection
{
  public class ShellSec_RendererInfo_Force : ShellSec_RendererInfo
  {
    public ShellSec_RendererInfo_Force()
      :base(ShellSec_BaseObj.Element)
    {
      // Only M_nn is shown at first. ShellSec_MeshRenderer iterates DisplayResults.Keys and
      // indexes ScaleResults, ColorPos and ColorNeg with each key, so a key added here needs
      // entries in all of them.
      DisplayResults = new Dictionary<ShellSecResult, bool>
      {
        {ShellSecResult.N_tt, false},
        {ShellSecResult.N_nn, false},
        {ShellSecResult.N_tn, false},
        {ShellSecResult.M_tt, false},
        {ShellSecResult.M_nn, true},
        {ShellSecResult.M_tn, false},
        {ShellSecResult.V_t, false},
        {ShellSecResult.V_n, false},
      };

      ScaleResults = new Dictionary<ShellSecResult, double>
      {
        {ShellSecResult.N_tt, 1.0},
        {ShellSecResult.N_nn, 1.0},
        {ShellSecResult.N_tn, 1.0},
        {ShellSecResult.M_tt, 1.0},
        {ShellSecResult.M_nn, 1.0},
        {ShellSecResult.M_tn, 1.0},
        {ShellSecResult.V_t, 1.0},
        {ShellSecResult.V_n, 1.0},
      };

      ColorPos = new Dictionary<ShellSecResult, Color>(DisplayResults.Count);
      ColorNeg = new Dictionary<ShellSecResult, Color>(DisplayResults.Count);
      foreach (var key in DisplayResults.Keys)
      {
        // The INI keys embed the enum name, e.g. shellsec_color_pos_M_nn. Missing entries fall
        // back to light blue for positive and light salmon for negative values.
        ColorPos.Add(key, INIReader.Instance().asColor($"shellsec_color_pos_{key}", Color.FromName("LightBlue")));
        ColorNeg.Add(key, INIReader.Instance().asColor($"shellsec_color_neg_{key}", Color.FromName("LightSalmon")));
      }
    }

    public static double ForceScale { get; } = 1.0;
    public static double MomentScale { get; } = 1.0;
  }
}
