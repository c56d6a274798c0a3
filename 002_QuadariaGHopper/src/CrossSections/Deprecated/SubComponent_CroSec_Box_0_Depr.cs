/*
 * Static box (hollow) cross-section variant used by the deprecated cross-section switcher
 * components. registerEvaluationUnits adds a unit named "Box" with an optional eccentricity vector
 * and seven optional numeric fields whose defaults come from default_values. SolveInstance reads
 * the shared inputs and these fields through
 * Component_CroSec_0_OBSOLETE.readCroSecDataFromComponent, builds a CroSec_Box and writes it to
 * output 0. It then checks the dimensions and reports the first problem as an error or warning.
 * The order of default_values, the order of the registered numeric fields and the in_params
 * indices must agree.
 */
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using Quadaria.CrossSections;
using Quadaria.Utilities;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.CrossSections.Deprecated
{
  public class SubComponent_CroSec_Box_0_Depr
  {
    // Default values for UI-fields that constitute a minimal valid
    // definition of a cross section. Changing these values feeds
    // through to the UI if no other definition is available.

    static private double[] default_values = new double[] { 10, 5, 5, 0.4, 0.4, 0.4, 0.6 };

    /// <summary>
    /// This method adds UI-fields for box-cross-sections to the "Cross Sections" 
    /// component of a class that extends <c>GH_SwitcherComponent</c>. So far
    /// there is no way to include custom sub-pages.
    /// </summary>
    static public void registerEvaluationUnits( EvaluationUnitManager mngr)
    {
      UnitsConversionFactory conv_factory = UnitsConversionFactory.Conv();
      UnitConversion cm = conv_factory.cm();
      UnitConversion cm2 = conv_factory["cm"];

      // default_values are taken as values in the unit found under "cm", converted to base units,
      // and then converted into the unit of cm(), which is the unit cm.unitB labels in the UI.
      double[] actual_values = 
        cm.toUnit(cm2.toBase(default_values));

      // "Box" is the key the switcher components compare against in SolveInstance.
      EvaluationUnit tUnit = new EvaluationUnit(
        "Box",
        "[]-Section",
        "Creates rectangular, trapezoid and triangular hollow cross sections.",
        null);

      tUnit.Icon = Properties.Resources.BoxProfile;

      mngr.RegisterUnit(tUnit);

      tUnit.RegisterInputParam(
        new Param_Vector(),
        "local eccentricity " + conv_factory.cm().unitB,
        "Ecce-loc",
        "Vector of eccentricity in " + conv_factory.cm().unitB + " with respect to beam axis in local beam coordinates.",
        GH_ParamAccess.item);
      // Every field is optional, so an unconnected field falls back to its registered default.
      tUnit.Inputs[0].Parameter.Optional = true;

      tUnit.RegisterInputParam(
        new Param_Number(),
        "Height " + cm.unitB, "Height",
        "Height " + cm.unitB + " of cross-section.",
        GH_ParamAccess.item,
        new GH_Number(actual_values[0]));
      // The seven numeric fields map in order to in_params[0] to in_params[6]; for example, Height
      // with default 10 becomes in_params[0].
      tUnit.Inputs[1].Parameter.Optional = true;

      tUnit.RegisterInputParam(
        new Param_Number(),
        "Upper Flange Width " + cm.unitB, "UpperWidth",
        "Width " + cm.unitB + " of upper flange.",
        GH_ParamAccess.item,
        new GH_Number(actual_values[1]));
      tUnit.Inputs[2].Parameter.Optional = true;
      
      tUnit.RegisterInputParam(
        new Param_Number(),
        "Lower Flange Width " + cm.unitB, "LowerWidth",
        "Width " + cm.unitB + " of lower flange.",
        GH_ParamAccess.item,
        new GH_Number(actual_values[2]));
      tUnit.Inputs[3].Parameter.Optional = true;
      
      tUnit.RegisterInputParam(
        new Param_Number(),
        "Upper Flange Thickness " + cm.unitB, "UpperThick",
        "Thickness " + cm.unitB + " of upper flange.",
        GH_ParamAccess.item,
        new GH_Number(actual_values[3]));
      tUnit.Inputs[4].Parameter.Optional = true;
      
      tUnit.RegisterInputParam(
        new Param_Number(),
        "Lower Flange Thickness " + cm.unitB, "LowerThick",
        "Thickness " + cm.unitB + " of lower flange.",
        GH_ParamAccess.item,
        new GH_Number(actual_values[4]));
      tUnit.Inputs[5].Parameter.Optional = true;
      
      tUnit.RegisterInputParam(
        new Param_Number(),
        "Sidewalls Thickness " + cm.unitB, "SWallThick",
        "Thickness " + cm.unitB + " of side-walls.",
        GH_ParamAccess.item,
        new GH_Number(actual_values[5]));
      tUnit.Inputs[6].Parameter.Optional = true;
      
      tUnit.RegisterInputParam(
        new Param_Number(),
        "Fillet Radius " + cm.unitB, "Fillet Radius",
        "Radius of fillet " + cm.unitB + " of rolled cross section where web and flange meet.",
        GH_ParamAccess.item,
        new GH_Number(actual_values[6]));
      tUnit.Inputs[7].Parameter.Optional = true;
    }

    /// <summary>
    /// This method solves the instance of an <c>GH_SwitcherComponent<,></c> derived class for a specific unit (variant).
    /// </summary>
    static public void SolveInstance(
      IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
    {
      UnitsConversionFactory conv_factory = UnitsConversionFactory.Conv();
      UnitConversion cm = conv_factory.cm();

      // get common parameters
      List<string> beam_ids;
      string family, name;
      double[] in_params;
      Quadaria.Geometry.Vector3 locecc;

      // Numbers that cannot be read keep the matching entry of default_values; the eccentricity
      // comes back as a Quadaria vector.
      Component_CroSec_0_OBSOLETE.readCroSecDataFromComponent(
        DA,
        SubComponent_CroSec_Box_0_Depr.default_values,
        out beam_ids,
        out in_params,
        out family, out name,
        out locecc,
        out msg);
      // A message from the reader ends the solve with an error before any output is set.
      if (msg != string.Empty)
      {
        level = GH_RuntimeMessageLevel.Error; 
        return;
      }

      // add specific numerical fields ...
      double height_base = in_params[0];
      double upper_width_base = in_params[1];
      double lower_width_base = in_params[2];
      double upper_thick_base = in_params[3];
      double lower_thick_base = in_params[4];
      double swallThick_base = in_params[5];
      double filletRad_base = in_params[6];
      
      // The seven numeric inputs are passed to the constructor in the same order they were read.
      CroSec_Beam item = new CroSec_Box(
        family,
        name, string.Empty,
        null, null, 
        height_base,
        upper_width_base, 
        lower_width_base, 
        upper_thick_base,
        lower_thick_base,
        swallThick_base, 
        filletRad_base,
        -1);
      // The eccentricity entered in cm.unitB is converted to base units.
      item.ecce_loc = conv_factory.cm().toBase(locecc);

      beam_ids.ForEach(id => item.AddElemId(id));

      // Output is set before the checks below, so a cross section is produced even when a check
      // then reports an error or warning.
      DA.SetData(0, new GH_CrossSection(item));

      // warnings

      msg = string.Empty;
      // From here an empty message means every check passed; checks that do not set a level report
      // as Warning.
      level = GH_RuntimeMessageLevel.Warning;

      // check height

      if (height_base <= 0)
      {
        // A non-positive height is an error, and the remaining checks are skipped.
        msg = "Height of profile is <= 0" + cm.unitB + ".";
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      // check thickness/width

      if (swallThick_base <= 0 && upper_width_base <= 0 && lower_width_base <= 0)
      {
        // This is an error only when all three values are non-positive together; a zero wall with
        // positive widths passes on.
        msg = "Walls have zero thickness and flanges zero width.";
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      // With the defaults, upper width 5 is compared with 2 × 0.4 = 0.8 and passes; an upper width
      // of 0.6 with the same walls would stop here.
      if (upper_width_base <= 2 * swallThick_base)
      {
        msg = "Width of upper flange (" + upper_width_base.ToString() + cm.unitB + ") is <= two times the thickness of the sidewalls (" +
          (2 * swallThick_base).ToString() + cm.unitB + ").";
        // Returns with the level still Warning, so later checks are skipped and only this first
        // problem is reported.
        return;
      }

      if (lower_width_base <= 2 * swallThick_base)
      {
        msg = "Width of lower flange (" + lower_width_base.ToString() + cm.unitB + ") is <= two times the thickness of the sidewalls (" +
          (2 * swallThick_base).ToString() + cm.unitB + ").";
        return;
      }

      // check height-thickness

      if (height_base <= upper_thick_base + lower_thick_base)
      {
        // With the defaults, 10 > 0.4 + 0.4, so no message is set; if one is, the level stays
        // Warning.
        msg = @"Height is <= the sum of upper and lower flange thickness.";
      }
    }
  }
}
