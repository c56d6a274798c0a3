/*
 * Reads a node reference, six fixity flags and an optional plane, and outputs one support. The
 * reference is tried as an index first and only then as a point, so a value that converts to both
 * becomes an index-based support. Any failure leaves the output empty. A wrong condition count or
 * an unconvertible reference posts an error, while a missing reference returns silently.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.Supports;
using GhGeometry = Quadaria.GHopper.Geometry.ToSynoRo;

namespace Quadaria.GHopper.Supports
{
    /// <summary>
    /// Component that creates a support at a node given by position or index, with its six conditions and an optional plane.
    /// </summary>
    public class Component_Support : GH_Component
    {
        public Component_Support()
          : base(" Support (CyveBex)", "Support",
                "Creates a support at a node given by its position or index.",
                CategoryName.name(),
                SubCategoryName.model())
        { }

        public override Guid ComponentGuid => new Guid("{F02A6971-3F5D-4965-97BF-9BB0633D1504}");

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Quadaria.Properties.Resources.Support;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Pos|Ind", "Pos|Ind", "Index or coordinates of the supported node", GH_ParamAccess.item);
            // The default fixes the three translations and frees the three rotations, a pinned
            // support, and applies when nothing is connected.
            pManager.AddBooleanParameter("Conditions", "Cond",
                "Six conditions: translations along and rotations about the local X, Y and Z axes ('True' = fixed).",
                GH_ParamAccess.list, new List<bool> { true, true, true, false, false, false });
            pManager.AddPlaneParameter("Plane", "Plane", "Local coordinate system of the support (default: global)", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Support(), "Support", "Support", "Support for a structural model.");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo gh_pos = null;
            // Input 0 is the only required input; with nothing there the component stops before
            // any message of its own.
            if (!DA.GetData(0, ref gh_pos))
                return;
            var conds = new List<bool>();
            DA.GetDataList(1, conds);
            // Exactly six values are needed; a list of five or seven is rejected, not padded or
            // cut.
            if (conds.Count != 6)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input plug 'Cond': six conditions are needed.");
                return;
            }
            Plane3 plane = Plane3.Default;
            Rhino.Geometry.Plane gh_plane = Rhino.Geometry.Plane.WorldXY;
            // gh_plane is converted only when a plane arrives; otherwise the support keeps
            // Plane3.Default.
            if (DA.GetData(2, ref gh_plane))
                plane = GhGeometry.Convert(gh_plane);

            int index = 0;
            Point3 point = new Point3();
            Support support;
            // Index conversion is tried before point conversion, so any input accepted as an index
            // never reaches the point branch.
            if (GHUtils.convert(gh_pos, ref index))
                support = new Support(index, conds, plane);
            else if (GHUtils.convert(gh_pos, ref point))
                support = new Support(point, conds, plane);
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input plug 'Pos|Ind': could not convert value to an index or point.");
                return;
            }
            // Output 0 receives the support wrapped as goo.
            DA.SetData(0, new GH_Support(support));
        }
    }
}
