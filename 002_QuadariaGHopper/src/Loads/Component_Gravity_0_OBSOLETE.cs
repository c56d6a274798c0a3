/*
 * Builds a gravity load from a direction vector and a load-case name and outputs it as one load
 * item. Both inputs are optional, and their pre-filled defaults give a vector of (0, 0, -1) and
 * load case "0". Its exposure keeps it hidden from the toolbar, and SubComponent_Gravity builds
 * the same load from the same defaults.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.Loads;
using Rhino.Geometry;
using Quadaria.Properties;

namespace Quadaria.GHopper.Loads
{
    public class Component_Gravity_0_OBSOLETE : GH_Component
    {
        /// <summary>
        /// Shared by input registration and SolveInstance, so the default shown on the input and
        /// the one used when it is empty agree.
        /// </summary>
        static int default_loadcase = 0;
        static Vector3d default_gravity = new Vector3d(0, 0, -1);

        public Component_Gravity_0_OBSOLETE()
          : base("Gravity (CyveBex)", "Gravity",
                "Creates gravity from specified direction vector for given load-case. " +
                "Length of vector scales the magnitude of gravity. " +
                "A unit vector results in gravity like on earth.",
                CategoryName.name(),
                SubCategoryName.load()) { }

        public override Guid ComponentGuid
        { get { return new Guid("{f4ce07b2-7e3c-4542-acb7-0923d141ab25}"); } }

        public override GH_Exposure Exposure
        { get { return GH_Exposure.hidden; } }

        protected override System.Drawing.Bitmap Icon
        { get { return Resources.Gravity; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "Vec", "Direction of gravity []",
                GH_ParamAccess.item, default_gravity);
            // Optional so the component still runs with nothing connected and falls back on the
            // default.
            Params.Input[0].Optional = true;

            pManager.AddTextParameter("LCase", "LCase", "Name of load-case",
                GH_ParamAccess.item, default_loadcase.ToString());
            Params.Input[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Load(), "Gravity", "GLoad", "Gravity load");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The return value of GetData is ignored, so an empty input leaves this pre-filled
            // default in place.
            GH_Vector grv = new GH_Vector(default_gravity);
            DA.GetData(0, ref grv);
            // default_loadcase.ToString() gives "0", which becomes the load-case name when none is
            // supplied.
            GH_String lcase = new GH_String(default_loadcase.ToString());
            DA.GetData(1, ref lcase);
            GravityLoad load = new GravityLoad(
                ToSynoRo.Convert(grv.Value), lcase.Value);
            DA.SetData(0, new GH_Load(load));
        }
    }
}
