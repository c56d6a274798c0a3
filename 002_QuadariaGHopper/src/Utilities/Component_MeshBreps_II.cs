/*
 * Meshes Breps through the mesher wrapper held in a GHMesh instance, producing at most one mesh
 * per joined Brep. Input Breps are first joined with a loose tolerance and inclusion points are
 * converted to Quadaria points. Each joined Brep is then meshed with its own target edge length,
 * derived from its bounding box when none is given. All three overrides stop with an error message
 * when the process is not 64-bit, so registration adds no parameters and SolveInstance returns
 * right after its log line. The icon is drawn in code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

using Quadaria.CatalogNames;
using Quadaria.Utilities.Mesher;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;

namespace Quadaria.GHopper.Utilities
{
    public class Component_MeshBreps_II : GH_Component
    {
        /// <summary>
        /// Mesher wrapper kept for the life of the component and reused by every solve.
        /// </summary>
        GHMesh m = new GHMesh();
        public Component_MeshBreps_II():base(" Mesh Breps II (CyveBex)", "Mesh Breps II",
              "Meshes breps using mmgtools, surface version.",
              CategoryName.name(),
              SubCategoryName.utilities()) { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public override Guid ComponentGuid => new Guid("{44C83400-7B84-4BDB-8607-A5BDE0FAA77E}");

        protected override System.Drawing.Bitmap Icon {
            get {
                // Paints alternating 2-pixel green and white columns across the 24x24 bitmap, then
                // 2-pixel green rows every 4 pixels, giving a grid pattern.
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(24, 24);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
                int boxsize = 24, margin = 2, step = 2 * margin;
                for (int i = 0; i < boxsize; i += step)
                {
                    g.FillRectangle(System.Drawing.Brushes.GreenYellow, i, 0, margin, boxsize);
                    g.FillRectangle(System.Drawing.Brushes.White, i + margin, 0, margin, boxsize);
                }
                for (int i = 0; i < boxsize; i += step)
                    g.FillRectangle(System.Drawing.Brushes.GreenYellow, 0, i, boxsize, margin);
                return bmp;
            }
        }
  
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // IntPtr.Size is 8 only in a 64-bit process; in any other process no parameters are
            // registered.
            if (IntPtr.Size != 8) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "We are not running in a 64 bit process. Please use Rhino 6 or higher instead. Aborting.");
                return;
            }

            pManager.AddBrepParameter("Breps", "Breps", "Breps or surfaces to mesh", GH_ParamAccess.list);
            Params.Input[0].Optional = false;
            pManager.AddPointParameter("Inclusion Points", "IPts", "Points for densification", GH_ParamAccess.list);
            Params.Input[1].Optional = true;
            pManager.AddNumberParameter("Densification radius around inclusion points", "Radius",
                                        "Densification radius around inclusion points",
                                        GH_ParamAccess.item, -1);
            Params.Input[2].Optional = true;
            pManager.AddNumberParameter("Target edge length", "TargetEL",
                                        "Target maximal length of the edges",
                                        GH_ParamAccess.item, -1);
            Params.Input[3].Optional = true;
            pManager.AddNumberParameter("Gradation for inclusion points", "MGrad",
                                        "Gradation for inclusion points: maximal ratio of adjacent edge lengths", 
                                        GH_ParamAccess.item, 1.08);
            Params.Input[4].Optional = true;
            pManager.AddNumberParameter("Scalar factor for mesh density", "DensF",
                                        "Scalar factor to adjust mesh density",
                                        GH_ParamAccess.item, 1);
            Params.Input[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            if (IntPtr.Size != 8) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "We are not running in a 64 bit process. Please use Rhino 6 or higher instead. Aborting.");
                return;
            }
            pManager.AddMeshParameter("mesh", "", "", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Writes the mesher's commit hash and the plugin path to the Rhino command line at the
            // start of each solve.
            RhinoApp.WriteLine("Starting CyveBex mesher version " + new TriangulationFCsharp().commitHash() + " from " + Quadaria.Utilities.Utils.PluginPath());

            if (IntPtr.Size != 8) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "We are not running in a 64 bit process. Please use Rhino 6 or higher instead. Aborting.");
                return;
            }

            // inputs
            List<Brep> breps = new List<Brep>();
            DA.GetDataList(0, breps);
            // Adjacent Breps are joined with a tolerance 100 times the document tolerance. If
            // joining yields nothing, no output is set.
            Brep[] joinedBreps = Brep.JoinBreps(breps, DocumentTolerance() * 100);
            if (joinedBreps.Length == 0) { return; }
            List<Point3d> inPts = new List<Point3d>();
            DA.GetDataList(1, inPts);
            // Rhino points are turned into the Quadaria Point3 values the mesher takes.
            List<Point3> quadariaInPts = inPts.Select(p => p.Convert()).ToList();
            // -1 is the local default for radius and target edge length. A negative target edge
            // length is replaced per Brep below, while radius is passed on as it is.
            double radius = -1; DA.GetData(2, ref radius);
            double targetEL = -1; DA.GetData(3, ref targetEL);
            double mGrad = -1; DA.GetData(4, ref mGrad);
            double densF = 1; DA.GetData(5, ref densF);

            // Solve instance
            List<Mesh> meshes = new List<Mesh>();
            foreach (Brep b in joinedBreps) {
                // targetE is reset from the input for every Brep, so a length derived for one Brep
                // never carries over to the next.
                double targetE = targetEL;
                double len = b.GetBoundingBox(false).Diagonal.Length;
                // With a negative target, the edge length becomes one eighth of the bounding box
                // diagonal, e.g. a diagonal of 40 gives 5.
                if (targetE < 0) { targetE = len / 8; }
                if (b != null) { 
                    // Each Brep is wrapped as RhinoBrep and meshed with 10 times the document
                    // tolerance. The result is then converted back to a Rhino mesh.
                    meshes.Add(m.mesh(new RhinoBrep(b), quadariaInPts, targetE, radius, densF, mGrad, DocumentTolerance() *10).Convert());
                }
            }
            DA.SetDataList(0, meshes);
        }

    }
}
