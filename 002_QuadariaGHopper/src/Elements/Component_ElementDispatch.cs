/*
 * Splits a list of elements into a selected tree and a rejected tree by matching cleaned
 * identifier strings against each element's primary and secondary ids. An IdMapper built from the
 * elements maps ids to list positions and is stored in two fields so later iterations can reuse
 * it. The sorted selected positions are then walked in step with the element list, and each
 * element lands in exactly one output under the input path extended by its own index.
 */
using System.Collections.Generic;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.GHopper.CrossSections;
using Quadaria.GHopper.Utilities;
using Quadaria.Loads;
using Quadaria.Materials;
using Quadaria.Utilities;
using System.Linq;
using Rhino.Geometry;
using System;
using Quadaria.GHopper.Geometry;
using System.Text.RegularExpressions;

namespace Quadaria.GHopper.Elements
{
	// component working on GH_Element 	
  public class Component_ElementDispatch : GH_Component
  {
    public Component_ElementDispatch()
      : base
    (
      "Dispatch Elements from List of Elements (CyveBex)",
      "Dispatch Elements",
      "Dispatches elements from a list of elements according to given criteria to two groups: selected or rejected.",
      CategoryName.name(),
      SubCategoryName.model()
    ) => 
      Hidden = true;


    public override Guid ComponentGuid => new Guid("{63CE504A-EA13-4F2D-B38E-B563A0F59CFF}");
    public override GH_Exposure Exposure => GH_Exposure.quarternary;
    protected override System.Drawing.Bitmap Icon => Properties.Resources.DispatchElement;
    
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter
      ( 
	      new Param_Element(), 
	      "Elements",
	      "Elems", 
	      "List of elements to dispatch from.", 
	      GH_ParamAccess.list
      );

      pManager.AddTextParameter
      ( 
	      "Element identifiers",
        "Ids", 
	      "List of identifiers of elements which shall be used for selection.",
        GH_ParamAccess.list
      );
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_Element(),"Selected elements", "SElem","Selected elements");
      pManager.RegisterParam(new Param_Element(),"Rejected elements", "RElem","Rejected elements");
    }


		// store for previous step
		List<GH_Element> _in_gh_beams_prev_iteration; 
		/// <summary>
		/// This pairs with the field above: the element list the mapping was built from, and the
		/// mapping itself, are always written together.
		/// </summary>
		IdMapper _elem_select_prev_iteration;

	  // GH standard function
    protected override void SolveInstance(IGH_DataAccess DA)
    {
	    List<GH_Element> in_gh_elements = new List<GH_Element>();

	    if (!DA.GetDataList(0, in_gh_elements)) 
		    return;

	    List<GH_String> in_gh_select_ids = new List<GH_String>();
	    if (!DA.GetDataList(1, in_gh_select_ids))
		    return;

	    List<string> in_select_ids = new List<string>();
	    foreach(var x in in_gh_select_ids ) 
	    {
		    string txt = ((GH_String)x).Value;
		    // Characters outside the 0x20 to 0x7F range are stripped, and ids that end up empty
		    // are dropped.
		    txt = Regex.Replace(txt, @"[^\x20-\x7F]", String.Empty);
		    if (txt != String.Empty)
			    in_select_ids.Add(txt);
	    }

	    // if the first iteration or the beams changed create a new materialization.
	    IdMapper element_mapping;
	    // The mapping is rebuilt on the first iteration, or when the incoming list does not Equals
	    // the stored one; otherwise the stored mapping is reused.
	    if (DA.Iteration == 0 || !in_gh_elements.Equals(_in_gh_beams_prev_iteration))
	    {   // restart calculations and build the internal beam
		    // representation again.
		    element_mapping = new IdMapper();
		    for(int i =0; i<in_gh_elements.Count;i++){
			    // Primary and secondary ids all map to the same position i, so an element can be
			    // selected through any of them.
			    element_mapping.Enlist(in_gh_elements[i].Value.id, i);
          element_mapping.Enlist(in_gh_elements[i].Value.ids_secondary, i);
        }
		    _in_gh_beams_prev_iteration = in_gh_elements;
		    _elem_select_prev_iteration = element_mapping;
	    }
	    else
        element_mapping = _elem_select_prev_iteration;

	    List<int> idx_selected = element_mapping.Select(in_select_ids);
	    DataTree<GH_Element> selected = new DataTree<GH_Element>();
	    DataTree<GH_Element> rejected = new DataTree<GH_Element>();

	    GH_Path tree_path = DA.ParameterTargetPath(0);
	    idx_selected.Sort();
	    // The -1 fence never equals a loop index, so the pointer stops after the real indices
	    // without a bounds check. For example, 4 elements with selection [3,1] sort to [1,3,-1]:
	    // elements 0 and 2 are rejected, 1 and 3 selected. The walk relies on distinct indices;
	    // with [2,2] the second 2 is never passed and every later element is rejected.
	    idx_selected.Add(-1);  // fence
	    int now_idx_selected = 0;
	    for (int i = 0; i < in_gh_elements.Count; ++i) {
		    // Both trees use the original position in their paths, so selected and rejected
		    // branches can be matched back to the input list.
		    GH_Path path_i = tree_path.AppendElement(i);
		    if (idx_selected[now_idx_selected] != i) {
			    rejected.Add(in_gh_elements[i], path_i);
		    } else {
			    ++now_idx_selected;
			    selected.Add(in_gh_elements[i], path_i);
		    }
	    }

	    DA.SetDataTree(0, selected);
	    DA.SetDataTree(1, rejected);
    }
  }

}
