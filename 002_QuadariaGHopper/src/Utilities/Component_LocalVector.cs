/*
 * Converts a vector from global coordinates into the frame of a given plane by projecting it onto
 * the plane's three axes. The plane origin plays no part, because only a direction is transformed.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Quadaria.Utilities;
using System.Drawing;

namespace Quadaria.GHopper.Utilities
{
    ///<summary>Component transforming a given vector from global to local coordinates depending on a plane.</summary>
    public class Component_LocalVector: GH_Component
    {
        public Component_LocalVector() : base("LocalVector (CyveBex)", "LocVec",
              "Transforms a vector from the global to a local coordinate system given by a plane.",
              CategoryName.name(),
              SubCategoryName.utilities()) { }
        public override Guid ComponentGuid => new Guid("{C2368061-B9CD-475F-8B44-4CD0BD4D0109}");
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => Properties.Resources.LocalVector;
        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddVectorParameter("Vector", "V", "Input Vector with global coordinates.", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Plane providing the local coordinate system.", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.Register_VectorParam("Vector", "V", "Vector with local coordinates.");
        }
        protected override void SolveInstance(IGH_DataAccess DA) {
            GH_Vector gh_vec = new GH_Vector();
            // The success of GetData is not checked here, so the computation goes on with whatever
            // gh_vec holds.
            DA.GetData(0, ref gh_vec);
            Rhino.Geometry.Vector3d v = gh_vec.Value;

            GH_Plane gh_plane = new GH_Plane();
            DA.GetData(1, ref gh_plane);
            Rhino.Geometry.Plane plane = gh_plane.Value;

            // Each component is a dot product with one plane axis, which yields local coordinates
            // for the unit, orthogonal axes of a Rhino plane. For example, v=(1,0,0) with
            // XAxis=(0,1,0), YAxis=(-1,0,0) and ZAxis=(0,0,1) gives (0,-1,0).
            Rhino.Geometry.Vector3d v_new = new Rhino.Geometry.Vector3d(v*plane.XAxis, v*plane.YAxis, v*plane.ZAxis);
            DA.SetData(0, new GH_Vector(v_new));
        }
    }
}
