/*
 * Runs a first-order, small-deflection analysis on one model as a Grasshopper component. It checks
 * the model's license and that the model is fit for calculation, then calls AnalyzeThI.solve. It
 * publishes the calculated model and three per-load-case lists: maximum displacement, resulting
 * gravity force and elastic-energy change. Output names and output values both use
 * UnitsConversionFactory, so the unit suffix shown in each label matches the conversion applied in
 * SolveInstance. A failed check or a thrown exception ends the solve with an error message and
 * sets no outputs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using SynoRo.Utilities;

using Quadaria.Utilities;
using Quadaria.Algorithms;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Models;

namespace Quadaria.GHopper.Algorithms
{
    public class Component_AnalyzeThI : GH_Component
    {
        public Component_AnalyzeThI()
          : base(" Analyze (CyveBex)", "Analyze",
              "Calculates the deflections of a given model using first order theory for small deflections.",
              CategoryName.name(), SubCategoryName.algorithms())
        {
            // Turns off the viewport preview for this component.
            Hidden = true;
        }

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID, so changing it
        /// stops existing files from finding the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{2CE79995-EF14-4BAF-AE62-BFDC86BD223B}");

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Quadaria.Properties.Resources.AnalyseThI;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_Model(), "Model", "Model", "Model for which to calculate deflections", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The unit suffixes are fixed into the output names here, and SolveInstance must
            // convert with the same factory methods (cm, kN, kNm) for labels and values to agree.
            UnitsConversionFactory UCF = UnitsConversionFactory.Conv();
            pManager.RegisterParam(new Param_Model(), "Calculated model", "Model", "Model with displacements calculated");
            pManager.Register_DoubleParam("Maximum displacement " + UCF.cm().unitB, "Disp", "Maximum displacement " + UCF.cm().unitB + " of each load-case of the model at end-points and mid-points of elements");
            pManager.Register_DoubleParam("Resulting force of gravity " + UCF.kN().unitB, "G", "Resulting force of gravity " + UCF.kN().unitB + " of each load-case of the model");
            pManager.Register_DoubleParam("Elastic Energy Change " + UCF.kNm().unitB, "DEnergy", "Change of the internal elastic energy " + UCF.kNm().unitB + " of each load-cases of the model computed as the scalar product of external nodal loads and nodal displacements.");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Model ghmodel = null;

            // With no model connected the method returns quietly, without a message and without
            // outputs.
            if (!DA.GetData(0, ref ghmodel))
                return;

            Quadaria.Models.Model model = ghmodel.Value;

            string license_msg;
            if (!Quadaria.Licenses.License.license_is_valid(model, out license_msg))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, license_msg);
                return;
            }

            // An unfit model stops here, and the model's own explanation becomes the error text.
            if (!model.fitForCalculation())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ghmodel.Value.fitForCalculationMsg());
                return;
            }

            List<double> disp;
            List<double> rfg;
            List<double> energy;
            string msg;

            try
            {
                // The last out argument overwrites the local variable, so from here on model
                // refers to the model returned by the solver rather than the one taken from the
                // input.
                AnalyzeThI.solve(model, out disp, out rfg, out energy, out msg, out model);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                return;
            }

            // A non-empty msg is a non-fatal notice from the solver: it is shown as a warning, and
            // the results are still published below.
            if (msg != String.Empty)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, msg);

            UnitsConversionFactory UCF = UnitsConversionFactory.Conv();
           
            DA.SetData(0, new GH_Model(model));
            // Each list holds one value per load case, converted into the unit named in the
            // matching output label.
            DA.SetDataList(1, UCF.cm().toUnit(disp));
            DA.SetDataList(2, UCF.kN().toUnit(rfg));
            DA.SetDataList(3, UCF.kNm().toUnit(energy));
        }
    }
}
