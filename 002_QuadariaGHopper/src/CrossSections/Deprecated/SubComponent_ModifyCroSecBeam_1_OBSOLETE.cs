/*
 * Sub-component named Beam that plugs into a host component through an EvaluationUnit and edits a
 * beam cross section. registerEvaluationUnits declares 25 optional inputs, indices 0 to 24, and
 * groups 5 to 24 into three collapsed menus. SolveInstance reads those inputs by the same indices,
 * so both methods must keep that numbering in step. Solving starts from the wired-in beam, or from
 * a new CroSec_BeamModifier when none is given. It edits the copy returned by Clone, converts each
 * dimensional value from centimetre-based units to base units, and sets the result on output 0.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.GHopper.CrossSections;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Utilities;
using System.Collections.Generic;
using System;
using System.Drawing;
using Quadaria.Properties;

namespace Quadaria.GHopper.CrossSections.Deprecated
{
  public class SubComponent_ModifyCroSecBeam_1_OBSOLETE : SubComponent
  {
    public override string name() => "Beam";

    public override string display_name() => "Beam";

    /// <summary>
    /// The five conversions supply only the unitB labels shown in input names; the matching toBase
    /// calls happen in SolveInstance.
    /// </summary>
    public override void registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      UnitsConversionFactory unitsConversionFactory = UnitsConversionFactory.Conv();
      UnitConversion cm = unitsConversionFactory.cm();
      UnitConversion cm2 = unitsConversionFactory.cm2();
      UnitConversion cm3 = unitsConversionFactory.cm3();
      UnitConversion cm4 = unitsConversionFactory.cm4();
      UnitConversion cm6 = unitsConversionFactory.cm6();
      EvaluationUnit unit = new EvaluationUnit(this.name(), this.display_name(), "Modifies the properties of a given beam cross section on the fly. If no cross section is given it modifies cross sections defined via cross section name when the model is assembled. Regular expressions (they start with \'&\') can be used to specify more than one cross section to be modified.");
      unit.Icon = Resources.ModifyCrossSection;
      mngr.RegisterUnit(unit);
      unit.RegisterInputParam((IGH_Param) new Param_CrossSection(), "CroSec", "CroSec", "Cross section to modify on the fly or no input if modification shall take place in the model based on the name of the cross section.");
      unit.Inputs[0].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_String(), "Type name of cross section", "Name", "The Type name serves to identify a cross section uniquely upon selection from a cross section table.");
      unit.Inputs[1].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_String(), "Family name of cross section", "Family", "Family name of cross section: defines a group of cross sections for cross section optimization.");
      unit.Inputs[2].Parameter.Optional = true;
      // Element ids are registered with GH_ParamAccess.list, matching the GetDataList call in
      // SolveInstance.
      unit.RegisterInputParam((IGH_Param) new Param_String(), "Element identifiers", "Elem-Ids", "List of identifier of elements to attach cross section to.", GH_ParamAccess.list);
      unit.Inputs[3].Parameter.Optional = true;
      // Input 4 keeps its slot in the numbering, but SolveInstance throws whenever it carries a
      // value, so it only works when left empty.
      unit.RegisterInputParam((IGH_Param) new Param_String(), "Material identifier", "Material-Id", "Identifier of material to be used for the cross section.");
      unit.Inputs[4].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Vector(), "local eccentricity " + cm.unitB, "Ecce-loc", "Vector of eccentricity in " + cm.unitB + " with respect to beam axis in local beam coordinates.");
      unit.Inputs[5].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Height " + cm.unitB, "Height", "Height " + cm.unitB + " of the cross-section given in centimeter if >0. ");
      unit.Inputs[6].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Thickness " + cm.unitB, "Thick", "Wall-thickness " + cm.unitB + " of the cross-section given in centimeter if >0. ");
      unit.Inputs[7].Parameter.Optional = true;
      // Inputs 8 to 24 are read in SolveInstance by a loop that adds index 0 to 16 to 8, so their
      // order here fixes which switch case each one lands in.
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Area " + cm2.unitB, "A", "Cross section area " + cm2.unitB + " if >0.");
      unit.Inputs[8].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "AreaY " + cm2.unitB, "Ay", "Equivalent shear area " + cm2.unitB + " for shear in local Y-direction if >0.");
      unit.Inputs[9].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "AreaZ " + cm2.unitB, "Az", "Equivalent shear area " + cm2.unitB + " for shear in local Z-direction if >0.");
      unit.Inputs[10].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Iyy " + cm4.unitB, "Iyy", "Moment of inertia " + cm4.unitB + " about the local Y-axis if >0.");
      unit.Inputs[11].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Izz " + cm4.unitB, "Izz", "Moment of inertia " + cm4.unitB + " about the local Z-axis if >0.");
      unit.Inputs[12].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Ipp " + cm4.unitB, "Ipp", "Primary or St. Venant torsional moment of inertia " + cm4.unitB + " about the local X-axis if >0.");
      unit.Inputs[13].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Cw " + cm6.unitB, "Cw", "Warping torsional constant " + cm6.unitB + " if >0.");
      unit.Inputs[14].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Wely+ " + cm3.unitB, "Wely+", "Elastic resistance moment " + cm3.unitB + " about the local Y-axis for the extreme point on the positive local Z-axis if >0.");
      unit.Inputs[15].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Wely- " + cm3.unitB, "Wely-", "Elastic resistance moment " + cm3.unitB + " about the local Y-axis for the extreme point on the negative local Z-axis if >0.");
      unit.Inputs[16].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Wply " + cm3.unitB, "Wply", "Plastic resistance moment " + cm3.unitB + " about the local Y-axis if >0.");
      unit.Inputs[17].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Welz+ " + cm3.unitB, "Welz+", "Elastic resistance moment " + cm3.unitB + " about the local Z-axis for the extreme point on the positive local Y-axis if >0.");
      unit.Inputs[18].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Welz- " + cm3.unitB, "Welz-", "Elastic resistance moment " + cm3.unitB + " about the local Z-axis for the extreme point on the negative local Y-axis if >0.");
      unit.Inputs[19].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Wplz " + cm3.unitB, "Wplz", "Plastic resistance moment " + cm3.unitB + " about the local Z-axis if >0.");
      unit.Inputs[20].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Wt " + cm3.unitB, "Wt", "Minimum torsional resistance moment " + cm3.unitB + " if >0.");
      unit.Inputs[21].Parameter.Optional = true;
      // The three alpha inputs are coefficients without a unit label and are stored without
      // conversion.
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "alphaY", "alphaY", "Buckling coefficient about local Y-axis according to EC3 if >0.");
      unit.Inputs[22].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "alphaZ", "alphaZ", "Buckling coefficient about local Z-axis according to EC3 if >0.");
      unit.Inputs[23].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "alphaLT", "alphaLT", "Coefficient for lateral torsional buckling according to EC3 if >0.");
      unit.Inputs[24].Parameter.Optional = true;
      // Menus only group inputs in the UI: Geometry holds 5 to 7, Deformation 8 to 14 and
      // Resistance 15 to 24, each starting collapsed, while inputs 0 to 4 stay outside any menu.
      GH_ExtendableMenu ghExtendableMenu1 = new GH_ExtendableMenu(0, "menu_geometry");
      ghExtendableMenu1.Name = "Geometry";
      ghExtendableMenu1.Collapse();
      unit.AddMenu(ghExtendableMenu1);
      ghExtendableMenu1.RegisterInputPlug(unit.Inputs[5]);
      ghExtendableMenu1.RegisterInputPlug(unit.Inputs[6]);
      ghExtendableMenu1.RegisterInputPlug(unit.Inputs[7]);
      GH_ExtendableMenu ghExtendableMenu2 = new GH_ExtendableMenu(1, "menu_deformation");
      ghExtendableMenu2.Name = "Deformation";
      ghExtendableMenu2.Collapse();
      unit.AddMenu(ghExtendableMenu2);
      ghExtendableMenu2.RegisterInputPlug(unit.Inputs[8]);
      ghExtendableMenu2.RegisterInputPlug(unit.Inputs[9]);
      ghExtendableMenu2.RegisterInputPlug(unit.Inputs[10]);
      ghExtendableMenu2.RegisterInputPlug(unit.Inputs[11]);
      ghExtendableMenu2.RegisterInputPlug(unit.Inputs[12]);
      ghExtendableMenu2.RegisterInputPlug(unit.Inputs[13]);
      ghExtendableMenu2.RegisterInputPlug(unit.Inputs[14]);
      GH_ExtendableMenu ghExtendableMenu3 = new GH_ExtendableMenu(2, "menu_resistance");
      ghExtendableMenu3.Name = "Resistance";
      ghExtendableMenu3.Collapse();
      unit.AddMenu(ghExtendableMenu3);
      ghExtendableMenu3.RegisterInputPlug(unit.Inputs[15]);
      ghExtendableMenu3.RegisterInputPlug(unit.Inputs[16]);
      ghExtendableMenu3.RegisterInputPlug(unit.Inputs[17]);
      ghExtendableMenu3.RegisterInputPlug(unit.Inputs[18]);
      ghExtendableMenu3.RegisterInputPlug(unit.Inputs[19]);
      ghExtendableMenu3.RegisterInputPlug(unit.Inputs[20]);
      ghExtendableMenu3.RegisterInputPlug(unit.Inputs[21]);
      ghExtendableMenu3.RegisterInputPlug(unit.Inputs[22]);
      ghExtendableMenu3.RegisterInputPlug(unit.Inputs[23]);
      ghExtendableMenu3.RegisterInputPlug(unit.Inputs[24]);
    }

    public override void SolveInstance(
      IGH_DataAccess DA,
      out string msg,
      out GH_RuntimeMessageLevel level)
    {
      // msg stays empty on every path shown, so the Warning level is paired with an empty message.
      msg = string.Empty;
      level = GH_RuntimeMessageLevel.Warning;
      UnitsConversionFactory unitsConversionFactory = UnitsConversionFactory.Conv();
      UnitConversion cm = unitsConversionFactory.cm();
      UnitConversion cm2 = unitsConversionFactory.cm2();
      UnitConversion cm3 = unitsConversionFactory.cm3();
      UnitConversion cm4 = unitsConversionFactory.cm4();
      UnitConversion cm6 = unitsConversionFactory.cm6();
      GH_CrossSection ghCroSec = null;
      // With no cross section wired in, a CroSec_BeamModifier is the starting value; a wired-in
      // value that is not a CroSec_Beam makes the method return before SetData, leaving output 0
      // empty with no message.
      if (!DA.GetData<GH_CrossSection>(0, ref ghCroSec))
        ghCroSec = new GH_CrossSection((CroSec) new CroSec_BeamModifier());
      CroSec_Beam beam = ghCroSec.Value as CroSec_Beam;
      if (beam == null)
        return;
      // Edits go to the object returned by Clone, not to the value held in ghCroSec.
      CroSec_Beam croSecBeam = (CroSec_Beam) beam.Clone();
      // data1 is reused for inputs 1, 2 and 4; each use is guarded by its own GetData result, so a
      // value left from an earlier input is not written again.
      GH_String data1 = null;
      if (DA.GetData<GH_String>(1, ref data1))
        croSecBeam.name = (string) data1.Value;
      if (DA.GetData<GH_String>(2, ref data1))
        croSecBeam.family = (string) data1.Value;
      List<GH_String> data2 = new List<GH_String>();
      // Existing ids are replaced only when this list input yields data; cloneElemIds,
      // clearElemIds and AddElemId are called in the same order as in the shell components.
      if (DA.GetDataList<GH_String>(3, data2))
      {
        croSecBeam.cloneElemIds();
        croSecBeam.clearElemIds();
        foreach (GH_String ghString in data2)
          croSecBeam.AddElemId((string) ghString.Value);
      }
      // Any material identifier ends the solve with an exception after name, family and ids were
      // already set on the copy, so nothing reaches output 0.
      if (DA.GetData<GH_String>(4, ref data1))
        throw new Exception("The material of a cross section can not be defined via a material name anymore. This is a deprecated feature. Please use the corresponding new component.");
      GH_Vector data3 = (GH_Vector) null;
      // The vector is passed through ToSynoRo.Convert and then scaled from centimetres by
      // cm.toBase before it becomes the local eccentricity.
      if (DA.GetData<GH_Vector>(5, ref data3))
        croSecBeam.ecce_loc = cm.toBase(ToSynoRo.Convert(data3.Value));
      double height = 0.0;
      // Height and thickness are passed on for any value read, zero or negative included; only the
      // property loop below skips values <= 0.
      if (DA.GetData<double>(6, ref height))
        croSecBeam.modifyHeight(cm.toBase(height));
      double thick = 0.0;
      if (DA.GetData<double>(7, ref thick))
        croSecBeam.modifyThickness(cm.toBase(thick));
      // target refers to the same object as croSecBeam, so the property writes below show up in
      // the output.
      CroSec_Beam target = croSecBeam as CroSec_Beam;
      if (target != null)
      {
        GH_Number data4 = (GH_Number) null;
        // num1 is the input index of Area; index runs 0 to 16, so inputs 8 to 24 are visited in
        // order, e.g. index 13 reads input 21, Wt.
        int num1 = 8;
        for (int index = 0; index < 17; ++index)
        {
          // A missing value or one <= 0 leaves the property as it was; this is where the
          // descriptions' "if >0" is enforced for these inputs.
          if (!DA.GetData<GH_Number>(num1 + index, ref data4) || (double) data4.Value <= 0.0)
            continue;
          switch (index)
          {
            case 0:
              // Areas use cm2, inertia moments cm4, the warping constant cm6 and resistance
              // moments cm3, matching the unit labels on the inputs.
              target.A = cm2.toBase((double) data4.Value);
              continue;
            case 1:
              target.Ay = cm2.toBase((double) data4.Value);
              continue;
            case 2:
              target.Az = cm2.toBase((double) data4.Value);
              continue;
            case 3:
              target.Iyy = cm4.toBase((double) data4.Value);
              continue;
            case 4:
              target.Izz = cm4.toBase((double) data4.Value);
              continue;
            case 5:
              target.Ipp = cm4.toBase((double) data4.Value);
              continue;
            case 6:
              target.Cw = cm6.toBase((double) data4.Value);
              continue;
            case 7:
              target.Wely_z_pos = cm3.toBase((double) data4.Value);
              continue;
            case 8:
              // The negative-side resistance moments are stored with a minus sign although the
              // input must be positive: entering 120 for Wely- stores -cm3.toBase(120).
              target.Wely_z_neg = -cm3.toBase((double) data4.Value);
              continue;
            case 9:
              target.Wply = cm3.toBase((double) data4.Value);
              continue;
            case 10:
              target.Welz_y_pos = cm3.toBase((double) data4.Value);
              continue;
            case 11:
              target.Welz_y_neg = -cm3.toBase((double) data4.Value);
              continue;
            case 12:
              target.Wplz = cm3.toBase((double) data4.Value);
              continue;
            case 13:
              target.Wt = cm3.toBase((double) data4.Value);
              continue;
            case 14:
              // The alpha coefficients are copied as entered, with no conversion.
              target.alpha_y = (double) data4.Value;
              continue;
            case 15:
              target.alpha_z = (double) data4.Value;
              continue;
            case 16:
              target.alpha_lt = (double) data4.Value;
              continue;
            // The loop stops before 17, so no index reaches this branch.
            default:
              continue;
          }
        }
        // calculate_iy_iz runs after the loop whether or not any property was supplied, so it
        // works on the final values of this pass.
        target.calculate_iy_iz();
      }
      DA.SetData(0, (object) new GH_CrossSection((CroSec) croSecBeam));
    }
  }
}
