/*
 * Grasshopper component that takes a model and optional toggle and scale inputs and returns the
 * model together with symbol geometry for loads, supports, reaction forces and joints.
 * SolveInstance reads every input and works on a clone of the incoming model, on which it disables
 * the preview and calls fe2model. It stops with a warning if the visible load case is -1. Each
 * symbol group is built by its GenSymbols call only when its toggle is true; otherwise that output
 * stays an empty tree or list. Loads and reactions are emitted as data trees, supports and joints
 * as flat lists.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Rhino.Geometry;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Models;
using Quadaria.PreviewData;
using Quadaria.Utilities;

namespace Quadaria.UIParametric
{
  /// <summary>
  /// GHOpper component to supply symbol geometries for visualization purposes.
  /// </summary>
  public class RenderedView_pUI : GH_Component
  {
    /// <summary>
    /// GHOpper component to supply symbol geometries for visualization purposes.
    /// </summary>
    public RenderedView_pUI()
      : base("Rendered View (CyveBex_PUI)", "Rendered View_pUI",
             @"Renders Loads, Supports, Joints as Breps or Curves.
 If no values are supported at the input-plugs - scaling and activation of the symbols will be handled by 'Display Scales'-section of the ModelView-component.",
             CategoryName.name(), SubCategoryName.uiparametric())
    { }

    /// <summary>
    /// The component appears in the secondary ribbon group only when the INI key
    /// "with_parametric_user_interface" is true; if the key is absent the default is false and the
    /// component is hidden.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get
      {
        if (INIReader.Instance().asBool("with_parametric_user_interface", false))
          return GH_Exposure.secondary;
        else
          return GH_Exposure.hidden;
      }
    }

    /// <summary>
    /// Grasshopper identifies this component in saved definitions by this GUID, so changing it
    /// breaks existing files that use the component.
    /// </summary>
    public override Guid ComponentGuid => new Guid("be667a51-db1c-40f6-98f2-03110eaa09f2");

    protected override Bitmap Icon => Properties.Resources.FancyView_pUI;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new Param_Model(),
        "Model", "Model", "Model to be viewed. \nDefault LoadCase index = 0. Use ModelView Component to change visible LoadCase. \n", GH_ParamAccess.item);

      pManager.AddBooleanParameter("Breps", "Breps",
        "If 'true' symbols will be drawn as solid breps.", GH_ParamAccess.item, false);
      // Parameter indices follow registration order, so index 1 is the Breps toggle; inserting a
      // parameter shifts every later index, including those read in SolveInstance.
      pManager[1].Optional = true;

      pManager.AddBooleanParameter("Loads", "Loads",
        "Activates/deactivates the display of load symbols.", GH_ParamAccess.item, false);
      pManager[2].Optional = true;

      pManager.AddNumberParameter("Loads Scale", "Loads Scale",
        "Scales the load symbols.", GH_ParamAccess.item, 1.0);
      pManager[3].Optional = true;

      pManager.AddBooleanParameter("Supports", "Supports",
        "Activates/deactivates the display of support symbols.", GH_ParamAccess.item, false);
      pManager[4].Optional = true;

      pManager.AddNumberParameter("Supports Scale", "Supports Scale",
        "Scales the support symbols.", GH_ParamAccess.item, 1.0);
      pManager[5].Optional = true;

      pManager.AddBooleanParameter("Reactions", "Reactions",
        "Activates/deactivates the display of reaction forces and moments at supports.", GH_ParamAccess.item, false);
      pManager[6].Optional = true;

      pManager.AddNumberParameter("Reactions Scale", "Reactions Scale",
        "Scales the symbols for reaction forces/moments at supports.", GH_ParamAccess.item, 1.0);
      pManager[7].Optional = true;

      pManager.AddBooleanParameter("Joints", "Joints",
        "Activates/deactivates the display of joint symbols.", GH_ParamAccess.item, false);
      pManager[8].Optional = true;

      pManager.AddNumberParameter("Joints Scale", "Joints Scale",
        "Scales the joint symbols.", GH_ParamAccess.item, 1.0);
      pManager[9].Optional = true;
    }

    /// <summary>
    /// SolveInstance writes outputs by position: 0 model, 1 loads tree, 2 supports list, 3
    /// reactions tree, 4 joints list. The {0}…{3} markers in the descriptions name the branches of
    /// the tree outputs.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(
        new Param_Model(),
        "Model", "Model", "Model");

      pManager.AddGeometryParameter("Loads", "Loads",
        @"Load symbols as geometry.
{0} Gravities; {1} PointLoads; {2} Moments at PointLoads; {3} LineLoads",
        GH_ParamAccess.list);

      pManager.AddGeometryParameter("Supports", "Supports",
        "Support symbols as geometry.",
        GH_ParamAccess.list);

      pManager.AddGeometryParameter("Reactions", "Reactions",
        @"Reaction symbols as geometry.
{0} Forces; {1} Moments",
        GH_ParamAccess.list);

      pManager.AddGeometryParameter("Joints", "Joints",
        "Joint symmbols as geometry.",
        GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess da)
    {
      GH_Model ghmodel = null;
      // With no model, or a null one, the method returns before any SetData call, leaving every
      // output empty.
      if (!(da.GetData(0, ref ghmodel) && ghmodel != null)) return;

      bool use_breps = false;
      bool load_vis = false;
      double load_scale = 0;

      bool support_vis = false;
      double support_scale = 0;

      bool reaction_vis = false;
      double reaction_scale = 0;

      bool joint_vis = false;
      double joint_scale = 0;

      // A failed GetData leaves the local at its initial value, so a scale would then stay 0
      // instead of the registered default of 1.0.
      da.GetData(1, ref use_breps);
      da.GetData(2, ref load_vis);
      da.GetData(3, ref load_scale);
      da.GetData(4, ref support_vis);
      da.GetData(5, ref support_scale);
      da.GetData(6, ref reaction_vis);
      da.GetData(7, ref reaction_scale);
      da.GetData(8, ref joint_vis);
      da.GetData(9, ref joint_scale);

      Model model = ghmodel.Value;
      // The preview and conversion steps below act on the object returned by Clone rather than on
      // the input's Value.
      model = model.Clone();
      model.dp.DisablePreview();
      model.fe2model();
      RenderArg ra = new RenderArg(model, new RenderSettings());

      // A value of -1 stands for the '--all--' selection. Symbols need a single load case, so the
      // method warns and returns without setting any output, including the model.
      if (model.dp.basic.visibleLoadCase == -1)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Set visible Load-Case to something other than '--all--' or '< 0'.");
        return;
      }

      GH_Structure<IGH_GeometricGoo> loadsGeo = new GH_Structure<IGH_GeometricGoo>();
      // use_breps is passed by ref, so any value a Draw call writes back is the one the following
      // Draw calls receive.
      if (load_vis)
        GenSymbols.DrawLoads(model, load_scale, ref loadsGeo, ref use_breps);

      List<GeometryBase> supportsGeo = new List<GeometryBase>();
      if (support_vis)
        GenSymbols.DrawSupports(model, support_scale, ref supportsGeo, ref use_breps);

      GH_Structure<IGH_GeometricGoo> reactionsGeo = new GH_Structure<IGH_GeometricGoo>();
      if (reaction_vis)
        GenSymbols.DrawReactions(model, reaction_scale, ref reactionsGeo, ref use_breps);

      List<GeometryBase> jointsGeo = new List<GeometryBase>();
      if (joint_vis)
        GenSymbols.DrawJoints(model, joint_scale, ref jointsGeo, ref use_breps);

      // The model output wraps the clone prepared above, not the incoming GH_Model.
      da.SetData(0, new GH_Model(model));
      da.SetDataTree(1, loadsGeo);
      da.SetDataList(2, supportsGeo);
      da.SetDataTree(3, reactionsGeo);
      da.SetDataList(4, jointsGeo);
    }
  }
}
