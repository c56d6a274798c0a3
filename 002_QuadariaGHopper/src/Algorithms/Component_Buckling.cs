/*
 * Grasshopper component that computes buckling modes and buckling load factors for a model.
 * SolveInstance checks the license and the model's fitness, then reads the mode range and
 * iteration settings, using defaults for any unset input. It calls Buckling.solve with load case
 * index 1. The returned model, which holds the modes as load cases, and the list of load factors
 * go to the two outputs, and any solver warning becomes a runtime warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.GHopper.Utilities;
using Quadaria.CrossSections;
using Quadaria.Utilities;
using Quadaria.Licenses;

using Quadaria.GHopper.Models;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Quadaria.Models;
using Quadaria.Algorithms;
using Quadaria.Results;

namespace Quadaria.GHopper.Algorithms
{
    public class Component_Buckling : GH_Component
    {
        /// <summary>
        /// Mode numbering is one-based, so the defaults (start 1, one mode) compute only the first
        /// mode, with at most 300 iterations and a tolerance of 1e-7.
        /// </summary>
        static int default_from_ind = 1;
        static int default_NShapes = 1;
        static int default_MaxIter = 300;
        static double default_Eps = 1.0e-7;

        public Component_Buckling()
          : base("Buckling Modes (CyveBex)",
                "BModes",
                "Calculates the buckling modes of the given model under a specified load case and the buckling load factors. " +
                "Returns positive buckling load factors only.",
                CategoryName.name(), SubCategoryName.algorithms())
        {
            // The component starts with its viewport preview switched off.
            Hidden = true;
        }

        public override Guid ComponentGuid => new Guid("{A3FA4D7D-9ABE-4AA0-AC8C-3E51A8BF58E7}");

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.BucklingModes;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Register input parameters 
            pManager.AddParameter(new Models.Param_Model(), "Model", "Model", "Model for which to calculate buckling-modes",
                GH_ParamAccess.item);
            pManager.AddIntegerParameter("From index", "FromInd", "Index of first buckling-mode to be calculated. Numbering starts from one. The first one governs the problem.",
                GH_ParamAccess.item,
                default_from_ind);
            pManager[1].Optional = true;
            pManager.AddIntegerParameter("Number of modes", "NModes", "Number of modes to be calculated.", 
                GH_ParamAccess.item,
                default_NShapes);
            pManager[2].Optional = true;
            pManager.AddIntegerParameter("Maximum number of iterations", "MaxIter", "Maximum number of Mises vector iterations for determining the eigenvalues.",
                GH_ParamAccess.item, 
                default_MaxIter);
            pManager[3].Optional = true;
            pManager.AddNumberParameter("Epsilon", "Eps", "Convergence criteria for calculating the eigenvalues.", 
                GH_ParamAccess.item,
                default_Eps);
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Register output parameters 
            pManager.RegisterParam(new Models.Param_Model(), "Model with buckling-modes as load-case results", "Model", "Model with buckling-modes stored as load-cases.");    
            pManager.Register_DoubleParam("Buckling-load-factors", "BLFacs", "Buckling load factors for the selected load-case.");
        }

        /// <summary>
        /// License validity is checked before model fitness. A failed license raises an error and
        /// an unfit model only a warning, but both end the call without outputs.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // take data from input-parameters
            GH_Model modelStruct = null;
            if (!DA.GetData(0, ref modelStruct)) return;
            Quadaria.Models.Model model = modelStruct.Value;
            string info;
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

            // Each optional input starts from its default, so an unconnected input leaves that
            // value in place.
            GH_Integer fromind = new GH_Integer(default_from_ind);
            DA.GetData(1, ref fromind);

            GH_Integer numind = new GH_Integer(default_NShapes);
            DA.GetData(2, ref numind);

            GH_Integer max_iters = new GH_Integer(default_MaxIter);
            DA.GetData(3, ref max_iters);

            GH_Number eps = new GH_Number(default_Eps);
            DA.GetData(4, ref eps);

            // The solver is always called for load case index 1; no input selects a different one.
            int lcaseIndex = 1;

            string warn = System.String.Empty;
            List<double> buckLoadFacs;
            // Exceptions from the solver become an error message and leave both outputs unset.
            try
            {
                // model is reassigned through the out parameter, so the output below is the
                // solver's model with the buckling modes added as load cases, not the input model.
                Buckling.solve(
                    model,
                    fromind.Value,
                    numind.Value,
                    max_iters.Value,
                    eps.Value,
                    lcaseIndex,
                    out buckLoadFacs,
                    out model,
                    out warn);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                return;
            }

            // solve sets warn through its out parameter, and only a non-empty result produces a
            // runtime warning.
            if(warn != System.String.Empty)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, warn);

            // create output
            List<GH_Number> bucklingLoadFacs = new List<GH_Number>();
            // Each factor is wrapped as a GH_Number, keeping the order in which the solver
            // returned them.
            foreach (double m in buckLoadFacs)
                bucklingLoadFacs.Add(new GH_Number(m));

            DA.SetData(0, new GH_Model(model));
            DA.SetDataList(1, bucklingLoadFacs);
        }
    }
}
