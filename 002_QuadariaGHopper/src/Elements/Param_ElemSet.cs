using System;
using System.Collections.Generic;
using System.Drawing;

namespace Quadaria.GHopper.Elements
{
  /// <summary>
  /// Grasshopper parameter that carries element sets as GH_ElemSet goo.
  /// </summary>
  public class Param_ElemSet
    : Grasshopper.Kernel.GH_PersistentParam<GH_ElemSet>
  {
    public Param_ElemSet()
      : base(new Grasshopper.Kernel.GH_InstanceDescription(
        "ElementSet (CyveBex)",
        "ElemSet",
        "Collection of elements",
        Quadaria.GHopper.Utilities.CategoryName.name(),
        Quadaria.GHopper.Utilities.SubCategoryName.parameter()))
    { }

    /// <summary>
    /// Saved definitions find this parameter by this GUID, so it must never change.
    /// </summary>
    public override Guid ComponentGuid => 
      new Guid("{94D8D580-7F5D-4E50-B7BE-0B624A98265E}");
    
    public override Grasshopper.Kernel.GH_Exposure Exposure => 
      Grasshopper.Kernel.GH_Exposure.primary;

    protected override Bitmap Icon =>
      Properties.Resources.BeamSet;

    protected override string HtmlHelp_Source()
    {
      Grasshopper.GUI.HTML.GH_HtmlFormatter formatter =
        new Grasshopper.GUI.HTML.GH_HtmlFormatter(this)
        {
          Title       = "ElementSet (CyveBex)",
          Description = "Represents a group of elements.",
          ContactURI  = "info@structures.example"
        };
      // The remark is shown in the help window only; it has no effect on how data is cast.
      formatter.AddRemark("The identifier of an ElementSet can be used as input where an element identifier is expected (for e.g. defining materials or cross sections on elements).",
        Grasshopper.GUI.HTML.GH_HtmlFormatterPalette.Neutral,
        Grasshopper.GUI.HTML.GH_HtmlFormatterPalette.Warning);
      return formatter.HtmlFormat();
    }
    
    /// <summary>
    /// Factory method to create elements of this type.
    /// </summary>
    /// <returns>element set instance</returns>
    protected override GH_ElemSet InstantiateT()
    {
      return new GH_ElemSet();
    }

    /// <summary>
    /// Enables the correct conversion between external types and 
    /// the Quadaria elements in the Grasshopper interface.
    /// </summary>
    protected override GH_ElemSet PreferredCast(object data)
    {
      // Only ElemSet values are wrapped. Returning null for any other type hands the cast back to
      // the default conversion path, which may then reject the value.
      if (data is Quadaria.Elements.ElemSet)
        return new GH_ElemSet((Quadaria.Elements.ElemSet) data);
      return null;
    }

    /// <summary>
    /// Prompting for a plural set of elements is not supported.
    /// </summary>
    protected override Grasshopper.Kernel.GH_GetterResult 
      Prompt_Plural(ref List<GH_ElemSet> values)
    {
      // Returning cancel means no element sets can be picked interactively. Values can arrive only
      // through wires or persistent data.
      return Grasshopper.Kernel.GH_GetterResult.cancel;
    }

    /// <summary>
    /// Prompting for a single element set is not supported.
    /// </summary>
    protected override Grasshopper.Kernel.GH_GetterResult 
      Prompt_Singular(ref GH_ElemSet value)
    {
      // Same as the plural prompt: selecting a single set from the viewport is refused.
      return Grasshopper.Kernel.GH_GetterResult.cancel;
    }
  }
}
