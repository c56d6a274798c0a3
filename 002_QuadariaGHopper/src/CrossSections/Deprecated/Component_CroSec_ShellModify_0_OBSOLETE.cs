/*
 * Grasshopper component, hidden from the toolbar, that returns an edited shell cross section. It
 * starts from the wired-in shell, or from a new CroSec_ShellModifier when none is given.
 * SolveInstance reads the optional inputs by index and writes each supplied value into the copy
 * returned by Clone: name, family, element ids, and per-face heights converted from centimetres.
 * When the parameter list is long enough, it also writes a single height and a thickness.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Utilities;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Quadaria.GHopper.CrossSections.Deprecated
{
  public class Component_CroSec_ShellModify_0_OBSOLETE : GH_Component
  {
    public Component_CroSec_ShellModify_0_OBSOLETE()
      : base("Modify Shell Cross Section (CyveBex)", "ModifyShellCroSec", "Modifies the properties of a given shell cross section on the fly. If no cross section is given it modifies cross sections defined via cross section name when the model is assembled. Regular expressions (they start with \'&\') can be used to specify more than one cross section to be modified.", CategoryName.name(), SubCategoryName.crosec())
    {
    }

    /// <summary>
    /// Grasshopper stores this GUID with saved definitions to find the component again, so it has
    /// to stay unchanged for existing files to load it.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{C1B719D2-172F-415F-A66F-0046861FAEFF}");

    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override Bitmap Icon => Quadaria.Properties.Resources.ModifyShellCrossSection;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // The cm conversion is used here only for its unitB label in the input names and
      // descriptions.
      UnitConversion cm = UnitsConversionFactory.Conv().cm();
      pManager.AddParameter((IGH_Param) new Param_CrossSection(), "CroSec", "CroSec", "Cross section of a shell to modify.", GH_ParamAccess.item);
      this.Params.Input[0].Optional = true;
      pManager.AddTextParameter("Type name of cross section", "Name", "The Type name serves to identify a cross section uniquely upon selection from a cross section table.", GH_ParamAccess.item);
      this.Params.Input[1].Optional = true;
      pManager.AddTextParameter("Family name of cross section", "Family", "Family name of cross section: defines a group of cross sections for cross section optimization.", GH_ParamAccess.item);
      this.Params.Input[2].Optional = true;
      pManager.AddTextParameter("Elem Ids", "Elem Ids", "List of identifier of elements to attach cross section to.", GH_ParamAccess.list);
      this.Params.Input[3].Optional = true;
      // Heights arrive in SolveInstance as plain doubles in centimetres and are converted to base
      // units there.
      pManager.AddNumberParameter("Heights" + cm.unitB, "Heights", "List of heights " + cm.unitB + " of the cross-section given in centimeter if >0. The items in the list act on the corresponding faces of the mesh. The last height is used as the default in case that there are less list entries than mesh faces.", GH_ParamAccess.list);
      this.Params.Input[4].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam((IGH_Param) new Param_CrossSection(), "Cross section", "CroSec", "Modified cross section or cross section modifier.");
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      UnitConversion cm = UnitsConversionFactory.Conv().cm();
      GH_CrossSection ghCroSec = null;
      // GetData returns false when nothing is wired in, and a CroSec_ShellModifier then gives the
      // method a shell value to edit and output.
      if (!DA.GetData<GH_CrossSection>(0, ref ghCroSec))
        ghCroSec = new GH_CrossSection((CroSec) new CroSec_ShellModifier());
      CroSec_Shell croSec = ghCroSec.Value as CroSec_Shell;
      // A value that is not a CroSec_Shell leaves the output empty and raises no message.
      if (croSec == null)
        return;
      // All edits go to the object returned by Clone, not to the value held in ghCroSec.
      CroSec_Shell croSecShell = (CroSec_Shell) croSec.Clone();
      GH_String data1 = null;
      if (DA.GetData<GH_String>(1, ref data1))
        croSecShell.name = (string) data1.Value;
      if (DA.GetData<GH_String>(2, ref data1))
        croSecShell.family = (string) data1.Value;
      List<GH_String> data2 = new List<GH_String>();
      // Element ids are touched only when the list input yields data; then the ids are cleared and
      // the given ones added in input order.
      if (DA.GetDataList<GH_String>(3, data2))
      {
        croSecShell.cloneElemIds();
        croSecShell.clearElemIds();
        foreach (GH_String ghString in data2)
          croSecShell.AddElemId((string) ghString.Value);
      }
      List<double> heights = new List<double>();
      // Index 4 holds one height per face, converted from centimetres to base units.
      if (DA.GetDataList<double>(4, heights))
        croSecShell.modifyHeights(heights.ConvertAll(cm.toBase));
      double height = 0.0;
      // RegisterInputParams registers only indices 0 to 4, so this read and the thickness read run
      // only when the parameter list holds more inputs than that; the Count check keeps GetData
      // from being asked for an index that does not exist.
      if (this.Params.Input.Count > 5 && DA.GetData<double>(5, ref height))
        croSecShell.modifyHeight(cm.toBase(height));
      double thick = 0.0;
      if (this.Params.Input.Count > 6 && DA.GetData<double>(6, ref thick))
        croSecShell.modifyThickness(cm.toBase(thick));
      DA.SetData(0, (object) new GH_CrossSection((CroSec) croSecShell));
    }
  }
}
