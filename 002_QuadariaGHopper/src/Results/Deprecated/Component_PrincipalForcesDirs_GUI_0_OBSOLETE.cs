/*
 * Wraps the principal section force calculation for shells as a Grasshopper component and hides it
 * from the toolbar. SolveInstance reads a model and a list of element ids, and it stops with a
 * warning if the model is not fit for calculation. It then calls PrincipalForcesDirs.solve once
 * per id and converts the force and moment vectors from base units to kN/m and kNm/m. Each
 * successful id gets its own branch under the iteration's target path. The model is passed through
 * unchanged beside the point and vector trees.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Results;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;

namespace Quadaria.GHopper.Results.Deprecated
{
    public class Component_PrincipalForcesDirs_GUI_0_OBSOLETE : GH_Component
    {
        /// <summary>
        /// Single default item of the ElemIds list input, so with nothing connected the loop in
        /// SolveInstance runs exactly once, with this value as the id.
        /// </summary>
        static string default_elemId = string.Empty;
        public Component_PrincipalForcesDirs_GUI_0_OBSOLETE()
            : base("Principal Force Directions on Shells (CyveBex)",
                    "PrincForceDir",
                    "Calculates principal section force directions for each element of a shell. The considered loadcase is that set at the nearest upstream ModelView-component.",
                    CategoryName.name(),
                    SubCategoryName.results())
        { }

        /// <summary>
        /// Grasshopper stores this GUID in saved definitions to find the component again, so
        /// changing it breaks files that already use the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{D3FBAD48-2627-4EB6-9DD7-367393B07C7F}");

        /// <summary>
        /// Hidden exposure keeps the component out of the toolbar, but definitions that already
        /// contain it still load and run.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.ShellVecResults_Force;
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_Model(), "Analyzed model", "Model", "Model with calculated displacements", GH_ParamAccess.item);
            pManager.AddTextParameter("Elem Ids", "ElemIds", "Identifier of a shells for which the principal resultant forces shall be calculated. By default the whole structure is included.", GH_ParamAccess.list, default_elemId);
            // Index 1 is the ElemIds input registered just above; with it optional, the component
            // also solves when that input is unconnected.
            Params.Input[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output order 0 to 5 must match the indices passed to SetData and SetDataTree at the
            // end of SolveInstance.
            pManager.RegisterParam(new Param_Model(), "Analyzed model", "Model", "Model with calculated displacements");
            pManager.Register_PointParam("Points", "P", "List of the anchor points of the principal resultant forces vector fields.");
            pManager.Register_VectorParam("First principal normal force", "N1", "First principal normal force in global coordinates on the deformed structure. Path-structure: Shell/Element/{nx, ny, nz}[kN/m].");
            pManager.Register_VectorParam("Second principal normal force", "N2", "Second principal normal force in global coordinates on the deformed structure. Path-structure: Shell/Element/{nx, ny, nz}[kN/m].");
            pManager.Register_VectorParam("First principal moment", "M1", "First principal moment in global coordinates on the deformed structure. Path-structure: Shell/Element/{mx, my, mz}[kNm/m].");
            pManager.Register_VectorParam("Second principal moment", "M2", "Second principal moment in global coordinates on the deformed structure. Path-structure: Shell/Element/{mx, my, mz}[kNm/m].");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // cnvL converts forces per length and cnvMom converts moments per length; toUnit goes
            // from base units to the display unit.
            UnitsConversionFactory fact = UnitsConversionFactory.Conv();
            UnitConversion cnvL = fact.kN_m();
            UnitConversion cnvMom = fact.kNm_m();

            GH_Model ghmodel = null;
            // Without a model nothing is computed and no output is set for this iteration.
            if (!DA.GetData(0, ref ghmodel))
                return;

            Quadaria.Models.Model mdl = ghmodel.Value;
            // An unfit model ends the iteration with a warning that carries the model's own
            // explanation.
            if (!mdl.fitForCalculation())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ghmodel.Value.fitForCalculationMsg());
                return;
            }

            List<GH_String> elems = new List<GH_String>();
            DA.GetDataList(1, elems);

            // deformed model
            DataTree<GH_Point> ghpts = new DataTree<GH_Point>();
            DataTree<GH_Vector> ghn1 = new DataTree<GH_Vector>();
            DataTree<GH_Vector> ghn2 = new DataTree<GH_Vector>();
            DataTree<GH_Vector> ghm1 = new DataTree<GH_Vector>();
            DataTree<GH_Vector> ghm2 = new DataTree<GH_Vector>();

            DataTree<GH_Vector> gou1 = new DataTree<GH_Vector>();
            DataTree<GH_Vector> gou2 = new DataTree<GH_Vector>();

            // Unwraps the GH_String items into plain strings that can be passed to solve.
            List<string> elemI = Quadaria.GHopper.Utilities.FromGH.Values(elems);
            // These initial lists are only placeholders: solve assigns all of the out lists anew
            // on every call.
            IList<Quadaria.Geometry.Point3> pts = new List<Quadaria.Geometry.Point3>();
            IList<Quadaria.Geometry.Vector3> n1 = new List<Quadaria.Geometry.Vector3>();
            IList<Quadaria.Geometry.Vector3> n2 = new List<Quadaria.Geometry.Vector3>();
            IList<Quadaria.Geometry.Vector3> m1 = new List<Quadaria.Geometry.Vector3>();
            IList<Quadaria.Geometry.Vector3> m2 = new List<Quadaria.Geometry.Vector3>();
            IList<Quadaria.Geometry.Vector3> u1 = new List<Quadaria.Geometry.Vector3>();
            IList<Quadaria.Geometry.Vector3> u2 = new List<Quadaria.Geometry.Vector3>();
            IList<double> N1val = new List<double>();
            IList<double> N2val = new List<double>();
            IList<double> M1val = new List<double>();
            IList<double> M2val = new List<double>();
            // Base path of this iteration; each element's index is appended to it, which gives the
            // tree shape Shell/Element.
            GH_Path current_path = DA.ParameterTargetPath(0);
            // elem_i only advances after a successful solve, so branch indices stay dense: ids A,
            // B (throws), C go to branches 0 and 1.
            int elem_i = 0;
            foreach (string e in elemI)
            {
                GH_Path elem_path;
                try
                {
                    // The result lists are out parameters, filled anew by each call, so all of them are
                    // read again after each call.
                    PrincipalForcesDirs.solve(mdl, e, (mdl.lc_super_model_results), out pts, out n1, out n2, out m1, out m2, out u1, out u2, out N1val, out N2val, out M1val, out M2val);
                }
                catch (Exception exc)
                {
                    string excMsg = "Model of iteration #" + DA.Iteration.ToString() + ": " + exc.Message;
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, excMsg);
                    // A failing id only adds an error message; the remaining ids are still
                    // processed.
                    continue;
                }
                n1 = cnvL.toUnit(n1);
                n2 = cnvL.toUnit(n2);
                m1 = cnvMom.toUnit(m1);
                m2 = cnvMom.toUnit(m2);
                N1val = cnvL.toUnit(N1val);
                N2val = cnvL.toUnit(N2val);
                M1val = cnvMom.toUnit(M1val);
                M2val = cnvMom.toUnit(M2val);

                elem_path = current_path.AppendElement(elem_i);
                // Every result list is indexed with i up to pts.Count, so solve must return lists
                // at least as long as pts.
                for (int i = 0; i < pts.Count; ++i)
                {
                    ghpts.Add(new GH_Point(pts[i].Convert()), elem_path);
                    ghn1.Add(new GH_Vector(n1[i].Convert()), elem_path);
                    ghn2.Add(new GH_Vector(n2[i].Convert()), elem_path);
                    ghm1.Add(new GH_Vector(m1[i].Convert()), elem_path);
                    ghm2.Add(new GH_Vector(m2[i].Convert()), elem_path);
                    gou1.Add(new GH_Vector(u1[i].Convert()), elem_path);
                    gou2.Add(new GH_Vector(u2[i].Convert()), elem_path);
                }

                ++elem_i;
            }
            // The input model is wrapped again and passed downstream, so later components can
            // chain on it.
            DA.SetData(0, new GH_Model(mdl));
            DA.SetDataTree(1, ghpts);
            DA.SetDataTree(2, ghn1);
            DA.SetDataTree(3, ghn2);
            DA.SetDataTree(4, ghm1);
            DA.SetDataTree(5, ghm2);
        }
    }
}
