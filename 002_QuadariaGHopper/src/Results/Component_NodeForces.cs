/*
 * Gathers, for one node of an analyzed model, the beams connected to it together with their
 * directions away from the node and the forces and moments at each connection. The solve first
 * checks that the license can be loaded and is valid, then clones the model and resolves the node
 * from an index or a coordinate. It then calls NodeForces.solve with a reference plane, a load
 * case and a local-axes flag. Each beam's results go into list outputs and into per-beam branches
 * of two vector trees, with forces in kN and moments in kNm. Load-case ids from the last solve
 * drive the value lists on input 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;

using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Supports;

using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Elements;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.Geometry;
using Quadaria.Utilities;
using Rhino.Geometry;
using Quadaria.Licenses;

namespace Quadaria.GHopper.Results
{
  public class Component_NodeForces : GH_Component
  {
    /// <summary>
    /// Holds the load ids captured during SolveInstance. The value lists on input 3 and the
    /// context-menu expansion both use it.
    /// </summary>
    List<string> load_case_options = new List<string>();
    /// <summary>
    /// The local flag defaults to false, so forces are given in the reference plane unless the
    /// input says otherwise.
    /// </summary>
    static readonly bool default_local = false;

    public Component_NodeForces()
      : base("Node Forces (CyveBex)", "N-Forces",
          "Retrieves section forces and additional information for all beams around a given node.",
          CategoryName.name(),
          SubCategoryName.results())
    {
      this.Hidden = true;
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("D3212709-A77E-406E-AE71-26F99F9D36DC"); }
    }

    public override GH_Exposure Exposure => GH_Exposure.secondary;

    protected override System.Drawing.Bitmap Icon => Properties.Resources.NodeForces;

    /// <summary>
    /// Index 3 is the load-case input here, not 2 as in the beam components, so the value-list
    /// calls use 3.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(
        new Quadaria.GHopper.Models.Param_Model(),
        "Analyzed model", "Model",
        "Model with calculated displacements", GH_ParamAccess.item);
      pManager.AddGenericParameter("Pos|Ind", "Pos|Ind", "Input index or coordinate", GH_ParamAccess.item);
      Params.Input[1].Optional = true;
      // The plane input is optional. When nothing is connected, SolveInstance keeps its default
      // plane.
      pManager.AddPlaneParameter("Plane of reference", "Plane",
        "Plane for orienting the output directions." +
        " Valid also for cross section forces in case local is " +
        "set to 'false'. Defaults to the global coordinate system.", 
        GH_ParamAccess.item);
      Params.Input[2].Optional = true;
      pManager.AddGenericParameter(
        "LoadCase", "LCase",
        "Name of load-case for which to retrieve results. By default results" +
        " for load-case index 0 are retrieved.", GH_ParamAccess.item);
      Params.Input[3].Optional = true;
      pManager.AddBooleanParameter("Local?", "Local?",
        "'True' if the beam cross section forces shall be referenced " + 
        "to the local coordinate system of the elements.", GH_ParamAccess.item, 
        new List<bool> { default_local });
      Params.Input[4].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      Quadaria.Utilities.UnitsConversionFactory gh = UnitsConversionFactory.Conv();
      Quadaria.Utilities.UnitConversion unitConversion = gh.kN();
      Quadaria.Utilities.UnitConversion unitConversion2 = gh.kNm();
      pManager.RegisterParam(new Param_Model(), "Analyzed model", "Model", "Model with calculated results.");
      pManager.AddParameter(new Param_Element(), "Elements", "Elems", "Elements connected to the node.", GH_ParamAccess.list);
      pManager.AddVectorParameter("Direction", "Dir", "Direction of the element pointing away from the node.", GH_ParamAccess.list);
      pManager.AddVectorParameter("Forces", "Fs", "Forces at the beam connection. Each branch contains the results for one beam.", GH_ParamAccess.list);
      pManager.AddVectorParameter("Moments", "Ms", "Moments at the beam connection. Each branch contains the results for one beam.", GH_ParamAccess.list);
    }
    protected override void BeforeSolveInstance()
    {
      // Value lists are updated on input index 3, LCase.
      ValueListUtils.updateValueLists(this, 3, load_case_options);
    }
    protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      Menu_AppendItem(menu,
          "Expand ValueLists", this.ExpandValueLists);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      try
      {
        // This first call only probes whether License can be initialized. A
        // TypeInitializationException is reported with License.MissingQuadariaDllMsg, both as a
        // dialog box and as a runtime error, and the solve stops.
        License.getLicense("", "");
      }
      catch (TypeInitializationException)
      {
        System.Windows.Forms.MessageBox.Show(License.MissingQuadariaDllMsg);
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
            License.MissingQuadariaDllMsg);
        return;
      }

      // The second call obtains the validation result. A flagged error or an expired support
      // period ends the solve by throwing, before any model data is read.
      feb.LicenseValidation lv = Quadaria.Licenses.License.getLicense("", "");
      if (lv.error_flg())
      {
        throw new Exception(lv.error_msg());
      }
      if (lv.supportHasExpired(3))
      {
        throw new Exception(
            "The 'Node Forces (CyveBex)'-component is not covered by your license's support period. For informationon how to extend or renew the support period please see www.vendor-site.example"
            );
      }


      Quadaria.Utilities.UnitsConversionFactory gf = UnitsConversionFactory.Conv();
      UnitConversion m = gf.m();
      UnitConversion kN = gf.kN();
      UnitConversion kNm = gf.kNm();

      GH_Model gh_mdl = null;
      DA.GetData(0, ref gh_mdl);
      if (gh_mdl == null)
        return;

      load_case_options = gh_mdl.Value.lc_combinator.load_ids.ToList();

      // fe2model is applied to the cloned model. The node lookup, the solve and output 0 all use
      // that clone.
      Model mdl = gh_mdl.Value.Clone();
      mdl.fe2model();
      
      int nRes;
      try
      {
        // Accepts an index or a coordinate and resolves it against the cloned model. A null result
        // means no usable node, and the solve ends silently. An exception is reported with its own
        // message and no iteration prefix.
        var resNode = GHUtils.ReadNodeIndexItem(1, DA, mdl);
        if (resNode == null)
          return;
        nRes = resNode.Value;
      }
      catch (Exception e)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error,e.Message);
        return;
      }

      // The default is the converted Plane3.Default. It survives when input 2 is empty, because
      // GetData then leaves the reference unchanged.
      GH_Plane gh_plane = new GH_Plane(ToRhino.Convert(Plane3.Default));
      DA.GetData(2, ref gh_plane);
      
      // The load case is read against the clone's combinator, while the value lists use the ids of
      // the incoming model.
      var lcase = GHUtils.ReadLCInput(3, DA, mdl.lc_combinator);

      // Wrapped in GH_Boolean so GetData can keep the default when input 4 has no data.
      GH_Boolean gh_local = new GH_Boolean(default_local);
      DA.GetData(4, ref gh_local);

      List<NodeForces.NodeForcesResult> nodeForcesResult;
      try
      {
          // The plane is converted back to the solver's geometry type. The fixed false argument is
          // passed on to the solver as is.
          NodeForces.solve(mdl, nRes, ToSynoRo.Convert(gh_plane.Value), lcase, gh_local.Value, false, out nodeForcesResult);
      }
      catch (Exception e)
      {
        string msg = "Model of iteration #" + DA.Iteration.ToString() + ": " + e.Message;
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
        return;
      }

      var dirs = new List<Rhino.Geometry.Vector3d>();
      var elements = new List<GH_Element>();
      var dataTree = new DataTree<Rhino.Geometry.Vector3d>();
      var dataTree2 = new DataTree<Rhino.Geometry.Vector3d>();
      // Branches extend input 3's target path with a running beam counter. For example, target {0}
      // and the third beam give {0;2}, in the same order as the Elems and Dir lists.
      GH_Path path = DA.ParameterTargetPath(3);
      int num = 0;
      foreach (var r in nodeForcesResult)
      {
        dirs.Add(ToRhino.Convert(r.Dir));
        elements.Add(new GH_Element(r.Beam));
        GH_Path path2 = path.AppendElement(num);
        // Zip pairs each force with the moment at the same position and stops at the shorter
        // sequence. If the two lengths differ, the extra entries are not output.
        foreach( var fm in r.Forces.Zip(r.Moments, (x,y) => new { x,y}))
        {
          // Force vectors are converted to kN and moment vectors to kNm before being turned into
          // Rhino vectors.
          dataTree.Add(ToRhino.Convert(kN.toUnit(fm.x)), path2);
          dataTree2.Add(ToRhino.Convert(kNm.toUnit(fm.y)), path2);
        }
        ++num;
      }

      DA.SetData(0, new GH_Model(mdl));
      // Elements and directions are flat lists, one entry per beam. Forces and moments are trees
      // with one branch per beam.
      DA.SetDataList(1, elements);
      DA.SetDataList(2, dirs);
      DA.SetDataTree(3, dataTree);
      DA.SetDataTree(4, dataTree2);
    }

    private void ExpandValueLists(object sender, EventArgs e)
    {
      // Index 3 matches the load-case input that BeforeSolveInstance updates.
      ValueListUtils.expandValueList(
        this, 3, Grasshopper.Kernel.Special.GH_ValueListMode.DropDown, load_case_options);
      ExpireSolution(recompute: true);
    }
  }
}
