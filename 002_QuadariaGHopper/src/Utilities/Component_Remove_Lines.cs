/*
 * Grasshopper component that drops zero-length and repeated lines from a list, treating endpoints
 * closer than a tolerance as one point. All endpoints go into a point tree, which is ordered with
 * the tolerance so that nearby points share one index. Each line is then reduced to the unordered
 * pair of its endpoint indexes. A pair of equal indexes marks a line shorter than the tolerance,
 * and a pair seen before marks a duplicate. Kept lines are rebuilt between the representative
 * points, and the removed input indexes and a count summary are output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Policy;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.Algorithms;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Utilities;
using Rhino.Geometry;

namespace Quadaria.GHopper.Utilities
{
    public class Component_Remove_Lines : GH_Component
    {
        public override Guid ComponentGuid
        {
            get { return new Guid("{9B1F436C-66F9-4710-A2F0-42832A5877A9}"); }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.RemoveDupLines; }
        }

        public Component_Remove_Lines()
            : base("Remove Duplicate Lines (CyveBex)",
                  "RDLines",
                  "Eliminates identical lines from the given set of lines.",
                  CategoryName.name(),
                  SubCategoryName.utilities())
        { }

        /// <summary>
        /// Tolerance used when the optional LDist input is left empty.
        /// </summary>
        static double default_limit_dist = 0.005;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Input Lines", GH_ParamAccess.list);
            pManager.AddNumberParameter("Limit distance", "LDist", "Limit Distance for coincident points", GH_ParamAccess.item, default_limit_dist);
            Params.Input[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_LineParam("OutLine", "L", "Output Lines");
            pManager.Register_StringParam("Info", "Info", "Information regarding the removal of duplicate lines");
            pManager.Register_IntegerParam("Indexes", "I", "Indexes of removed lines" );
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_Line> inlines = new List<GH_Line>();
            if (!DA.GetDataList(0, inlines)) 
                return;
            double limit_dist = default_limit_dist;
            DA.GetData(1, ref limit_dist);
            List<GH_Line> outlines = new List<GH_Line>(inlines.Count);
            List<int> indexes = new List<int>();
            feb.NKDTree pt_tree = new feb.NKDTree(inlines.Count * 2);
            // Raw endpoints in insertion order: entry 2k is the start of line k and entry 2k+1 is
            // its end.
            List<Point3d> org_pts = new List<Point3d>(2 * inlines.Count);
            foreach (GH_Line ghline in inlines)
            {
                Point3d pt = ghline.Value.From;
                org_pts.Add(pt);
                pt_tree.insert(pt.X, pt.Y, pt.Z);
                pt = ghline.Value.To;
                org_pts.Add(pt);
                pt_tree.insert(pt.X, pt.Y, pt.Z);
            }
            // The code uses the returned list to map a snapped index to the position in org_pts of
            // the point kept for it, which is how kept lines get their endpoints below.
            feb.VectIndexes new_tree_ind = pt_tree.order(limit_dist);
            int remove_dup_lines = 0;
            int remove_dist_lines = 0;

            // Keys are index pairs held in int[], and arrays otherwise compare by reference, so
            // the comparer is what lets a new array with equal contents find an existing key.
            Dictionary<int[],bool> connect = new Dictionary<int[], bool>(new Quadaria.Utilities.IntArr2EqualityComparer());
            // count is the input index of the current line and is advanced on every path,
            // including both continue branches.
            int count = 0;
            foreach (GH_Line ghline in inlines)
            {
                Point3d pt = ghline.Value.From;
                int a = pt_tree.snapIndex_nearest(pt.X, pt.Y, pt.Z);
                pt = ghline.Value.To;
                int b = pt_tree.snapIndex_nearest(pt.X, pt.Y, pt.Z);
                // Both endpoints snapped to the same point, so the line is counted as shorter than
                // LDist and removed.
                if (a == b)
                {
                    remove_dist_lines++;
                    indexes.Add(count);
                    count++;
                    continue;
                }
                else
                {
                    int min, max;
                    if (a < b)
                    {
                        min = a;
                        max = b;
                    }
                    else
                    {
                        min = b;
                        max = a;
                    }
                    // Sorting the pair makes a reversed copy match. Example: snapped indexes 7 and
                    // 3 give the key {3,7} whichever end comes first, so a later line between the
                    // same two points counts as a duplicate.
                    int[] key = new[] { min, max };
                    if (connect.ContainsKey(key))
                    {
                        remove_dup_lines++;
                        indexes.Add(count);
                        count++;
                        continue;
                    }
                    else
                    {
                        connect[key] = true;
                        // The kept line runs between representative points, so endpoints merged
                        // within LDist come out exactly equal.
                        outlines.Add(new GH_Line(new Line(org_pts[new_tree_ind[a]], org_pts[new_tree_ind[b]])));
                    }
                }
                count++;
            }
            DA.SetDataList(0, outlines);
            string info =
                    "Number of duplicate lines removed: " + remove_dup_lines.ToString() +
                    "\nNumber of lines removed with length < LDist: " + remove_dist_lines.ToString();
            DA.SetData(1, new GH_String(info));
            // Indexes were added in input order, so this list is ascending and holds both kinds of
            // removal.
            DA.SetDataList(2, indexes);
        }
    }
}
