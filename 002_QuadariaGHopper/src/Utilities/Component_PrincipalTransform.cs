/*
 * Rebuilds the components of a symmetric planar state, such as stress, moment or in-plane force,
 * from two principal vectors. The result is expressed in a frame whose X axis is DirX projected
 * into the plane normal to N. Each principal vector's length serves as its principal value and its
 * direction as the principal direction. The outputs are XX, YY and XY in the new frame. A missing
 * input, a normal shorter than 1e-8 or a DirX parallel to N ends the solve without output.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using Quadaria.Utilities;

namespace Quadaria.GHopper.Utilities
{
    public class Component_PrincipalTransform : GH_Component
    {
        public Component_PrincipalTransform() : base("Principal States Transformation (CyveBex)", "PrincTrans",
            "Transforms given principal vectors of stresses, moments or in-plane forces to an arbitrary direction.",
            CategoryName.name(), SubCategoryName.utilities()) { this.Hidden = true; }
        public override Guid ComponentGuid => new Guid("{A32FDB8D-1668-43DD-91F3-F14305C3A210}");
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => Properties.Resources.PrincTrans;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Vec1", "Vec1", "First principal vector", GH_ParamAccess.item);
            pManager.AddVectorParameter("Vec2", "Vec2", "Second principal vector", GH_ParamAccess.item);
            pManager.AddVectorParameter("Normal vector", "N", "Vector perpendicular to the plane in which Vec1 and Vec2 lie.", GH_ParamAccess.item);
            pManager.AddVectorParameter("DirX", "DirX", "Direction for transforming the principal vectors. " + 
                "Gets projected into the plane spanned by Vec1 and Vec2.", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_DoubleParam("Value XX", "vXX", "Normal value in direction X.");
            pManager.Register_DoubleParam("Value YY", "vYY", "Normal value in direction Y.");
            pManager.Register_DoubleParam("Value XY", "vXY", "Tangent value in direction XY.");
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Vector gh_vec1 = new GH_Vector(); if (!DA.GetData(0, ref gh_vec1)) { return; }
            GH_Vector gh_vec2 = new GH_Vector(); if (!DA.GetData(1, ref gh_vec2)) { return; }
            GH_Vector gh_vecn = new GH_Vector(); if (!DA.GetData(2, ref gh_vecn)) { return; }
            GH_Vector gh_vecdirx = new GH_Vector(); if (!DA.GetData(3, ref gh_vecdirx)) { return; }
            Vector3d vv1 = gh_vec1.Value; double vv1l = vv1.Length;
            Vector3d vv2 = gh_vec2.Value; double vv2l = vv2.Length;
            Vector3d vn = gh_vecn.Value; double vnl = vn.Length;
            if( vnl < 1e-8) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Vector n with zero length encountered"); return; }
            // Normalised so that the projection below removes exactly the component of DirX along
            // n.
            Vector3d nv = vn / vnl;
            Vector3d vdirx = gh_vecdirx.Value;
            // Subtracting the part along n projects DirX into the plane of the principal vectors.
            Vector3d ndirx = vdirx - (vdirx * nv) * nv;
            double ndirxl = ndirx.Length;
            if (ndirxl < 1e-8) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Vector DirX encountered which is parallel to n"); return; }
            ndirx = ndirx / ndirxl; // normalized direction
            // n cross x gives the in-plane Y axis, so x, y and n form a right-handed orthonormal
            // frame.
            Vector3d ndiry = Vector3d.CrossProduct(nv,ndirx);
            double c11 = 0, c12 = 0;
            // c11 and c12 are the direction cosines of the first principal direction to the new x
            // and y axes. A principal vector shorter than 1e-8 keeps zero cosines and contributes
            // nothing.
            if(vv1l>1e-8)
            {
                c11 = ndirx * vv1 / vv1l;
                c12 = ndiry * vv1 / vv1l;
            }
            double c21 = 0, c22 = 0;
            if (vv2l > 1e-8)
            {
                c21 = ndirx * vv2 / vv2l;
                c22 = ndiry * vv2 / vv2l;
            }
            // Tensor rotation: each principal value is weighted by products of its cosines. For
            // example, with n=Z, DirX at 45 degrees, Vec1=(10,0,0) and Vec2=(0,4,0), the cosines
            // are c11=0.707, c12=-0.707 and c21=c22=0.707. This gives XX=7, YY=7 and XY=-5+2=-3.
            double XX = (c11 * c11) * vv1l + (c21 * c21) * vv2l;
            double YY = (c12 * c12) * vv1l + (c22 * c22) * vv2l;
            double XY = (c11 * c12) * vv1l + (c21 * c22) * vv2l;
            DA.SetData(0, XX);
            DA.SetData(1, YY);
            DA.SetData(2, XY);
        }
    }
}
