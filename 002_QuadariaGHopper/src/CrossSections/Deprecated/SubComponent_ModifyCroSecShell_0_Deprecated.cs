/*
 * Shell sub-component for an EvaluationUnit host that edits a copy of a shell cross section. It
 * takes the same first five inputs and steps as the standalone shell component, without that
 * component's single height and thickness. registerEvaluationUnits declares five optional inputs,
 * indices 0 to 4, and SolveInstance reads them by those indices. It takes name and family as
 * single strings, element ids as a list that replaces the existing ones, and heights as a list
 * converted from centimetres. Inputs left empty leave the copy's values as they were.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.GHopper.CrossSections;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Quadaria.GHopper.CrossSections.Deprecated
{
  /// <summary>
  /// Hidden shell sub-component that copies a cross section and overwrites name, family, element
  /// ids and heights.
  /// </summary>
  public class SubComponent_ModifyCroSecShell_0_Deprecated : SubComponent
  {
    public override string name() => "Shell";

    public override string display_name() => "Shell";

    /// <summary>
    /// The cm conversion here supplies only the unitB label for the heights input.
    /// </summary>
    public override void registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      UnitConversion cm = UnitsConversionFactory.Conv().cm();
      EvaluationUnit unit = new EvaluationUnit(this.name(), this.display_name(), "Modifies the properties of a given shell cross section on the fly. If no cross section is given it modifies cross sections defined via cross section name when the model is assembled. Regular expressions (they start with \'&\') can be used to specify more than one cross section to be modified.");
      unit.Icon = Quadaria.Properties.Resources.ModifyShellCrossSection;
      mngr.RegisterUnit(unit);
      unit.RegisterInputParam((IGH_Param) new Param_CrossSection(), "CroSec", "CroSec", "Cross section to modify on the fly or no input if modification shall take place in the model based on the name of the cross section.");
      unit.Inputs[0].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_String(), "Type name of cross section", "Name", "The Type name serves to identify a cross section uniquely upon selection from a cross section table.");
      unit.Inputs[1].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_String(), "Family name of cross section", "Family", "Family name of cross section: defines a group of cross sections for cross section optimization.");
      unit.Inputs[2].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_String(), "Elem Ids", "Elem Ids", "List of identifier of elements to attach cross section to.", GH_ParamAccess.list);
      unit.Inputs[3].Parameter.Optional = true;
      unit.RegisterInputParam((IGH_Param) new Param_Number(), "Heights " + cm.unitB, "Heights", "List of heights " + cm.unitB + " of the cross-section given in centimeter if >0. The items in the list act on the corresponding faces of the mesh. The last height is used as the default in case that there are less list entries than mesh faces.", GH_ParamAccess.list);
      unit.Inputs[4].Parameter.Optional = true;
      // Only the heights input sits in the collapsed Geometry menu; inputs 0 to 3 stay outside any
      // menu.
      GH_ExtendableMenu ghExtendableMenu1 = new GH_ExtendableMenu(0, "menu_geometry");
      ghExtendableMenu1.Name = "Geometry";
      ghExtendableMenu1.Collapse();
      unit.AddMenu(ghExtendableMenu1);
      ghExtendableMenu1.RegisterInputPlug(unit.Inputs[4]);
    }

    /// <summary>
    /// Without an input cross section it starts from a CroSec_ShellModifier. Only values that are
    /// CroSec_Shell pass the cast below; otherwise nothing is output.
    /// </summary>
    public override void SolveInstance(
      IGH_DataAccess DA,
      out string msg,
      out GH_RuntimeMessageLevel level)
    {
      // msg is never filled on the paths shown, so the Warning level goes with an empty message.
      msg = string.Empty;
      level = GH_RuntimeMessageLevel.Warning;
      UnitConversion cm = UnitsConversionFactory.Conv().cm();
      GH_CrossSection ghCroSec = null;
      if (!DA.GetData<GH_CrossSection>(0, ref ghCroSec))
        ghCroSec = new GH_CrossSection((CroSec) new CroSec_ShellModifier());
      CroSec_Shell croSec = ghCroSec.Value as CroSec_Shell;
      if (croSec == null)
        return;
      // Edits go to the object returned by Clone rather than to the value held in ghCroSec.
      CroSec_Shell croSecShell = (CroSec_Shell) croSec.Clone();
      // data1 serves both name and family; each write is guarded by its own GetData result.
      GH_String data1 = null;
      if (DA.GetData<GH_String>(1, ref data1))
        croSecShell.name = (string) data1.Value;
      if (DA.GetData<GH_String>(2, ref data1))
        croSecShell.family = (string) data1.Value;
      List<GH_String> data2 = new List<GH_String>();
      // The ids are replaced only when the list yields data; a list of "e1" and "e2" is added in
      // that order after clearElemIds.
      if (DA.GetDataList<GH_String>(3, data2))
      {
        croSecShell.cloneElemIds();
        croSecShell.clearElemIds();
        foreach (GH_String ghString in data2)
          croSecShell.AddElemId((string) ghString.Value);
      }
      List<double> heights = new List<double>();
      // Input 4 holds one height per face, converted from centimetres.
      if (DA.GetDataList<double>(4, heights))
        croSecShell.modifyHeights(heights.ConvertAll(cm.toBase));
      // Output 0 is set only on this path; the early return above leaves it empty.
      DA.SetData(0, (object) new GH_CrossSection((CroSec) croSecShell));
    }
  }
}
