/*
 * Grasshopper component that samples displacements along the beams of an analysed model and
 * outputs translation and rotation vectors as data trees. SolveInstance reads a maximum result
 * spacing, converted from the display length unit to the metre base, and a result count per
 * element. It then calls BeamDisplacements.solve and writes each vector into a branch per load
 * case and element. Translations are converted back to the display unit, while rotations are
 * passed on unconverted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Quadaria.Utilities;
using Quadaria.GHopper.Models;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Geometry;
using Quadaria.Elements;
using Quadaria.GHopper.Utilities;

namespace Quadaria.GHopper.Results.Deprecated
{
    public class Component_BeamDisp_0_OBSOLETE : GH_Component
    {
        // GH_Component Overrides
        private static readonly double default_results_dist = -1;
        /// <summary>
        /// Result count per element used when input 2 is empty.
        /// </summary>
        private static readonly int default_results_n = 2;

        public Component_BeamDisp_0_OBSOLETE()
          : base("Beam Displacements (CyveBex)",
                "BeamDisp",
                @"Returns displacements along beams: translations/rotations in global x-, y-, "+
                @"and z-direction; rotations about global x-, y- and z-axis.",
                CategoryName.name(),
                SubCategoryName.results())
        { }

        public override Guid ComponentGuid
        {
            get
            {
                // Saved definitions locate the component by this Guid, so it must stay fixed.
                return new Guid("{3896126F-DDBC-4A5D-A790-C1ACF81AE0A2}");
            }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // Hidden exposure keeps the component off the toolbar, while existing definitions
                // still load it.
                return GH_Exposure.hidden;
            }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Quadaria.Properties.Resources.BeamDisplacements;
            }
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Used only for the unitB label in the parameter names and descriptions.
            UnitConversion uc = UnitsConversionFactory.Conv().m();

            pManager.AddParameter(
                new Param_Model(),
                "Analyzed model", // name
                "Model", // nickname
                "Model with calculated displacements",
                GH_ParamAccess.item);

            // Takes default_results_dist, -1, when nothing is wired.
            pManager.AddNumberParameter(
                "Maximum distance " + uc.unitB + " between results",
                "maxL",
                "Maximum distance " + uc.unitB + " between results.",
                GH_ParamAccess.item,
                default_results_dist);

            Params.Input[1].Optional = true;

            // Takes default_results_n, 2, when nothing is wired.
            pManager.AddIntegerParameter(
                "Number of results per element",
                "NRes",
                "Number of results per element. Can be overruled when providing a value for maxL.",
                GH_ParamAccess.item,
                default_results_n);

            Params.Input[2].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            UnitConversion uc = UnitsConversionFactory.Conv().m();

            pManager.RegisterParam(
                new Param_Model(),
                "Analyzed model", // name
                "Model", // nickname
                "Model with calculated displacements");

            pManager.Register_VectorParam(
                "Translations",
                "Trans",
                "Translations (t) in global x-, y-, and z-direction " + uc.unitB +
                ". For all load-cases and elements. Path-structure: Loadcase/Element/{tx, ty, tz}.");

            pManager.Register_VectorParam(
                "Rotations",
                "Rot",
                "Rotations (r) about global x-, y-, and z-direction [rad]." +
                " For all load-cases and elements. Path-structure: Loadcase/Element/{rx, ry, rz}.");
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            UnitConversion uc = UnitsConversionFactory.Conv().m();

            double maxL = default_results_dist;
            DA.GetData(1, ref maxL);
            // maxL is entered in the display length unit and converted to the metre base before
            // the solver sees it.
            maxL = uc.toBase(maxL);

            int nRes = default_results_n;
            // nRes goes to the solver as given, without conversion.
            DA.GetData(2, ref nRes);

            // Retrieve input parameters
            Models.GH_Model gh_mdl = null;
            DA.GetData(0, ref gh_mdl);
            if (gh_mdl == null)
            {
                return;
            }

            // A single empty string as bli_ids is passed to BeamDisplacements.solve, together with
            // defMDL as the string "-1"; the component has no inputs for either value.
            List<string> bli_ids = new List<string> { string.Empty };
            int defMDL = -1;

            List<List<List<Vector3>>> trans;
            List<List<List<Vector3>>> rot;
            BeamDisplacements.solve(
                gh_mdl.Value,
                bli_ids,
                defMDL.ToString(),
                maxL,
                nRes,
                out trans, out rot);

            // An empty trans is reported as a model without calculated results. The error names
            // the iteration, and no outputs are set.
            if (trans.Count == 0)
            {
                this.AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Error,
                    string.Format("There are no calculated results available for model {0}. Did you forget to calculate the model?",
                        DA.Iteration));
                return;
            }

            // create data-tree with displacements and store them in output
            DataTree<Grasshopper.Kernel.Types.GH_Vector> GH_T = new DataTree<Grasshopper.Kernel.Types.GH_Vector>();
            DataTree<Grasshopper.Kernel.Types.GH_Vector> GH_R = new DataTree<Grasshopper.Kernel.Types.GH_Vector>();

            // Base path of this iteration, for example {0}; results go to {0;load case;element}.
            GH_Path path = DA.ParameterTargetPath(0);

            for (int i = 0; i < trans.Count; ++i)
            {
                GH_Path p_c = path.AppendElement(i);
                for (int j = 0; j < trans[i].Count; ++j)
                {
                    // The load-case level is kept even when there is only one load case, so load
                    // case 0 and element 2 give {0;0;2}.
                    GH_Path p = p_c.AppendElement(j);
                    foreach (Quadaria.Geometry.Vector3 t in trans[i][j])
                    {
                        // Each translation is converted from metres to the display unit and then
                        // into a Rhino vector.
                        GH_T.Add(
                            new Grasshopper.Kernel.Types.GH_Vector(
                                Quadaria.GHopper.Geometry.ToRhino.Convert(
                                    uc.toUnit(t))), p);
                    }

                    // rot is walked with its own counts. Rotations are not unit-converted,
                    // matching the [rad] label of output 2.
                    foreach (Quadaria.Geometry.Vector3 r in rot[i][j])
                    {
                        GH_R.Add(
                            new Grasshopper.Kernel.Types.GH_Vector(
                                Quadaria.GHopper.Geometry.ToRhino.Convert(r)), p);
                    }
                }
            }

            // The model is passed through to output 0 unchanged.
            DA.SetData(0, gh_mdl);
            DA.SetDataTree(1, GH_T);
            DA.SetDataTree(2, GH_R);
        }
    }
}
