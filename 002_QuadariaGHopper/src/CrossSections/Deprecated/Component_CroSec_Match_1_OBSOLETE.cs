/*
 * Picks from a list of cross sections the beam section with the smallest area A that is stronger
 * than a given beam section, and converts the given section to it. When no list is connected, a
 * default table is read instead. Element identifiers are then attached and, if given, a material.
 * Input indices are fixed: 0 is the candidate list, 1 the section to match, 2 the identifiers and
 * 3 the material. Output 0 carries the result and output 1 an info message, which is empty on
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Utilities;

namespace Quadaria.GHopper.CrossSections.Deprecated
{
    public class Component_CroSec_Match_1_OBSOLETE :
    GH_Component
  {
    public Component_CroSec_Match_1_OBSOLETE()
      : base("Cross Section Matcher (CyveBex)", "CSMatch",
        "Returns for a cross section the best fitting cross section contained in a given list. " +
        "The matched cross section is equal or better in all mechanical aspects at minimum weight.",
        CategoryName.name(),
        SubCategoryName.crosec())
    {
        Hidden = true;
    }

    public override Guid ComponentGuid => new Guid("{A1C98ECA-3CA3-4B31-A8B0-966E30D3C483}");

    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override System.Drawing.Bitmap Icon => Properties.Resources.MatchCrossSection;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Param_CrossSection(), "Cross sections", "CroSecs",
        "List of cross sections to select from.", GH_ParamAccess.list);
      // Optional so that the default cross-section table can stand in when no list arrives.
      Params.Input[0].Optional = true;
      pManager.AddParameter(new Param_CrossSection(), "Match Cross section", "MatchCS",
        "Cross section to be matched", GH_ParamAccess.item);
      pManager.AddGenericParameter("Elements|Identifiers", "Elems|Ids",
        "Identifiers of beams or beams with identifiers to attach a cross section to. "+
        "In case there are more cross sections than element identifiers the last element identifier "+
        "will be copied according to the longest list principle. "+
        "In case there are more element identifiers than cross sections, "+
        "the remaining element identifiers get attached to the the last cross section.",
        GH_ParamAccess.list);
      Params.Input[2].Optional = true;
      pManager.AddParameter(new Param_FemMaterial(), "Material", "Material",
        "Material to be used for the cross section. "+
        "If nothing is given the material will not be affected.",
        GH_ParamAccess.item);
      Params.Input[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_CrossSection(), "Cross section", "CroSec",
        "Best fitting cross section");
      pManager.Register_StringParam("Info", "Info", "Information regarding the matching procedure.");
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      //-------------------------------------
      //  input cross section data
      //-------------------------------------
      string info = String.Empty;
      GH_CrossSection gh_matchedCS = null;
      List < GH_CrossSection > gh_croSecs = new List<GH_CrossSection>();


      // When GetDataList brings no list, the default table is read. If reading it throws, the
      // method returns without any output or message.
      if (!DA.GetDataList(0, gh_croSecs))
      {
        try
        {
          gh_croSecs = GHUtils.readDefaultCrosecTable();
        }
        catch (Exception)
        {
          return;
        }
      }

      // Without a section to match there is nothing to compare against, so the method returns
      // silently.
      if (!DA.GetData(1, ref gh_matchedCS))
        return;

      Quadaria.CrossSections.CroSec_Beam matchCS =
        gh_matchedCS.Value as Quadaria.CrossSections.CroSec_Beam;
      // Only beam sections are compared. Any other kind gets a warning that is also written to the
      // Info output, and no cross section is produced.
      if (null == matchCS)
      {
         info = "Cross section '" + gh_matchedCS.Value.name + "' to be converted is not a beam cross section.";
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, info);
        DA.SetData(1, new GH_String(info));
        return;
      }

      //-------------------------------------
      //  find the best fitting cross section
      //-------------------------------------
      Quadaria.CrossSections.CroSec_Beam bestFitCroSec = null;

      // A single pass keeps the qualifying candidate with the smallest A. Only a strictly smaller
      // A replaces the current best, so for equal areas the earlier candidate stays. Example:
      // qualifying candidates with A = 30, 20, 20 end with the first one of area 20.
      foreach (GH_CrossSection gh_CroSec in gh_croSecs)
      {
        Quadaria.CrossSections.CroSec_Beam candidate = gh_CroSec.Value as Quadaria.CrossSections.CroSec_Beam;
        // Candidates that are not beams, or that isStrongerThan rejects, are skipped and never
        // compared by area.
        if ((null == candidate) || !candidate.isStrongerThan(matchCS)) continue;

        //-------------------------------------
        //  if the nothing has been found and candidate is stronger
        //  or 
        //  if a previously found cross section is weaker (than candidate)
        bestFitCroSec = null == bestFitCroSec || bestFitCroSec.A > candidate.A ? candidate : bestFitCroSec;
      }

      // No candidate passed the strength test, so a warning goes to the runtime messages and to
      // the Info output, and output 0 stays empty.
      if (null == bestFitCroSec)
      {
        info = "All cross sections in the selection list are weaker than the given " +
                        "cross section '" + matchCS.name + "'";
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, info);
        DA.SetData(1, new GH_String(info));
        return;
      }

      // matchCS is reassigned to the converted result, so the identifiers and material below are
      // applied to what ConvertTo returned.
      matchCS = matchCS.ConvertTo(bestFitCroSec);

      //-------------------------------------
      //  attach cross section to elements
      //-------------------------------------

      List<IGH_Goo> elIds_inGoo = new List<IGH_Goo>();
      // The return value is ignored. With nothing connected, the list stays empty and is passed on
      // as it is.
      DA.GetDataList(2, elIds_inGoo);
      List<string> elemIds;
      GHUtils.readElementIDs(elIds_inGoo, out elemIds, true);
      
      // The section is wrapped in a one-item list because the helper takes a list of sections.
      Quadaria.Utilities.Utils.addElemIDsToCroSecs(new List<Quadaria.CrossSections.CroSec> { matchCS }, elemIds);

      //-------------------------------------
      //  attach material to cross section
      //-------------------------------------

      GH_FemMaterial ghm = new GH_FemMaterial();
      // The material is set only when one arrives on input 3; otherwise the section keeps the
      // material it already has.
      if (DA.GetData(3, ref ghm))
        matchCS.setMaterial(ghm.Value);

      //-------------------------------------
      //  output creation
      //-------------------------------------

      DA.SetData(0, new GH_CrossSection(matchCS));
      // An empty Info string marks a successful match.
      DA.SetData(1, new GH_String(String.Empty));
    }
  }

}
