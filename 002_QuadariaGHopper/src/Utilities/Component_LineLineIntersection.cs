/*
 * Exposes a line intersection routine as a Grasshopper component: a list of lines and a limit
 * distance go into Line3Line3Intersection.solve, and its two results are split over the two
 * outputs. The limit distance default is looked up under the "limit_dist" INI key, with 0.005
 * passed as the fallback. This lookup runs once when the inputs are registered and again in every
 * solve.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Quadaria.Geometry;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Utilities
{
  
    public class Component_LineLineIntersection : GH_Component
    {
        /// <summary>
        /// Fallback limit distance handed to the INI lookup in case no "limit_dist" entry applies.
        /// </summary>
        private static readonly double default_limit_dist =0.005;

        public Component_LineLineIntersection() : base("Line-Line Intersection (CyveBex)", "LLInter",
         "Intersects given lines and returns resulting end-points and pieces.",
         CategoryName.name(),
         SubCategoryName.utilities())
        { }

        public override Guid ComponentGuid => new Guid("{A4A065B9-A20E-4eca-B40E-FE92A7423E0A}");
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => Properties.Resources.LineLineIntersection;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
       {
          var u = UnitsConversionFactory.Conv().m();

          pManager.AddLineParameter("Line", "Line", "Input Lines(s)", GH_ParamAccess.list); //input 0
          // The INI value becomes the persistent default of the LDist input, so an unconnected
          // LDist supplies it to SolveInstance.
          double ldist_in = INIReader.Instance().asDouble("limit_dist", default_limit_dist);
          pManager.AddNumberParameter("Limit distance " + u.unitB, "LDist",
          "Limit distance " + u.unitB + " for finding intersections between lines "+
          "that do not actually intersect. LDist is also the minimum length of segments at the ends of lines.",GH_ParamAccess.item, ldist_in); // input1, optional 
           Params.Input[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_PointParam("IntersectionPoints", "IP", "Intersection points");
            pManager.Register_LineParam("LineSubSegements", "LSS", "resulting subsegments of the lines");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // input parameters
            double limit_dist = INIReader.Instance().asDouble("limit_dist", default_limit_dist);
            // GetData leaves limit_dist unchanged if it delivers nothing, so the value read from
            // the INI lookup remains in that case.
            DA.GetData(1, ref limit_dist);

            List<GH_Line> gh_lines = new List<GH_Line>();
            // Without any input line the solve stops here and writes no output at all.
            if (!DA.GetDataList(0, gh_lines)) { return; }

            // core calculation
            var ret = Line3Line3Intersection.solve(FromGH.Values(gh_lines), limit_dist);
            // output parameters
            // Output Line Subsegments
            DA.SetDataTree(1, ToGH.Values(ret.Item1, DA.ParameterTargetPath(0).AppendElement(DA.Iteration)));
            // The first result item goes to output 1 (sub-segments) as a tree under the input path
            // extended by the iteration index. The second goes to output 0 (intersection points)
            // as a flat list.
            DA.SetDataList(0, ToGH.Values(ret.Item2));
        }
    }
}
