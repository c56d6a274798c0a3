/*
 * Grasshopper component that runs an incremental, geometrically non-linear analysis on a model's
 * load case zero. Labels come from UnitsConversionFactory. MaxDisp is entered in the m-based unit
 * and converted to base units before LargeDeform.solve runs, and the returned maximum displacement
 * is converted to the cm-based unit for output. After the license and fitness checks, the
 * increment count and MaxDisp go to the solver, whose updated model and maximum displacement
 * become the two outputs.
 */
using System;
using Quadaria.Utilities;
using Quadaria.Licenses;

using Rhino.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.Models;
using Quadaria.Algorithms;

using Quadaria.GHopper.Models;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace Quadaria.GHopper.Algorithms
{
    public class Component_LargeDeform : GH_Component
    {
        /// <summary>
        /// Five load increments by default; the negative MaxDisp default selects the
        /// load-controlled mode described on the input.
        /// </summary>
        static readonly int default_inc = 5;
        static readonly double default_max_disp = -1.0;

        public Component_LargeDeform()
          : base("Large Deformation Analysis (CyveBex)",
                "LaDeform",
                "Does incremental geometrically non-linear analysis for loads in load case zero.",
                CategoryName.name(), SubCategoryName.algorithms())
        {
            // The component starts with its viewport preview switched off.
            Hidden = true;
        }

        public override Guid ComponentGuid => new Guid("{4C83FFBD-4B8F-4D61-9510-181261C1C41C}");

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.FormFinder_E;

        /// <summary>
        /// The conversion factory is used here only to put unit labels into the MaxDisp name and
        /// description.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // conversion factor for to parse the units
            UnitsConversionFactory cf = UnitsConversionFactory.Conv();

            // Register input parameters 
            pManager.AddParameter(new Models.Param_Model(), 
                "Model", 
                "Model", 
                "Model for which to calculate large deflections for load case zero.", 
                GH_ParamAccess.item);
            pManager.AddIntegerParameter("Increments", "Inc", "Number of load increments. After each increment the model geometry gets updated.", 
                GH_ParamAccess.item,
                default_inc);
            pManager[1].Optional = true;
            pManager.AddNumberParameter(
                "Maximum displacement "+cf.m().unitB, 
                "MaxDisp", 
                "If MaxDisp >0 "+cf.m().unitB+" then this is the prescribed value of the "+
                "maximum deflection "+cf.m().unitB+" at the end of form finding: In each iteration the maximum "+
                "deflection is scaled to MaxDisp/Inc. If MaxDisp<0 the process is load-controlled:  "+ 
                "In each iteration the external load gets scaled to 1/Inc.",
                GH_ParamAccess.item, 
                default_max_disp);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // conversion factor for to parse the units
            UnitsConversionFactory cf = UnitsConversionFactory.Conv();

            // Register output parameters 
            pManager.RegisterParam(new Models.Param_Model(), 
                "Calculated Model", 
                "Model", 
                "Model with displacements calculated");        
            // Labelled with the cm-based unit because SolveInstance converts the result with
            // cf.cm(), unlike the m-based MaxDisp input.
            pManager.Register_DoubleParam(
                "Maximum displacement "+cf.cm().unitB,
                "Disp", 
                "maximum displacement "+cf.cm().unitB+" of each load-case of the model at end-points and mid-points of elements");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // conversion factor for to parse the units
            UnitsConversionFactory cf = UnitsConversionFactory.Conv();

            // take data from input-parameters
            GH_Model modelStruct = null;
            if (!DA.GetData(0, ref modelStruct)) return;
            Quadaria.Models.Model model = modelStruct.Value;
            string info;
            // The license check runs before the fitness check; either failure returns before the
            // increment or displacement inputs are read.
            if (!License.license_is_valid(model, out info))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, info);
                return;
            }
            if (!model.fitForCalculation())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, model.fitForCalculationMsg());
                return;
            }

            GH_Integer inc = new GH_Integer(default_inc);
            DA.GetData(1, ref inc);

            // convert the value into the base units
            double max_disp = default_max_disp;
            if (DA.GetData(2, ref max_disp))
                max_disp = cf.m().toBase(max_disp);

            double max_u;
            try
            {
                // The solver replaces model through its out parameter, and max_u comes back in
                // base units, which is why it is converted with toUnit before output.
                LargeDeform.solve(
                    model,
                    max_disp,
                    inc.Value,
                    out max_u,
                    out model);
            }
            catch (Exception ex)
            {
                // An exception from the solver is reported as an error, and neither the model nor
                // the displacement output is set.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                return;
            }

            // create output
            DA.SetData(0, new GH_Model(model));
            // convert the value into the model units
            DA.SetData(1, cf.cm().toUnit(max_u));
        }
    }
}
