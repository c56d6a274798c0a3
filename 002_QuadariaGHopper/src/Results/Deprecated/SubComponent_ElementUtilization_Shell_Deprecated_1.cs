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
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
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
  public class SubComponent_ElementUtilization_Shell_Deprecated_1 : SubComponent
  {
    static int default_loadcase = -1;
    static string default_elemId = string.Empty;

    public override string name ()
    {
      return "Shells";
    }
    public override string display_name ()
    {
      return "Shells";
    }

    public override void registerEvaluationUnits (UIWidgets.EvaluationUnitManager mngr)
    {
      var eu = new UIWidgets.EvaluationUnit
        (name (),
        display_name(),
        "Returns for shells the ratio between Van Mises Stress and yield stress for each face is returned. Buckling is not considered. '1' means 100%",
        null);
      eu.Icon = Properties.Resources.Utilisation;
      mngr.RegisterUnit(eu);
    }

    public override void SolveInstance (IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
    {
      level = GH_RuntimeMessageLevel.Warning;
      msg = string.Empty;

      Models.GH_Model ghModel = null;
      if (!DA.GetData (0, ref ghModel))
        return;
      if (ghModel == null)
        return;

      var elemIdsObjs = new List<IGH_Goo> () ;
      DA.GetDataList (1, elemIdsObjs);
      List<string> elemIds = null;
      GHUtils.readStrings(elemIdsObjs, out elemIds, out msg) ;
      if (msg != string.Empty)
      {
        level = GH_RuntimeMessageLevel.Error;
        return;
      }
      if (elemIds.Count == 0)
        elemIds.Add (default_elemId);

      GH_Integer loadcase = new GH_Integer (default_loadcase);
      DA.GetData (2, ref loadcase);
      int lc = loadcase.Value;

      // process
      Model m = ghModel.Value.Clone ();
      m.fe2model ();

      Quadaria.Results.UtilizationResults_Shell results;
      try
      {
        Quadaria.Results.Utilization_Shell.solve
          (m, elemIds, lc.ToString(), 
          out results,
          out msg);
        if (msg != string.Empty)
          level = GH_RuntimeMessageLevel.Warning;
      }
      catch (Exception ex)
      {
        msg = "Model of iteration #" + DA.Iteration.ToString() + ": " + ex.Message;
        level = GH_RuntimeMessageLevel.Error;
        return;
      }

      DataTree<double> gh_util = new DataTree<double>();
      GH_Path target_path_util = DA.ParameterTargetPath(0);
      for (int i = 0; i < results.util.Count; ++i)
      {
        GH_Path path_util_r = target_path_util.AppendElement (i);
        foreach (var u in results.util[i])
          gh_util.Add (u, path_util_r);
      }

      DA.SetData (0, new GH_Model (m));
      DA.SetDataTree (1, gh_util);
    }


  }
}
