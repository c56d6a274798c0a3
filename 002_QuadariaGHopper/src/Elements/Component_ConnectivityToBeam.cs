/*
 * Turns an integer adjacency tree into beam builders: branch i of the Connectivity input lists the
 * nodes joined to node i, and each pair is emitted once as a BuilderBeam from i to the higher
 * node. Identifiers and cross sections fall back to one default value, and they are passed to
 * Utils.blowUp with the connectivity entry count before the loop reads them by running beam index.
 * Colors get the same treatment, but only when they are supplied. Z-orientations and colors reach
 * only beams whose index has a matching list entry, and the beams come out as one flat tree of
 * GH_Element.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Quadaria.GHopper.CrossSections;
using Quadaria.GHopper.Utilities;
using Quadaria.CrossSections;
using Quadaria.Materials;
using Quadaria.Utilities;
using RH=Rhino.Geometry;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Quadaria.Algorithms;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Materials;

namespace Quadaria.GHopper.Elements
{
  public class Component_ConnectivityToBeam : GH_Component
  {
		/// <summary>
		/// Serves both as the Id input's default value and as the fallback when no identifiers
		/// arrive, so unnamed beams all share it.
		/// </summary>
		static string default_id = string.Empty;
	  static RH.Vector3d default_z_ori = new RH.Vector3d(0, 0, 1);

    public Component_ConnectivityToBeam()
      : base
    (
      "Connectivity to Beam (CyveBex)",
      "ConToBeam", "Creates beams with default properties from given connectivity diagram", 
      CategoryName.name(),
      SubCategoryName.model()
    )
      => Hidden = true;

    public override Guid ComponentGuid => new Guid("{DA8B4854-5C1C-4581-AC53-A02C05F9D40F}");
    public override GH_Exposure Exposure => GH_Exposure.secondary;
    protected override Bitmap Icon => Properties.Resources.ConnectivityToBeam;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
	    pManager.AddIntegerParameter
		    ("Connectivity", "C", "input connectivity diagram", GH_ParamAccess.tree);

	    pManager.AddVectorParameter
	    (
		    "Z-Orientation",
		    "Z-Ori",
		    "New orientation of the local Z-axis of beam. If the vector has zero length, the default orientation remains in place.",
		    GH_ParamAccess.list
	    );
	    pManager[1].Optional = true;

	    pManager.AddColourParameter
		    ("Color", "Color", "Color of the beam.", GH_ParamAccess.list);
	    pManager[2].Optional = true;

	    pManager.AddTextParameter
	    (
		    "Identifier",
		    "Id",
		    "Identifier of the beam in the model. Need not be unique.",
		    GH_ParamAccess.list,
		    default_id
	    );
	    pManager[3].Optional = true;

      pManager.AddParameter
      ( 
	      new Param_CrossSection(), 
	      "Cross section", 
	      "CroSec",
	      "Cross section of the beam.",
        GH_ParamAccess.list
      );
      pManager[4].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_Element(),"Element", "Elem","Beam");
    }

	  // GH standard function
    protected override void SolveInstance(IGH_DataAccess DA)
    {
	    GH_Structure<GH_Integer> connectivity = new GH_Structure<GH_Integer>();

	    if (!DA.GetDataTree(0, out connectivity))
		    return;

	    if (connectivity is null)
		    return;

	    List<GH_Vector> z_oris_gh = new List<GH_Vector>();
	    List<GH_String> ids_gh = new List<GH_String>();
	    List<GH_Colour> colors_gh = new List<GH_Colour>();
			List<GH_CrossSection> crosecs_gh = new List<GH_CrossSection>();
			
	    DA.GetDataList(1, z_oris_gh);
	    bool has_new_color = DA.GetDataList
		    (2, colors_gh);

	    // Colors are expanded only when supplied; otherwise colors stays empty, and the bounds
	    // check in the loop leaves each beam's color as the builder has it.
	    if (has_new_color)
		    Utils.blowUp( colors_gh, connectivity.DataCount);
	    List<Color> colors = FromGH.Values(colors_gh);

	    if (!DA.GetDataList(3, ids_gh))
        ids_gh.Add( new GH_String(default_id));
	    // DataCount counts every connectivity entry, including the skipped ones, so it is at least
	    // the number of beams built; the unchecked ids_gh[element_idx] read below relies on the
	    // list being that long.
	    Utils.blowUp(ids_gh, connectivity.DataCount);

	    if (!DA.GetDataList(4, crosecs_gh))
        crosecs_gh.Add(new GH_CrossSection(CroSec_Default.Instance().beam));
	    Utils.blowUp(crosecs_gh, connectivity.DataCount);

	    DataTree<GH_Element> elements = new DataTree<GH_Element>();

	    // element_idx counts beams actually created, and it indexes the per-beam input lists
	    // rather than the connectivity position.
	    int element_idx = 0;
	    for (int i = 0; i < connectivity.PathCount; i++)
	    {
		    int n_con_per_branch = connectivity.get_DataList(i).Count;
		    for (int j = 0; j < n_con_per_branch; j++)
		    {
			    int con = connectivity.get_DataList(i)[j].Value;
			    // Keeps each undirected edge once and drops self-links. For branches 0:{1,2},
			    // 1:{0,2}, 2:{0,1}, only 0-1, 0-2 and 1-2 become beams, numbered 0, 1, 2. Branch
			    // order, not the path names, gives the node index i.
			    if (con <= i)
				    continue;

			    BuilderBeam builder_beam = new BuilderBeam( i, con ) { id = ids_gh[element_idx].Value};

			    if (element_idx < colors.Count)
				    builder_beam.color = colors[element_idx];

			    if (element_idx < z_oris_gh.Count)
			    {
				    Vector3 z_ori = ToSynoRo.Convert(z_oris_gh[element_idx].Value);
				    double z_ori_length = z_ori.Length;
				    // An exactly zero length keeps the default orientation; any other vector is
				    // normalised, e.g. (0,0,2) of length 2 becomes (0,0,1).
				    if (!z_ori_length.Equals(0))
				    {
					    // The orientation is changed through its writer, and the writer's reader
					    // is assigned back so the beam holds the modified orientation.
					    IBuilderElementOrientationWriter ori_writer = builder_beam.Ori.Writer;
					    ori_writer.ZOri = z_ori / z_ori_length;
					    builder_beam.Ori = ori_writer.Reader;
				    }
			    }

			    builder_beam.crosec = crosecs_gh[element_idx].Value;

			    elements.Add(new GH_Element(builder_beam));
			    element_idx++;
		    }
	    }

	    DA.SetDataTree(0, elements);
    }
  }
}
