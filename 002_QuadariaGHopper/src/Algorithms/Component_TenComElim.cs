/*
 * Runs the tension/compression elimination of TenComEliminator.solve as a Grasshopper component.
 * It reads the model, an iteration cap, the identifiers of the participating beams, the name of
 * one load case, and a flag that chooses whether compression members survive. It checks the
 * license and the model's fitness before running the solver. It outputs the maximum displacement,
 * converted from metres into the cm() unit, the resulting model, and one active flag per element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Quadaria.Utilities;
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Algorithms;
using Quadaria.Geometry;
using SynoRo.Utilities;

using GH_IO.Serialization;
using Quadaria.Loads;

namespace Quadaria.GHopper.Algorithms
{
    public class Component_TenComElim : GH_Component
    {
        #region default parameter values
        /// <summary>
        /// Registered as the BeamIds default, so an unconnected input yields a list holding this
        /// single entry rather than an empty list.
        /// </summary>
        readonly static string default_beamId = String.Empty;
        const int default_max_iter = 20;
        /// <summary>
        /// The load case is referenced by name, so this integer default becomes the text "0" at
        /// registration and again in SolveInstance.
        /// </summary>
        readonly static int default_lc_num = 0;
        /// <summary>
        /// SolveInstance pre-fills the flag with this constant. Registration uses the literal true,
        /// which has the same value.
        /// </summary>
        const bool default_compr_survives = true;
        #endregion

        public Component_TenComElim()
          : base("Tension/Compression Eliminator (CyveBex)", "TenComElim",
              "Removes elements under axial tension or compression." +
              " By default compression members will be removed.",
              CategoryName.name(), SubCategoryName.algorithms()) 
        {
            Hidden = true;
        }

        public override Guid ComponentGuid => new Guid("{72A5334B-C9FC-4C01-89D6-B6724828BB98}");

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Quadaria.Properties.Resources.RemoveByNormalForce;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(
                new Param_Model(),
                "Model",
                "Model",
                "Model for which to eliminate tension/compression members.",
                GH_ParamAccess.item);

            pManager.AddIntegerParameter(
                "Maximum iterations",
                "MaxIter",
                "Maximum number of iterations",
                GH_ParamAccess.item,
                default_max_iter);

            pManager.AddTextParameter(
                "Beam identifiers",
                "BeamIds",
                "List of identifiers/indexes of beams that take part in the elimination process. By default the whole structure is included.",
                GH_ParamAccess.list,
                default_beamId);

            pManager.AddTextParameter(
                "Load case to consider",
                "LC",
                "Name of load case to consider.",
                 GH_ParamAccess.item,
                 default_lc_num.ToString()
                );

            pManager.AddBooleanParameter(
                "Compression elements only",
                "Compr",
                "True (default) if only compression members shall survive.",
                 GH_ParamAccess.item,
                 true);

            // All inputs except the model are optional, so either the registered defaults or the
            // values pre-filled in SolveInstance apply when nothing is connected.
            Params.Input[1].Optional = true;
            Params.Input[2].Optional = true;
            Params.Input[3].Optional = true;
            Params.Input[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            UnitsConversionFactory UCF = UnitsConversionFactory.Conv();

            // Output order here is displacement, then model, then flags, unlike the analysis
            // components, which output the model first. SolveInstance writes to the indices 0, 1
            // and 2 in this same order.
            pManager.Register_DoubleParam(
                "Maximum displacement", 
                "Max.disp", 
                "Maximum displacement " + UCF.cm().unitB + " of the model after elimination process.");

            pManager.RegisterParam(new Param_Model(), "Optimized model", "Model", "Model after process");

            pManager.Register_BooleanParam(
                "Element is active",
                "Is active",
                "List of boolean values corresponding to each element in the model. True if the element is active.");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Model ghmodel = null;

            if (!DA.GetData(0, ref ghmodel))
                return;

            Quadaria.Models.Model model = ghmodel.Value;

            string license_msg;
            if (!Quadaria.Licenses.License.license_is_valid(model, out license_msg))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, license_msg);
                return;
            }

            if (!model.fitForCalculation())
            {
                // An unfit model is reported as a warning, and the elimination does not run.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ghmodel.Value.fitForCalculationMsg());
                return;
            }

            // Inputs are read only after the license and fitness checks have passed. Values that
            // are not supplied keep their pre-filled defaults.
            GH_Integer _max_iter = new GH_Integer(default_max_iter);
            DA.GetData(1, ref _max_iter);

            List<GH_String> _beamIds = new List<GH_String>();
            DA.GetDataList(2, _beamIds);

            GH_String _lc_num = new GH_String(default_lc_num.ToString());
            DA.GetData(3, ref _lc_num);

            bool _compr_survives = default_compr_survives;
            DA.GetData(4, ref _compr_survives);

            // FromGH.Values unwraps the GH_String items into the plain strings that the solver
            // takes.
            List<string> beamIds = FromGH.Values(_beamIds);
            
            List<bool> is_active;

            // The solver returns this value in metres, and it is converted with cm() before
            // output.
            double max_disp; // [m]

            // Receives the model produced by the solver; the input model is passed in unchanged as
            // an argument and is not reassigned.
            Quadaria.Models.Model dose_model;

            try
            {
                TenComEliminator.solve(
                  model,
                  _max_iter.Value,
                  beamIds,
                  _lc_num.Value,
                  _compr_survives,
                  out max_disp,
                  out is_active,
                  out dose_model);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                return;
            }

            UnitsConversionFactory UCF = UnitsConversionFactory.Conv();
          
            DA.SetData(0, UCF.cm().toUnit(max_disp));
            DA.SetData(1, new GH_Model(dose_model));
            // is_active is published as a list, matching the output's description of one boolean
            // per model element.
            DA.SetDataList(2, is_active);
        }
    }
}
