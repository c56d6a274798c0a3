using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using Quadaria.Elements;
using Quadaria.GHopper.Models;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Results;
using Quadaria.GHopper.Utilities;
using Quadaria.Utilities;
using Grasshopper;
using UIWidgets = Quadaria.GHopper.Utilities.UIWidgets;

#if (RHINO8)
using Eto.Forms;
#else
using System.Windows.Forms;
#endif

namespace Quadaria.GHopper.Results.Deprecated
{
  public class Component_ElementUtilization_GUI_1_OBSOLETE : UIWidgets.GH_SwitcherComponent
  {
    static int default_loadcase = -1;
    private List<UIWidgets.SubComponent> subcomponents_ = new List<UIWidgets.SubComponent>();

    public Component_ElementUtilization_GUI_1_OBSOLETE ()
      : base("Utilization of Elements (CyveBex)",
      "Utilization",
      "Returns the utilization of beams or shells for each load case according to Eurocode 3. For shells the ratio between Van Mises Stress and yield stress is returned and buckling is not considered. 1 means 100%. By default all elements are included.",
      CategoryName.name (),
      SubCategoryName.results ())
    { Hidden = true; }
    public override string UnitMenuName
    {
      get { return "Utilization of:"; }
    }
    public override Guid ComponentGuid
    {
      get
      {
        return new Guid("{C677D5FB-E057-46CB-8787-C525F8CBA10B}");
      }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }
    protected override string DefaultEvaluationUnit { get => subcomponents_[0].name (); }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.Utilisation;
      }
    }
    protected override void RegisterInputParams (GH_InputParamManager pManager)
    {
      pManager.AddParameter
        (new Models.Param_Model(),
        "Analyzed model",
        "Model",
        "Model with calculated displacements",
        GH_ParamAccess.item);
      pManager.AddGenericParameter
        ("Elem identifiers",
        "ElemIds",
        "List of identifiers of elements that take part in cross section design. By default the whole structure is included.",
        GH_ParamAccess.list);
      Params.Input[1].Optional = true;

      pManager.AddIntegerParameter
        ("Load case",
        "LCase",
        "Number of loadcase for which to retrieve results. By default results for all load cases are retrieved.",
        GH_ParamAccess.item,
        default_loadcase);
      Params.Input[2].Optional = true;
    }

    protected override void RegisterOutputParams (GH_OutputParamManager pManager)
    {
      pManager.RegisterParam
        (new Models.Param_Model(),
        "Analyzed model",
        "Model",
        "Model with calculated displacements");

      pManager.Register_DoubleParam
        ("Utilization",
        "Util",
        "Utilization [] of all active elements. If they are not of the desired type (e.g. shells or beams) zero is used as the default.");
    }

    protected override void RegisterEvaluationUnits (UIWidgets.EvaluationUnitManager mngr)
    {
      subcomponents_.Add (new SubComponent_Utilization_Beam_2_OBSOLETE()); 
      subcomponents_.Add (new SubComponent_ElementUtilization_Shell_Deprecated_1());
      foreach (var sc in subcomponents_)
        sc.registerEvaluationUnits (mngr);
    }

    protected override void OnComponentLoaded ()
    {
      base.OnComponentLoaded ();
      foreach (var sc in subcomponents_)
        sc.OnComponentLoaded ();
    }

    protected override void SolveInstance (IGH_DataAccess DA, UIWidgets.EvaluationUnit unit)
    {
      if (unit != null)
      {
        string msg;
        GH_RuntimeMessageLevel msg_lvl;

        foreach (var sc in subcomponents_ )
          if (unit.Name.Equals(sc.name()) )
          {
            sc.SolveInstance (DA, out msg, out msg_lvl);
            if (msg != string.Empty)
              AddRuntimeMessage (msg_lvl, msg + " May cause errors in exported models.");
            return;
          }
        throw new Exception("Invalid sub-component");
      }
    }


  }
}
