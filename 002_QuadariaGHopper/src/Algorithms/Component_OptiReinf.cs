/*
 * Designs shell reinforcement as a Grasshopper switcher component. It reads a model, optional
 * element and group identifiers, a target utilization, and two material safety factors that belong
 * to the single evaluation unit and sit in a collapsed Settings menu. These values go to
 * OptiReinf.solve. SolveInstance hands the work to SolveInstance_ only when an evaluation unit is
 * passed in. The outputs are the model with optimized reinforcement, the solver's message text,
 * the reinforcement mass, and per-load-case maximum displacement and elastic-energy change, each
 * converted into the unit shown in its label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Quadaria.Utilities;
using Quadaria.Models;
using Quadaria.Materials;
using Quadaria.GHopper.Models;
using SynoRo.Utilities;

using Quadaria.Algorithms;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Grasshopper.GUI.Canvas.Snapping;

namespace Quadaria.GHopper.Algorithms
{
    public class Component_OptiReinf : GH_SwitcherComponent
    {
        #region default parameter values
        /// <summary>
        /// Becomes the single entry of elemIds when the ElemIds input yields no strings, so the
        /// solver never receives an empty element list.
        /// </summary>
        private static string default_elemId = string.Empty;
        private static double default_target_util = 1.0;
        /// <summary>
        /// These factors are also given to the unit inputs as their default data, so an unconnected
        /// unit input and a failed read yield the same value.
        /// </summary>
        private static double default_gammaMc = 1.5;
        private static double default_gammaMs = 1.15;
        #endregion

        public Component_OptiReinf()
          : base("Optimize Reinforcement (CyveBex)", "OptiReinf",
              "Selects optimum reinforcement for shells according to the approach" +
              " proposed by Marti (see Marti, P., Dimensioning and detailing, in IABSE Colloquium Report, Vol 62, Stuttgart, Germany, 1991, pp. 411-443).",
              CategoryName.name(), SubCategoryName.algorithms()) 
        {
            Hidden = true;
        }

        public override Guid ComponentGuid => new Guid("{1FBB56F5-0D33-471A-86EA-D9597070BCD2}");

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Quadaria.Properties.Resources.OptimizeReinforcement;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            UnitsConversionFactory UCF = UnitsConversionFactory.Conv();

            pManager.AddParameter(new Param_Model(), "Model", "Model", "Model for which to optimize the reinforcement.", GH_ParamAccess.item);
            // The input is generic rather than text so that any data can be wired in.
            // SolveInstance_ turns it into strings with GHUtils.readStrings, which reports values
            // it cannot convert.
            pManager.AddGenericParameter("Elem Identifiers", "ElemIds", "List of identifiers of single elements that take part in cross section design. By default the whole structure is included.", GH_ParamAccess.list);
            // Each Optional flag is set right after its AddParameter call, so Params.Input[i]
            // refers to the parameter just registered.
            Params.Input[1].Optional = true;
            pManager.AddTextParameter("Group Identifiers", "GroupIds", "List of identifiers of groups of elements that take part in cross section design and shall have uniform cross section. You can use the names of element sets and regular expressions for defining groups.", GH_ParamAccess.list);
            Params.Input[2].Optional = true;
            pManager.AddNumberParameter("Maximum utilization", "MaxUtil", "Target value of the element utilization. '1.0' means full utilization.", GH_ParamAccess.item, default_target_util);
            Params.Input[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            UnitsConversionFactory UCF = UnitsConversionFactory.Conv();
            pManager.RegisterParam(new Param_Model(), "Model with optimized reinforcement", "Model", "Model with optimized reinforcement");
            pManager.Register_StringParam("Info", "Info", "Information regarding the reinforcement design process");
            pManager.Register_DoubleParam("Mass " + UCF.kg().unitB, "Mass", "Mass of reinforcement in " + UCF.kg().unitB);
            pManager.Register_DoubleParam("Maximum displacement " + UCF.cm().unitB, "Disp", "Maximum displacement " + UCF.cm().unitB+ " of each load-case of the model at end-points and mid-points of elements");
            pManager.Register_DoubleParam("Elastic Energy Change " + UCF.kNm().unitB, "DEnergy", "Change of the internal elastic energy " + UCF.kNm().unitB + " of each load-cases of the model computed as the scalar product of external nodal loads and nodal displacements.");
        }

        protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
        {
            EvaluationUnit unit = new EvaluationUnit(
                 "Optimize Cross Section",
                 "OptiCroSec",
                 "Selects optimum cross sections for beams and shells in the model using EC3.",
                 Quadaria.Properties.Resources.OptimizeReinforcement);

            mngr.RegisterUnit(unit);

            unit.RegisterInputParam(
              new Param_Number(),
              "gammaMc",
              "gammaMc",
              "Material safety factor for the compressive concrete strength.",
              GH_ParamAccess.item,
              new GH_Number(default_gammaMc)
            );
            // Marked optional with default data, so the unit can solve with 1.5 and 1.15 when
            // nothing is connected.
            unit.Inputs[0].Parameter.Optional = true;

            unit.RegisterInputParam(
              new Param_Number(),
              "gammaMs",
              "gammaMs",
              "Material safety factor for the reinforcement steel.",
              GH_ParamAccess.item,
              new GH_Number(default_gammaMs)
            );
            unit.Inputs[1].Parameter.Optional = true;

            GH_ExtendableMenu menu = new GH_ExtendableMenu(0, "menu_settings")
            {
                Name = "Settings",
            };
            // The menu starts collapsed, and registering the two unit inputs as its plugs places
            // gammaMc and gammaMs inside it.
            menu.Collapse();
            unit.AddMenu(menu);

            menu.RegisterInputPlug(unit.Inputs[0]);
            menu.RegisterInputPlug(unit.Inputs[1]);

        }



        protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
        {
            // A null unit leads to no computation, and the outputs stay empty.
            if (unit != null)
              SolveInstance_(DA);
        }
        protected void SolveInstance_(IGH_DataAccess DA)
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
                // As in the ThII component, an unfit model is reported as a warning and the solve
                // stops.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ghmodel.Value.fitForCalculationMsg());
                return;
            }

            string msg;

            double target_util = default_target_util;
            // Keeps the local default when GetData returns false.
            DA.GetData(3, ref target_util);

            List<string> elemIds = new List<string>();
            List<IGH_Goo> elemIdsGH = new List<IGH_Goo>();
            DA.GetDataList(1, elemIdsGH);
            // readStrings reports conversion problems through msg. Any non-empty msg aborts with
            // an error before the solver runs.
            GHUtils.readStrings(elemIdsGH, out elemIds, out msg);
            if (msg != string.Empty)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
                return;
            }
            // Without this fallback an unconnected ElemIds input would give an empty list; the
            // single default entry goes to the solver instead.
            if (elemIds.Count == 0)
                elemIds.Add(default_elemId);
          
            List<string> groupIds = new List<string>();
            List<IGH_Goo> groupIdsGH = new List<IGH_Goo>();
            DA.GetDataList(2, groupIdsGH);
            // Group identifiers have no fallback, so an empty list is passed to the solver as it
            // is. msg is reused and checked again here.
            GHUtils.readStrings(groupIdsGH, out groupIds, out msg);
            if (msg != string.Empty)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
                return;
            }

            double gammaMc = default_gammaMc;
            // Indices 4 and 5 are read for gammaMc and gammaMs, the two unit inputs, which come
            // after the four main inputs.
            DA.GetData(4, ref gammaMc);

            double gammaMs = default_gammaMs;
            DA.GetData(5, ref gammaMs);

            List<double> disp;
            List<double> energy;
            double reinforceMass;

            Quadaria.Models.Model opti_model;

            try
            {
                // msg is reassigned by the solver, replacing the empty result left by readStrings.
                OptiReinf.solve(model, target_util, elemIds, groupIds, gammaMc, gammaMs,
                  out disp, out energy, out msg, out reinforceMass, out opti_model);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                return;
            }

            // The same msg is raised as a warning and also written to the Info output, so Info is
            // empty whenever the solver reports nothing.
            if (msg != string.Empty)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, msg);

            UnitsConversionFactory UCF = UnitsConversionFactory.Conv();
            

            DA.SetData(0, new GH_Model(opti_model));
            DA.SetData(1, msg);
            // The mass is a single value, while the displacement and energy outputs hold one value
            // per load case.
            DA.SetData(2, UCF.kg().toUnit(reinforceMass));
            DA.SetDataList(3, UCF.cm().toUnit(disp));
            DA.SetDataList(4, UCF.kNm().toUnit(energy));
        }
    }
}
