/*
 * Finds closed cells in a planar graph given as an adjacency tree, where branch i lists the
 * indices of the vertices connected to vertex i. The points list gives the vertex positions. For
 * every directed edge, it walks around a face by always taking the neighbour with the highest
 * turning score, measured in the plane given for the current vertex. The walk ends when it returns
 * to the start vertex, reaches a dead end or revisits a vertex, and is capped at 100000 steps.
 * Each closed walk is rotated to start at its smallest vertex index. It is dropped if it or its
 * reversal equals a stored cell element by element; otherwise it is written as one branch of the
 * output tree.
 */
using System;
using Grasshopper.Kernel;

using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Quadaria.GHopper.Utilities
{

    public class GetCellsComponent_ : GH_Component
    {
        #region Constructor
        public GetCellsComponent_() : base("Get Cells from Lines (CyveBex)", "GCFL",
              "Get closed cells from a set of lines",
              CategoryName.name(),
              SubCategoryName.utilities()) { this.Hidden = true; }
        #endregion

        #region Odd bits and pieces
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        public override Guid ComponentGuid => new Guid("{B139FACD-4F77-4DEB-86D2-8D201AACD640}");

        protected override Bitmap Icon => Properties.Resources.GetCellsFromLines;

        #endregion

        #region Register parameters
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter(
                "Connectivity", "C", "Input connectivity diagram.", GH_ParamAccess.tree);

            pManager.AddPointParameter(
                "Points", "P", "Points of the graph.", GH_ParamAccess.list);

            pManager.AddPlaneParameter("Planes", "Pl",
                "Planes at points defining the orientation for cell recognition",
                GH_ParamAccess.list, Plane.WorldXY);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.Register_IntegerParam("Cells", "C", "Cell topology");
        }
        #endregion

        #region Solve instance
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure<GH_Integer> gh_conDiag =
                new GH_Structure<GH_Integer>();

            List<Point3d> myPointList = new List<Point3d>();
            List<Plane> myIPlaneList = new List<Plane>();

            if (!DA.GetDataTree("Connectivity", out gh_conDiag)) return;
            if (!DA.GetDataList("Points", myPointList)) return;
            if (!DA.GetDataList("Planes", myIPlaneList)) return;

            // When fewer planes than points are given, the last plane is repeated for the
            // remaining points; surplus planes are simply never indexed.
            int reminder = myPointList.Count - myIPlaneList.Count;
            if (reminder > 0)
            {
                for (int i = 0; i < reminder; i++)
                    myIPlaneList.Add(myIPlaneList[myIPlaneList.Count - 1]);
            }

            DataTree<int> tree_out = new DataTree<int>();
            int numCells = 0;

            for (int i = 0; i < gh_conDiag.PathCount; i++)
            {
                for (int j = 0; j < gh_conDiag.Branches[i].Count; j++)
                {
                    int v2;
                    int v1 = gh_conDiag.Branches[i][j].Value;
                    // The branch position i is taken as the start vertex index, so branch order
                    // has to match point order.
                    v2 = i;

                    List<int> myVertList = new List<int>();
                    myVertList.Add(v2);
                    myVertList.Add(v1);

                    bool isFound = false;
                    bool overflow = false;
                    bool isClosed = false;

                    int connections = 0;

                    int nextV = -1;
                    int v2Inloop = v2;
                    int v1Inloop = v1;


                    // Walk state: v2Inloop is the vertex just left and v1Inloop the vertex
                    // reached. The walk ends on return to i, on a failure, or on reaching the step
                    // cap.
                    while (nextV != i & !isFound & !overflow)
                    {

                        int v2Current = v2Inloop;
                        int v1Current = v1Inloop;
                        nextV = -1;
                        double angle = 0;

                        Vector3d vect21 = new Vector3d(myPointList[v1Current].X - myPointList[v2Current].X, myPointList[v1Current].Y - myPointList[v2Current].Y, myPointList[v1Current].Z - myPointList[v2Current].Z);
                        Vector3d n1 = new Vector3d(vect21);
                        // n1 is the incoming edge rotated a quarter turn about the local plane
                        // normal. It marks which side of the edge ranks first when choosing the
                        // next vertex.
                        n1.Rotate(Math.PI / 2, myIPlaneList[v1Current].ZAxis);

                        // A vertex with a single neighbour is a dead end, so the walk is
                        // abandoned.
                        if (gh_conDiag.Branches[v1Current].Count == 1)
                        {
                            isFound = true;
                        }

                        for (int k = 0; k < gh_conDiag.Branches[v1Current].Count; k++)
                        {
                            if (gh_conDiag.Branches[v1Current][k].Value != v2Current)
                            {
                                Vector3d vectNext12 = new Vector3d(
                              myPointList[gh_conDiag.Branches[v1Current][k].Value].X - myPointList[v1Current].X,
                              myPointList[gh_conDiag.Branches[v1Current][k].Value].Y - myPointList[v1Current].Y,
                              myPointList[gh_conDiag.Branches[v1Current][k].Value].Z - myPointList[v1Current].Z);

                                // Taking the smaller of the two directed angles gives the unsigned
                                // angle between the incoming edge and the candidate edge.
                                double angleNext = Math.Min(
                                  Vector3d.VectorAngle(vect21, vectNext12, myIPlaneList[v1Current]),
                                  Vector3d.VectorAngle(vectNext12, vect21, myIPlaneList[v1Current]));

                                double angleSecond = Math.Min(
                                  Vector3d.VectorAngle(n1, vectNext12, myIPlaneList[v1Current]),
                                  Vector3d.VectorAngle(vectNext12, n1, myIPlaneList[v1Current]));

                                // Candidates on the n1 side score pi plus the angle, and the
                                // others score pi minus it, so n1-side turns outrank opposite
                                // turns. For example, going straight on scores pi, a right angle
                                // toward n1 scores 1.5 pi, and a right angle away scores 0.5 pi.
                                if (angleSecond > Math.PI / 2)
                                {
                                    angleNext = Math.PI - angleNext;
                                }
                                else
                                {
                                    angleNext = angleNext + Math.PI;
                                }

                                if (angleNext > angle)
                                {
                                    nextV = gh_conDiag.Branches[v1Current][k].Value;
                                    angle = angleNext;
                                }
                            }
                        }
                        // No candidate, or a vertex already in the list after the start, means the
                        // walk cannot close at i and is discarded.
                        if (nextV == -1 || myVertList.IndexOf(nextV) > 0)
                        {
                            isFound = true;
                        }
                        else
                        {
                            // Returning to the start closes the cell. The start is not appended
                            // again because it already sits at index 0.
                            if (nextV == i)
                            {
                                isClosed = true;
                            }
                            else
                            {
                                myVertList.Add(nextV);
                            }

                            // Advance: the current vertex becomes the one left behind, and the
                            // chosen neighbour becomes the new current vertex.
                            v2Inloop = v1Current;
                            v1Inloop = nextV;

                        }

                        connections = connections + 1;
                        // Step cap that ends walks which never close or fail.
                        if (connections > 100000)
                        {
                            overflow = true;
                        }

                    }
                    // Only closed walks that did not fail or hit the cap become cell candidates.
                    if (!isFound & !overflow & isClosed)
                    {
                        List<int> tempList = new List<int>(myVertList);
                        tempList.Sort();
                        // Rotating to the smallest index gives each cycle a single starting point,
                        // e.g. [5, 2, 7] becomes [2, 7, 5].
                        int offset = tempList[0];
                        int offsetInd = myVertList.IndexOf(offset);

                        List<int> myVertListCorrectOrder = new List<int>();

                        foreach (int vi in CircularShift(myVertList, offsetInd))
                        {
                            myVertListCorrectOrder.Add(vi);
                        }

                        // A candidate equal element by element to a stored cell, in the same
                        // order, counts as existing.
                        bool isExisting = false;
                        for (int nc = 0; nc < numCells; nc++)
                        {
                            if (myVertListCorrectOrder.Count == tree_out.Branch(nc).Count)
                            {
                                int vi = 0;
                                bool stop = false;
                                for (vi = 0; vi < tree_out.Branch(nc).Count; vi++)
                                {
                                    if (tree_out.Branch(nc)[vi] != myVertListCorrectOrder[vi])
                                    {
                                        stop = true;
                                        break;
                                    }
                                }
                                if (!stop)
                                {
                                    isExisting = true;
                                    break;
                                }

                            }
                        }

                        if (isExisting == false)
                        {
                            // The reversed candidate is also compared element by element, against
                            // the stored cells except the most recent one.
                            List<int> tempList2 = new List<int>(myVertListCorrectOrder);
                            tempList2.Reverse();
                            for (int nc = 0; nc < numCells - 1; nc++)
                            {
                                if (tempList2.Count == tree_out.Branch(nc).Count)
                                {
                                    int vi = 0;
                                    bool stop = false;
                                    for (vi = 0; vi < tree_out.Branch(nc).Count; vi++)
                                    {
                                        if (tree_out.Branch(nc)[vi] != tempList2[vi])
                                        {
                                            stop = true;
                                            break;
                                        }
                                    }
                                    if (!stop)
                                    {
                                        isExisting = true;
                                        break;
                                    }

                                }
                            }
                        }
                        if (!isExisting)
                        {
                            // Each new cell goes into its own branch, numbered by the order in
                            // which cells are found.
                            foreach (int vi in myVertListCorrectOrder)
                            { tree_out.Add(vi, new GH_Path(numCells)); }

                            numCells = numCells + 1;
                        }


                    }


                }
            }

            DA.SetDataTree(0, tree_out);
        }//end solveInstance
        #endregion

        #region Helper methods
        /// <summary>
        /// Returns a new array with output[i] = input[(shift + i) % length], e.g. shift 1 on [5, 2,
        /// 7] gives [2, 7, 5]. A negative shift is first turned into the equivalent positive one.
        /// </summary>
        private static T[] CircularShift<T>(IList<T> input, int shift)
        {
            int length = input.Count;

            if (shift < 0)
            {
                shift = shift % length + length;
            }

            var output = new T[length];

            for (int i = 0; i < length; i++)
            {
                output[i] = input[(shift + i) % length];
            }
            return output;
        }
        #endregion
    }
}
