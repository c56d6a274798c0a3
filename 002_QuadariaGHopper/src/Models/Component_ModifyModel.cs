/*
 * Grasshopper component that reads a model and an optional list of points, converts the
 * Grasshopper points to the library's point type, and passes both to ModelModifier.Modify. The
 * model that call returns is wrapped in a new GH_Model and becomes the only output. When no model
 * arrives, the solve ends early and sets no output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Quadaria.GHopper.Geometry;
using Quadaria.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Loads;
using Quadaria.Properties;
using Quadaria.Utilities;
using Quadaria.GHopper.Models;


namespace Quadaria.GHopper.Models
{
    public class Component_ModifyModel : GH_Component
    {
        public Component_ModifyModel()
          : base(" Modify Model (CyveBex)", "Modify",
              "Modifies a finite element model according to given entities (points, beams, supports, loads, cross sections, materials,... )." +
              "",
              CategoryName.name(),  SubCategoryName.model())
        {
            // Switches off this component's own viewport preview by default.
            Hidden = true;
        }

        public override Guid ComponentGuid
        {
            get
            {
                // Grasshopper finds this component in saved definitions by this GUID, so changing
                // it stops existing files from locating the component.
                return new Guid("{F9F4B8CC-27EF-4FF3-9D69-E4060C35CD2E}");
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary;
            }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Resources.ModifyModel;
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            var lenFact = UnitsConversionFactory.Conv().m();
            pManager.AddParameter(new Param_Model(), "Model", "Model", "Model which to modify", GH_ParamAccess.item);
            pManager.AddPointParameter("Point", "Pt", "List of points which overwrites the model's node positions.", GH_ParamAccess.list);
            // Makes the point input optional, so the component still solves when only a model is
            // connected.
            this.Params.Input[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            var forceUnit = UnitsConversionFactory.Conv().kg();
            pManager.RegisterParam(new Param_Model(), "Model", "Model", "Model based on inputs");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Model gh_mod = null;
            if (!DA.GetData(0, ref gh_mod))
                return;
            Model newModel = gh_mod.Value;

            List<Grasshopper.Kernel.Types.GH_Point> pts = new List<Grasshopper.Kernel.Types.GH_Point>();
            // The return value is ignored. With nothing connected the list stays empty, and an
            // empty point list is passed on to the modifier.
            DA.GetDataList(1, pts);
            List<Quadaria.Geometry.Point3> points = FromGH.Values(pts);


            GH_Model mod = new GH_Model(ModelModifier.Modify(newModel, points));
            DA.SetData(0, mod);

        }
    }
}
