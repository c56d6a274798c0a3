/*
 * Grasshopper component that merges points lying within a tolerance of each other and reports
 * which input points were dropped. The points are inserted into a tree that is ordered with the
 * tolerance, and the code treats the result as the ascending input indexes of the points that are
 * kept. Those indexes build the output list, and the gaps between consecutive kept indexes give
 * the removed ones.
 */
using feb;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.Utilities;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Policy;

namespace Quadaria.GHopper.Utilities
{
    public class Component_Remove_Point : GH_Component
    {
        public override Guid ComponentGuid
        {
            get { return new Guid("{3A61926F-A0E2-43dc-92D1-210C7E32162A}"); }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.RemoveDupPoints; }
        }

        public Component_Remove_Point()
            : base("Remove Duplicate Points (CyveBex)",
                  "RDPoints",
                  "Eliminates identical points from the given set of points.",
                  CategoryName.name(),
                  SubCategoryName.utilities())
        { }

        static double default_limit_dist = 0.005;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Only used for the unit label appended to the LDist description.
            UnitConversion units_conversion = UnitsConversionFactory.Conv().m();
            pManager.AddPointParameter("Point", "P", "Input Points", GH_ParamAccess.list);
            pManager.AddNumberParameter("Limit distance", "LDist", "Limit distance " + units_conversion.unitB + " for coincident points.", GH_ParamAccess.item, default_limit_dist);
            Params.Input[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_PointParam("OutPoint", "P", "Output Points");
            pManager.Register_StringParam("Info", "Info", "information regarding the removal of duplicate points");
            pManager.Register_IntegerParam("Indexes", "I", "indexes of removed points in the input list of points");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            UnitConversion units_conversion = UnitsConversionFactory.Conv().m();
            List<GH_Point> inpoints = new List<GH_Point>();
            if (!DA.GetDataList(0, inpoints))
                return;
            double limit_dist = default_limit_dist;
            // A supplied LDist is converted with toBase before it is given to the tree.
            if (DA.GetData(1, ref limit_dist))
                limit_dist =  units_conversion.toBase(limit_dist);
            List<GH_Point> outpoints = new List<GH_Point>(inpoints.Count);
            List<int> removed = new List<int>();
            NKDTree pt_tree = new NKDTree(inpoints.Count);
            foreach (GH_Point ghpt in inpoints)
            {
                Point3d pt = ghpt.Value;
                pt_tree.insert(pt.X, pt.Y, pt.Z);
            }
            VectIndexes new_tree_ind = pt_tree.order(limit_dist);
            // This has to run before the sentinels are added below, since -1 is not a valid index
            // into inpoints.
            foreach (int next_tree_ind in new_tree_ind)
                outpoints.Add(inpoints[next_tree_ind]);
            // The sentinels -1 and Count frame the kept indexes, so one loop finds every gap,
            // including the gaps before the first and after the last kept point. Example: five
            // points with kept indexes [0,2,3] become [-1,0,2,3,5], and the gaps give removed
            // indexes 1 and 4.
            new_tree_ind.Add(inpoints.Count);
            new_tree_ind.Insert(0, -1);
            for (int i =0; i< new_tree_ind.Count -1;i++)
            {
                int start = new_tree_ind[i] + 1;
                int end = new_tree_ind[i+1];
                for (int j=start; j<end;j++)
                    removed.Add(j);
            }
            DA.SetDataList(0, outpoints);
            string info = "Number of duplicate points removed: " + removed.Count.ToString();
            DA.SetData(1, new GH_String(info));
            DA.SetDataList(2, removed);


        }
    }
}
