/*
 * Holds the program-wide unit conversions as static state behind a lazily created singleton.
 * Conv() creates the instance on first use and runs init(). init() reads the unit system and base
 * units from the INI settings and builds the conversion collection from those base units. It then
 * fills the table of shown units for SI or imperial and finally applies custom unit overrides. The
 * instance accessors only read that shared static state, so every caller sees the same units until
 * ClearSingleton() forces a rebuild on the next Conv().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Utilities;
using Quadaria.Materials;

namespace Quadaria.Utilities
{
  public class UnitsConversionFactory
  {
    /// <summary>
    /// Built in init() from the toBase(1.0) factors of the chosen base length and force.
    /// </summary>
    protected static UnitConversionCollection uc_;

    public UnitConversionCollection conversion
    {
      get { return uc_; }
    }

    protected static UnitConversion base_length_;
    protected static UnitConversion base_force_;

    public UnitConversion base_length
    {
      get { return base_length_; }
    }

    public UnitConversion base_force
    {
      get { return base_force_; }
    }

    /// <summary>
    /// Maps the fixed SI-style keys used by the accessors below to the conversion actually shown.
    /// initIU points them at imperial units, initSI points them at themselves, and custom units can
    /// replace single entries.
    /// </summary>
    static readonly Dictionary<string, UnitConversion> cont_unit_ = new Dictionary<string, UnitConversion>();

    /// <summary>
    /// Private, so instances exist only through Conv(), which runs init() before handing one out.
    /// </summary>
    UnitsConversionFactory() { }

    static UnitsConversionFactory singleton_ = null;

    public UnitConversion this[string name]
    {
      // Reads uc_ directly, bypassing the unit system and custom-unit remapping held in
      // cont_unit_.
      get { return uc_[name]; }
    }

    public static void ClearSingleton()
    {
      // Only the reference is dropped; the static tables keep their values until the next Conv()
      // re-runs init().
      singleton_ = null;
      Material_Default.ClearSingleton();
    }

    public static UnitsConversionFactory Conv()
    {
      if (singleton_ == null)
      {
        singleton_ = new UnitsConversionFactory();
        init();
      }

      return singleton_;
    }
    /// <summary>
    /// Each pair replaces the first table entry whose current unit equals Item1 with uc_[Item2].
    /// E.g. ("m", "ft") makes the entry now showing m show ft instead. Later pairs see the
    /// replacements made by earlier ones.
    /// </summary>
    public static void init(List<Tuple<string, string>> custom_units)
    {
      // Any exception, such as an unknown Item2 or a null list, ends the loop silently and keeps
      // the replacements made so far.
      try // just to be sure, don't want an update to crash
      {
        foreach (Tuple<string, string> custom_unit in custom_units)
        {
          // Keys are copied with ToList because assigning into cont_unit_ while enumerating its
          // own Keys would throw.
          foreach (var key in cont_unit_.Keys.ToList())
          {
            if (cont_unit_[key].unit == custom_unit.Item1)
            {
              cont_unit_[key] = uc_[custom_unit.Item2];
              break;
            }
          }
        }
      }
      catch { }
    }

    public static void initIU()
    {
      // Keys keep their SI names while values become imperial, so m() returns feet; cm and mm both
      // map to inches.
      cont_unit_["m"] = uc_["ft"];
      cont_unit_["1/m"] = uc_["1/ft"];
      cont_unit_["m2"] = uc_["ft2"];
      cont_unit_["m3"] = uc_["ft3"];
      cont_unit_["m4"] = uc_["ft4"];
      cont_unit_["m6"] = uc_["ft6"];

      cont_unit_["cm"] = uc_["in"];
      cont_unit_["cm2/m"] = uc_["in2/ft"];
      cont_unit_["1/cm"] = uc_["1/in"];

      cont_unit_["mm"] = uc_["in"];
      cont_unit_["cm2"] = uc_["in2"];
      cont_unit_["cm3"] = uc_["in3"];
      cont_unit_["cm4"] = uc_["in4"];
      cont_unit_["cm6"] = uc_["in6"];

      cont_unit_["kN"] = uc_["kip"];
      cont_unit_["kNm"] = uc_["kip.ft"];
      cont_unit_["kNm/m"] = uc_["kip.ft/ft"];
      cont_unit_["kNm/rad"] = uc_["kip.ft/rad"];
      cont_unit_["kNm/m/rad"] = uc_["kip.ft/ft/rad"];

      cont_unit_["kN/m"] = uc_["kip/ft"];
      cont_unit_["kN/m/m"] = uc_["kip/ft/ft"];
      cont_unit_["kN/m2"] = uc_["kip/ft2"];
      cont_unit_["kN/m3"] = uc_["kip/ft3"];
      cont_unit_["kN/cm2"] = uc_["ksi"];
      cont_unit_["kg"] = uc_["lbm"];
      cont_unit_["kg/m3"] = uc_["lbm/ft3"];

      cont_unit_["C°"] = uc_["F°"];
      cont_unit_["ΔC°/m"] = uc_["ΔF°/in"];
      cont_unit_["1/C°"] = uc_["1/F°"];

      cont_unit_["mm/m"] = uc_["µstrain"];

      cont_unit_["%"] = uc_["%"];
      cont_unit_["rad"] = uc_["rad"];
      cont_unit_["rad/m"] = uc_["rad/ft"];
    }

    public static void initSI()
    {
      // Identity mapping: every key resolves to the conversion of the same name.
      cont_unit_["m"] = uc_["m"];
      cont_unit_["1/m"] = uc_["1/m"];
      cont_unit_["m2"] = uc_["m2"];
      cont_unit_["m3"] = uc_["m3"];
      cont_unit_["m4"] = uc_["m4"];
      cont_unit_["m6"] = uc_["m6"];

      cont_unit_["cm"] = uc_["cm"];
      cont_unit_["cm2/m"] = uc_["cm2/m"];
      cont_unit_["1/cm"] = uc_["1/cm"];

      cont_unit_["mm"] = uc_["mm"];
      cont_unit_["cm2"] = uc_["cm2"];
      cont_unit_["cm3"] = uc_["cm3"];
      cont_unit_["cm4"] = uc_["cm4"];
      cont_unit_["cm6"] = uc_["cm6"];

      cont_unit_["kN"] = uc_["kN"];
      cont_unit_["kNm"] = uc_["kNm"];
      cont_unit_["kNm/m"] = uc_["kNm/m"];
      cont_unit_["kNm/rad"] = uc_["kNm/rad"];
      cont_unit_["kNm/m/rad"] = uc_["kNm/m/rad"];

      cont_unit_["kN/m"] = uc_["kN/m"];
      cont_unit_["kN/m/m"] = uc_["kN/m/m"];
      cont_unit_["kN/m2"] = uc_["kN/m2"];
      cont_unit_["kN/m3"] = uc_["kN/m3"];
      cont_unit_["kN/cm2"] = uc_["kN/cm2"];
      cont_unit_["kg"] = uc_["kg"];
      cont_unit_["kg/m3"] = uc_["kg/m3"];

      cont_unit_["C°"] = uc_["C°"];
      cont_unit_["ΔC°/m"] = uc_["ΔC°/m"];
      cont_unit_["1/C°"] = uc_["1/C°"];

      cont_unit_["mm/m"] = uc_["mm/m"];

      cont_unit_["%"] = uc_["%"];
      cont_unit_["rad"] = uc_["rad"];
      cont_unit_["rad/m"] = uc_["rad/m"];
    }

    public UnitConversion _cm() { return cont_unit_["1/cm"]; }
    public UnitConversion _dT() { return cont_unit_["1/C°"]; }
    public UnitConversion _m() { return cont_unit_["1/m"]; }
    public UnitConversion cm() { return cont_unit_["cm"]; }
    public UnitConversion cm2_m() { return cont_unit_["cm2/m"]; }
    public UnitConversion cm2() { return cont_unit_["cm2"]; }
    public UnitConversion cm3() { return cont_unit_["cm3"]; }
    public UnitConversion cm4() { return cont_unit_["cm4"]; }
    public UnitConversion cm6() { return cont_unit_["cm6"]; }
    public UnitConversion ddT_m() { return cont_unit_["ΔC°/m"]; }
    public UnitConversion dT() { return cont_unit_["C°"]; }
    /// <summary>
    /// force2mass, gravity and unit read uc_ directly, so neither the unit system nor custom units
    /// change them.
    /// </summary>
    public UnitConversion force2mass() { return uc_["ForceToMass"]; }
    public UnitConversion gravity() { return uc_["gravity"]; }
    public UnitConversion kg() { return cont_unit_["kg"]; }
    public UnitConversion kg_m3() { return cont_unit_["kg/m3"]; }
    public UnitConversion kN() { return cont_unit_["kN"]; }
    public UnitConversion kN_cm2() { return cont_unit_["kN/cm2"]; }
    public UnitConversion kN_m() { return cont_unit_["kN/m"]; }
    public UnitConversion kN_m_m() { return cont_unit_["kN/m/m"]; }
    public UnitConversion kN_m2() { return cont_unit_["kN/m2"]; }
    public UnitConversion kN_m3() { return cont_unit_["kN/m3"]; }

    public UnitConversion kNm() { return cont_unit_["kNm"]; }
    public UnitConversion kNm_m() { return cont_unit_["kNm/m"]; }
    public UnitConversion kNm_m_rad() { return cont_unit_["kNm/m/rad"]; }
    public UnitConversion kNm_rad() { return cont_unit_["kNm/rad"]; }
    public UnitConversion m() { return cont_unit_["m"]; }
    public UnitConversion m2() { return cont_unit_["m2"]; }
    public UnitConversion m3() { return cont_unit_["m3"]; }
    public UnitConversion m4() { return cont_unit_["m4"]; }
    public UnitConversion m6() { return cont_unit_["m6"]; }
    public UnitConversion mm() { return cont_unit_["mm"]; }
    public UnitConversion mystrain() { return cont_unit_["mm/m"]; }

    public UnitConversion percent() { return cont_unit_["%"]; }
    public UnitConversion rad() { return cont_unit_["rad"]; }
    public UnitConversion rad_m() { return cont_unit_["rad/m"]; }

    public UnitConversion unit() { return uc_[""]; }

    /// <summary>
    /// Order matters: the base units are resolved first in a collection built with factors 1.0,
    /// because uc_ itself is built from their toBase(1.0) values.
    /// </summary>
    static void init()
    {
      string default_length = "m";
      string default_force = "kN";

      string unit_system = INIReader.Instance().asString("UnitsSystem", string.Empty);
      // Only the value imperial, in any letter case, switches the defaults to ft and kipf; any
      // other value, or a missing setting, keeps m and kN.
      if (unit_system.ToLower() == "imperial")
      {
        default_length = "ft";
        default_force = "kipf";
      }

      UnitConversionCollection uc1 = new UnitConversionCollection(1.0, 1.0);
      base_length_ = uc1[default_length];
      base_force_ = uc1[default_force];

      string INIUnitLength = INIReader.Instance().asString("UnitLength", default_length);
      string INIUnitForce = INIReader.Instance().asString("UnitForce", default_force);

      // An unknown INI unit name makes the lookup throw, and the catch keeps the default base
      // unit.
      try
      {
        base_length_ = uc1[INIUnitLength];
      }
      catch
      {
      }

      try
      {
        base_force_ = uc1[INIUnitForce];
      }
      catch
      {
      }

      uc_ = new UnitConversionCollection(base_length_.toBase(1.0), base_force_.toBase(1.0));

      // Re-resolved in uc_ so the base units come from the final collection rather than uc1; on
      // failure they keep the uc1 objects.
      try
      {
        base_length_ = uc_[INIUnitLength];
      }
      catch { }

      try
      {
        base_force_ = uc_[INIUnitForce];
      }
      catch { }

      if (unit_system.ToLower() == "imperial")
        initIU();
      else
        initSI();

      // Custom overrides run last so they act on the table just filled by initIU or initSI.
      init(INIReader.Instance().asCustomUnitsList("CustomUnits"));
    }
  }
}
