/*
 * Grasshopper component that computes eigen modes and eigenvalues of a model for the special
 * eigenvalue problem. After the license and fitness checks, it reads the mode range, iteration
 * limit and tolerance, falling back to defaults. It then calls EigenModes.solve on load case index
 * 0. It outputs the returned model, with the modes stored as load cases, and the eigenvalues, and
 * reports a non-empty solver warning as a runtime warning.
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
    public class Component_EigenModes : GH_Component
    {
        /// <summary>
        /// The defaults are readonly and cannot be reassigned at runtime. Starting at index 1 with
        /// one mode means that only the first eigen mode is computed by default.
        /// </summary>
        static readonly int default_from_ind = 1;
        static readonly int default_NShapes = 1;
        static readonly int default_MaxIter = 300;
        static readonly double default_Eps = 1.0e-7;

        public Component_EigenModes()
          : base("Eigen Modes (CyveBex)",
                "EModes",
                "Calculates the eigen modes of the given model according to the special eigenvalue problem.",
                CategoryName.name(), SubCategoryName.algorithms())
        {
            // The component starts with its viewport preview switched off.
            Hidden = true;
        }

        public override Guid ComponentGuid => new Guid("{F9F68DA1-DE0A-4678-8601-B4E7E1210A5C}");

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.BuckledShapes;

        /// <summary>
        /// Registration order fixes the indices read in SolveInstance: 0 model, 1 start index, 2
        /// number of modes, 3 iteration limit, 4 tolerance.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Register input parameters 
            pManager.AddParameter(new Models.Param_Model(), "Model", "Model", "Model for which to calculate eigen-modes",
                GH_ParamAccess.item);
            pManager.AddIntegerParameter("From index", "FromInd", "Index of first eigen-mode to be calculated. Numbering starts from one", 
                GH_ParamAccess.item,
                default_from_ind);
            pManager[1].Optional = true;
            pManager.AddIntegerParameter("Number of modes", "NModes", "Number of modes to be calculated", 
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
            pManager.RegisterParam(new Models.Param_Model(), "Model with eigen-modes as load-case results", "Model", "Model with eigen-modes stored as load-cases.");    
            pManager.Register_DoubleParam("Eigenvalues", "EVals", "Eigen-values of model");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // take data from input-parameters
            GH_Model modelStruct = null;
            if (!DA.GetData(0, ref modelStruct)) return;
            Quadaria.Models.Model model = modelStruct.Value;
            string info;
            // The license is checked first and reported as an error; a model unfit for calculation
            // only gives a warning, but both return before any other input is read.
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


            GH_Integer fromind = new GH_Integer(default_from_ind);
            DA.GetData(1, ref fromind);

            GH_Integer numind = new GH_Integer(default_NShapes);
            DA.GetData(2, ref numind);

            GH_Integer max_iters = new GH_Integer(default_MaxIter);
            DA.GetData(3, ref max_iters);

            GH_Number eps = new GH_Number(default_Eps);
            DA.GetData(4, ref eps);

            // A fixed load case index 0 goes to the solver; it is not exposed as an input.
            int lcaseIndex = 0;

            string warn = System.String.Empty;
            List<double> eigenValues;
            // A solver exception is shown as an error message and leaves both outputs unset.
            try
            {
                // The out parameter replaces model, so the first output carries the eigen modes as
                // load cases rather than the unmodified input.
                EigenModes.solve(
                    model,
                    fromind.Value,
                    numind.Value,
                    max_iters.Value,
                    eps.Value,
                    lcaseIndex,
                    out eigenValues,
                    out model,
                    out warn);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                return;
            }

            // Only a non-empty warning string from the solver is surfaced; an empty one adds no
            // message.
            if(warn != System.String.Empty)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, warn);

            // create output
            List<GH_Number> eigenvalues = new List<GH_Number>();
            // Eigenvalues are wrapped one by one as GH_Number, keeping the solver's order.
            foreach (double ev in eigenValues)
                eigenvalues.Add(new GH_Number(ev));

            DA.SetData(0, new GH_Model(model));
            DA.SetDataList(1, eigenvalues);
        }
    }
}
