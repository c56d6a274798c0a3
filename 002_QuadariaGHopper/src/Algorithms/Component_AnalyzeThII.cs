/*
 * Runs a second-order, small-deflection analysis on a model as a Grasshopper component. Besides
 * the model, it reads the name of the load case that supplies the normal force, a tolerance and an
 * iteration cap for the equilibrium iterations, and a flag that limits that normal force to
 * compression. After a license check and a fitness check, these values go to AnalyzeThII.solve.
 * The outputs mirror the first-order component: the calculated model, plus per-load-case maximum
 * displacement, gravity resultant and elastic-energy change, each converted into the unit shown in
 * its label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using SynoRo;
using SynoRo.Utilities;

using Quadaria.Utilities;
using Quadaria.Models;
using Quadaria.Materials;
using Quadaria.Algorithms;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;

namespace Quadaria.GHopper.Algorithms
{
    public class Component_AnalyzeThII : GH_Component
    {
        #region default parameter values
        /// <summary>
        /// These defaults are used twice, at input registration and again when SolveInstance
        /// pre-fills its locals. An unconnected input and a missing value therefore lead to the
        /// same arguments. The load case is entered as text, so the integer -1 is passed around as
        /// its string form.
        /// </summary>
        const int default_lc_nii = -1;
        const double default_rtol = 0.0000001;
        const int default_max_iter = 50;
        const bool default_nii_lt0 = false;
        #endregion

        public Component_AnalyzeThII()
          : base(" AnalyzeThII (CyveBex)", "AnalyzeThII",
              "Calculates the deflections of a given model using second order theory for small deflections.",
              CategoryName.name(), SubCategoryName.algorithms()) 
        {
            Hidden = true;
        }

        public override Guid ComponentGuid => new Guid("{E1CEA425-DE20-4190-9E55-99BBEA309F5E}");

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Quadaria.Properties.Resources.AnalyseThII;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(
                new Param_Model(),
                "Model",
                "Model",
                "Model for which to calculate deflections",
                GH_ParamAccess.item);

            pManager.AddTextParameter(
                "Load Case",
                "LCase",
                "Name of load-case from which to take the normal force which causes ThII effects. If -1 then the maximum compressive normal force of all load-cases is used.",
               GH_ParamAccess.item,
               default_lc_nii.ToString()
               );
            pManager.AddNumberParameter(
                "RTolerance",
                "RTol",
                "Upper limit for the iterative increment " +
                "of displacements.",
                GH_ParamAccess.item,
                default_rtol);
            pManager.AddIntegerParameter(
                "Max Iterations",
                "MaxIter",
                "Maximum number of " +
                "equilibrium iterations.",
                GH_ParamAccess.item,
                default_max_iter);
            pManager.AddBooleanParameter(
                "No Tensional NII",
                "NoTenNII",
                "If true NII is limited to compression (i.e. negative values). This means that no stiffening due to tension is considered.",
                GH_ParamAccess.item,
                false);
            // Only the last input is marked optional; the other inputs rely on the default data
            // given at registration.
            Params.Input[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            UnitsConversionFactory UCF = UnitsConversionFactory.Conv();

            pManager.RegisterParam(new Param_Model(), "Calculated model", "Model", 
                "Model with displacements calculated");
            pManager.Register_DoubleParam("Maximum displacement " + UCF.cm().unitB, "Disp", "Maximum displacement " + UCF.cm().unitB + " of each load-case of the model at end-points and mid-points of elements");
            pManager.Register_DoubleParam("Resulting force of gravity " + UCF.kN().unitB, "G", "Resulting force of gravity " + UCF.kN().unitB + " of each load-case of the model");
            pManager.Register_DoubleParam("Elastic Energy Change " + UCF.kNm().unitB, "DEnergy", "Change of the internal elastic energy " + UCF.kNm().unitB + " of each load-cases of the model computed as the scalar product of external nodal loads and nodal displacements.");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Model ghmodel = null;

            if (!DA.GetData(0, ref ghmodel))
                return;

            Quadaria.Models.Model model = ghmodel.Value;

            // Each value is pre-filled with its default before DA.GetData is called. When GetData
            // finds nothing, it returns false and leaves the object unchanged, so the default is
            // what reaches the solver.
            GH_String _normalforce_ref_lc = 
                new GH_String(default_lc_nii.ToString());
            DA.GetData(1, ref _normalforce_ref_lc);

            GH_Number _rtol = new GH_Number(default_rtol);
            DA.GetData(2, ref _rtol);

            GH_Integer _max_iter = new GH_Integer(default_max_iter);
            DA.GetData(3, ref _max_iter);

            GH_Boolean _nii_lt0 = new GH_Boolean(default_nii_lt0);
            DA.GetData(4, ref _nii_lt0);

            string license_msg;
            if (!Quadaria.Licenses.License.license_is_valid(model, out license_msg))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, license_msg);
                return;
            }

            // Here an unfit model is reported as a warning rather than an error, but nothing is
            // computed either way.
            if (!model.fitForCalculation())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ghmodel.Value.fitForCalculationMsg());
                return;
            }

            List<double> disp;
            List<double> rfg;
            List<double> energy;
            string msg;

            try
            {
                // The argument order differs from AnalyzeThI.solve: the out model comes before msg
                // here. As in the first-order component, the out argument replaces the local model
                // with the solver's result.
                AnalyzeThII.solve(
                  model, 
                  _normalforce_ref_lc.Value, 
                  _rtol.Value,
                  _max_iter.Value, 
                  _nii_lt0.Value, 
                  out disp, 
                  out rfg, 
                  out energy, 
                  out model,
                  out msg);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                return;
            }

            // Solver notices are shown as warnings, and the results are still written to the
            // outputs.
            if (msg != String.Empty)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, msg);
            

            UnitsConversionFactory UCF = UnitsConversionFactory.Conv();
            // The displacement, gravity and energy lists are converted with the same factory
            // methods used to build the output labels, so the values and the displayed units
            // correspond.
            DA.SetData(0, new GH_Model(model));
            DA.SetDataList(1, UCF.cm().toUnit(disp));
            DA.SetDataList(2, UCF.kN().toUnit(rfg));
            DA.SetDataList(3, UCF.kNm().toUnit(energy));
        }
    }
}
