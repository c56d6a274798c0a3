using System;
using System.Collections.Generic;
using System.IO;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using Quadaria.Elements;
using Quadaria.GHopper.Models;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.GHopper.Utilities;
using Quadaria.Utilities;
using Grasshopper;

#if (RHINO8)
using Eto.Forms;
#else
using System.Windows.Forms;
#endif

namespace Quadaria.GHopper.Results.Deprecated
{
  public class Component_ElementUtilization_GUI_0_OBSOLETE : GH_Component
  {
    static bool default_elast_design = true;
    static int default_n_samples = 3;

    public Component_ElementUtilization_GUI_0_OBSOLETE ()
      : base("Utilization of Elements (CyveBex)",
        "Utilization",
      "Returns the utilization of beams for each load case according to Eurocode 3. For shells the ratio between Van Mises Stress and yield stress is returned and buckling is not considered. 1 means 100%",
      CategoryName.name (),
      SubCategoryName.results ())
    {
    }
    public override Guid ComponentGuid
    {
      get { 
        return new Guid("{BF465227-4A8D-46B6-9D3A-8EEA2B140786}");
      }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }
    protected override System.Drawing.Bitmap Icon 
    { 
      get 
      {
        return Properties.Resources.Utilisation;
      } 
    }
    protected override void RegisterInputParams (GH_InputParamManager pManager)
    {
      pManager.AddParameter (
        new Models.Param_Model (), 
        "Analyzed model", 
        "Model", 
        "Model with calculated displacements", 
        GH_ParamAccess.item);

      pManager.AddIntegerParameter 
        ("Number of sample points", 
        "nSamples", 
        "Number of sample points where cross section forces and resistance are compared for cross section design.", 
        GH_ParamAccess.item, 
        default_n_samples);
      Params.Input[1].Optional = true;

      pManager.AddBooleanParameter
        ("Elastic design",
        "Elast",
        "true: elastic cross section design utilization; false: plastic cross section design utilization for beams. Default: true.",
        GH_ParamAccess.item,
        default_elast_design);
      Params.Input[2].Optional = true;
    }

    protected override void RegisterOutputParams (GH_OutputParamManager pManager)
    {
      pManager.RegisterParam (
        new Models.Param_Model (), 
        "Analyzed model", 
        "Model", 
        "Model with calculated displacements");

      pManager.Register_DoubleParam ("Utilization", "Util", "Utilization [] of all elements of all load-cases. Path structure: loadcases/elements");
    }

    protected override void SolveInstance (IGH_DataAccess DA)
    {
      AddRuntimeMessage
        (GH_RuntimeMessageLevel.Warning, 
          "For this component a newer version is available. Please use that. Outdated Quadaria-components may show strange behavior.");

      Models.GH_Model ghModel = null;
      if (!DA.GetData (0, ref ghModel))
        return;
      if (ghModel == null)
        return;

      GH_Integer n_samples = new GH_Integer (default_n_samples);
      DA.GetData (1, ref n_samples);
      GH_Boolean elast_design = new GH_Boolean (default_elast_design);
      DA.GetData (2, ref elast_design);

      // process
      Model m = ghModel.Value.Clone ();
      m.fe2model ();
      List<List<List<double>>> utilization;
      try
      {
        Quadaria.Results.Deprecated.Component_Utilization_depr.solve
          (m, n_samples.Value, elast_design.Value, out utilization);
      }
      catch (Exception ex)
      {
        string msg = "Model of iteration #" + DA.Iteration.ToString () + ": " + ex.Message;
        AddRuntimeMessage (GH_RuntimeMessageLevel.Error, msg);
        return;
      }

      DataTree<double> gh_util = new DataTree<double> ();
      GH_Path target_path_util = DA.ParameterTargetPath (0);
      int i = 0;
      foreach (List<List<double>> j1 in utilization)
      {
        GH_Path path_util_i = target_path_util.AppendElement (i);
        int j = 0;
        foreach (List<double> j2 in j1)
        {
          GH_Path path_util_j = path_util_i.AppendElement (j);
          foreach (double val in j2)
            gh_util.Add (val, path_util_j);
          ++j;
        }
        ++i;
      }
      DA.SetData (0, new GH_Model (m));
      DA.SetDataTree (1, gh_util);
    }


    }
}
