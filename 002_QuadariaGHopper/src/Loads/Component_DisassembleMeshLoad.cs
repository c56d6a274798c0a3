/*
 * Splits one mesh load per solve iteration into its point loads and element loads, and also
 * outputs the mesh the load was defined on, converted to a Rhino mesh using the model's
 * base-length conversion. Each of the two extraction calls is guarded, so a throwing call yields
 * an empty list and a warning while the other outputs are still set. The mesh cache is recreated
 * on iteration 0 and then handed to the mesh conversion on every later iteration of the same
 * solution.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.Loads;
using Quadaria.Utilities;
using Rhino.Geometry;
using Mesh = Rhino.Geometry.Mesh;
using Quadaria.Properties;
using Quadaria.Geometry;

namespace Quadaria.GHopper.Loads
{
    public class Component_DisassembleMeshLoad : GH_Component
    {

        /// <summary>
        /// Keyed by the source mesh object; it lives across iterations but is replaced at the start
        /// of each solution (iteration 0).
        /// </summary>
        Dictionary<IMesh, Mesh> _meshCache = new Dictionary<IMesh, Mesh>();

        public Component_DisassembleMeshLoad()
          : base("Disassemble Mesh Load (CyveBex)", "DisMLoad", "Converts mesh-loads to point- and element-loads.",
                CategoryName.name(),
                SubCategoryName.load())
        { Hidden = true; }

        public override Guid ComponentGuid
        { get { return new Guid("{22F9B7A0-0724-48CB-8B23-223B5E863A3F}"); } }

        public override GH_Exposure Exposure
        { get { return GH_Exposure.primary; } }

        protected override System.Drawing.Bitmap Icon
        { get { return Resources.MeshToPointLoad; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_Load(), "Mesh-Load", "MLoad",
                "Mesh load to be converted to point-loads", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Load(), "Point-Load", "PLoad", "Output point-loads");
            pManager.RegisterParam(new Param_Load(), "Element-Load", "ELoad", "Output element-loads");
            pManager.Register_MeshParam("Mesh", "Mesh", "Mesh that underlies the Mesh-Load.");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Load loadGoo = null;
            // Missing input ends this iteration with no outputs set.
            if (!DA.GetData(0, ref loadGoo)) { return; }

            UnitConversion convToModel = UnitsConversionFactory.Conv().base_length;

            // Resetting only at iteration 0 keeps entries from an earlier solution from carrying
            // over, while later items in the same solution share the cache.
            if (DA.Iteration == 0) { _meshCache = new Dictionary<IMesh, Mesh>(); }

            // A non-mesh load is skipped with a warning naming its index; the third item, for
            // example, gives "Load-object 2 is not a mesh-load."
            if (!(loadGoo.Value is MeshLoad loadValue))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                    "Load-object " + DA.Iteration + " is not a mesh-load.");
                return;
            }

            string errMessage = null;
            List<PointLoad> pLoadList = new List<PointLoad>();
            // The list starts empty, so if pointLoads() throws, the loop below adds nothing and
            // only the message is kept.
            try { pLoadList = loadValue.pointLoads(); }
            catch (Exception e) { errMessage = e.Message; }
            List<GH_Load> pLoadGoo = new List<GH_Load>(pLoadList.Count);
            foreach (PointLoad pLoad in pLoadList)
            {
                pLoadGoo.Add(new GH_Load(pLoad));
            }

            List<ElementLoad> eLoadList = new List<ElementLoad>();
            // If both calls throw, this overwrites errMessage, so only the element-load error is
            // reported.
            try { eLoadList = loadValue.elementLoads(); }
            catch (Exception e) { errMessage = e.Message; }

            List<GH_Load> eLoadGoo = new List<GH_Load>(eLoadList.Count);
            foreach (ElementLoad eLoad in eLoadList)
            {
                eLoadGoo.Add(new GH_Load(eLoad));
            }

            // handle warning
            if (errMessage != null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, errMessage);
            }

            DA.SetDataList(0, pLoadGoo);
            DA.SetDataList(1, eLoadGoo);
            // The mesh output is still set when either extraction failed, because it reads the
            // load's mesh directly.
            DA.SetData(
              2,
              new GH_Mesh(ToRhino.Convert(loadValue.model_unit_loads.mesh_unit_loads.mesh, _meshCache, convToModel)));
        }
    }
}
