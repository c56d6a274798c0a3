/*
 * Grasshopper component that runs bidirectional evolutionary structural optimization on the shell
 * elements of a model. Five inputs are registered directly, and seven tuning inputs sit in a
 * collapsed Settings menu of a single evaluation unit. SolveInstance only goes on to the
 * calculation when that unit is present. SolveInstance_ reads every input, derives ER from the
 * target ratio, iteration count and ARmax when ER is negative, and hands everything to
 * BESOShell.solve. The solver's optimized model, model history, objective and volume histories and
 * info text are then wrapped as Grasshopper values and written to the five outputs in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.GHopper.Utilities;
using Quadaria.Utilities;
using Quadaria.CrossSections;

using Quadaria.GHopper.Models;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Quadaria.Models;
using Quadaria.Algorithms;
using Quadaria.Results;
using Quadaria.GHopper.Utilities.UIWidgets;
using System.Windows.Forms;

namespace Quadaria.GHopper.Algorithms
{
    /// <summary>
    /// Derives from GH_SwitcherComponent so the tuning inputs can be registered through an
    /// evaluation unit rather than in RegisterInputParams.
    /// </summary>
    public class Component_BESOShell : GH_SwitcherComponent
    {
        // Default Parameter-values
        static int default_loadcase = 0;
        static string default_beamId = String.Empty; //Default BeamID is to apply optimization to all beams
        /// <summary>
        /// Negative sentinel: SolveInstance_ replaces any ER below zero with a value derived from
        /// TargetRatio, MaxIter and ARmax.
        /// </summary>
        static double default_ER = -1.0;
        static double default_ARmax = 0.05;
        static int default_Nhist = 3;
        static double default_Conv = 0.01;
        static int default_MIter = 10;
        /// <summary>
        /// Negative by default, and SolveInstance_ passes it to the solver unchanged, so no
        /// substitute radius is computed in this component.
        /// </summary>
        static double default_Rmin = -1.0;
        static double default_Rexp = 1;
        static double default_KillThickFactor = 1e-5;

        // Constructor 
        public Component_BESOShell()

          : base("BESO for Shells (CyveBex)",
                "BESOShell",
                "Bidirectional Evolutionary Structural Optimization for shell structures.",
                CategoryName.name(), SubCategoryName.algorithms())
        { }

        /// <summary>
        /// Identifies the component in saved Grasshopper definitions; a different value would stop
        /// existing files from finding it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{E202D8E6-D196-4AC2-9F67-A2F12EF54F4E}");

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.BESODesignerShells;

        /// <summary>
        /// Registration order fixes the indices read in SolveInstance_: Model 0, ElemIds 1, LCases
        /// 2, TargetRatio 3, MaxIter 4. Apart from Model, TargetRatio is the only input that is
        /// neither optional nor given a default.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Register input parameters 
            pManager.AddParameter(new Models.Param_Model(), "Model", "Model", "Model to be optimized", GH_ParamAccess.item);
            pManager.AddTextParameter("Elem Ids", "ElemIds", "List of identifiers of shells that take part in cross section design. By default all are included.", GH_ParamAccess.list, default_beamId);
            pManager[1].Optional = true;
            // The default load-case list holds the single name "0", the string form of
            // default_loadcase.
            pManager.AddTextParameter("LCases", "LCases", "List of names of load-cases that are considered for BESO", GH_ParamAccess.list, default_loadcase.ToString());
            pManager[2].Optional = true;
            pManager.AddNumberParameter("Target mass ratio", "TargetRatio", "Target Ratio of remaining mass to initial mass of all elements that take part in the BESO (also inactive elements count).", GH_ParamAccess.item);
            pManager.AddIntegerParameter("MaxIter", "MaxIter", "Maximum number of iterations", GH_ParamAccess.item, default_MIter);
            pManager[4].Optional = true;
        }

        /// <summary>
        /// SolveInstance_ writes these by index in the same order: optimized model 0, model history
        /// 1, objective history 2, volume history 3, info 4.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Register output parameters 
            pManager.RegisterParam(new Models.Param_Model(), "Optimized Model", "Model", "Model after BESO.");
            pManager.RegisterParam(new Models.Param_Model(), "ModelHistory", "ModelHist", "History of model-evolution");
            pManager.Register_DoubleParam("CHistory", "CHist", "History of objective function values");
            pManager.Register_DoubleParam("VHistory", "VHist", "History of volume values");
            pManager.Register_StringParam("Info", "Info", "Information regarding the optimization process.");
        }

        /// <summary>
        /// The seven unit inputs come after the five base inputs, and SolveInstance_ reads them as
        /// indices 5 (ER) through 11 (KillThickFactor) in the order registered here. Inserting or
        /// reordering an input shifts every later index.
        /// </summary>
        protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
        {
            // Carries the same name, nickname, description and icon as the component itself.
            EvaluationUnit e0 = new EvaluationUnit(
                "BESO for Shells (CyveBex)",
                "BESOShell",
                "Bidirectional Evolutionary Structural Optimization for shell structures.",
                Properties.Resources.BESODesignerShells);

            mngr.RegisterUnit(e0);

            e0.RegisterInputParam(
                 param: new Grasshopper.Kernel.Parameters.Param_Number(),
                 name: "ER",
                 nickname: "ER",
                 description: "Evolutionary volume ratio: V(k+1) = V(k)*(1+-ER). If ER<0 (the default) then ER is set to (1-TargetRatio)/MaxIter+ARmax/2.",
                 access: GH_ParamAccess.item,
                 defValue: new Grasshopper.Kernel.Types.GH_Number(default_ER));
            // e0.Inputs follows registration order, so index 0 is the ER input just added; the
            // same pairing holds for indices 1 to 6 below.
            e0.Inputs[0].Parameter.Optional = true;

            e0.RegisterInputParam(
                param: new Grasshopper.Kernel.Parameters.Param_Number(),
                name: "ARmax",
                nickname: "ARmax",
                description: "Ratio between maximum number of elements to be added per step and all elements.",
                access: GH_ParamAccess.item,
                defValue: new Grasshopper.Kernel.Types.GH_Number(default_ARmax));
            e0.Inputs[1].Parameter.Optional = true;

            e0.RegisterInputParam(
                param: new Grasshopper.Kernel.Parameters.Param_Integer(),
                name: "Nhist",
                nickname: "Nhist",
                description: "Number of iterations between the steps which are used for calculating the convergence criteria.",
                access: GH_ParamAccess.item,
                defValue: new Grasshopper.Kernel.Types.GH_Integer(default_Nhist));
            e0.Inputs[2].Parameter.Optional = true;

            e0.RegisterInputParam(
                param: new Grasshopper.Kernel.Parameters.Param_Number(),
                name: "Conv",
                nickname: "Conv",
                description: "Relative change of the mass between two iterations Nhist cycles apart below which convergence is assumed.",
                access: GH_ParamAccess.item,
                defValue: new Grasshopper.Kernel.Types.GH_Number(default_Conv));
            e0.Inputs[3].Parameter.Optional = true;

            e0.RegisterInputParam(
                param: new Grasshopper.Kernel.Parameters.Param_Number(),
                name: "Rmin",
                nickname: "Rmin",
                description: "Radius of influence [m] for determining the element sensitivity. If Rmin<0 (the default) then Rmin is set to the characteristic element length which is calculated as (total Area/number of elements)^(0.5)*2.",
    access: GH_ParamAccess.item,
                defValue: new Grasshopper.Kernel.Types.GH_Number(default_Rmin));
            e0.Inputs[4].Parameter.Optional = true;

            e0.RegisterInputParam(
                param: new Grasshopper.Kernel.Parameters.Param_Number(),
                name: "Rexp",
                nickname: "Rexp",
                description: "Exponent for weighting the distance from nodes to element centers for the calculation of sensitivities.",
                access: GH_ParamAccess.item,
                defValue: new Grasshopper.Kernel.Types.GH_Number(default_Rexp));
            e0.Inputs[5].Parameter.Optional = true;

            e0.RegisterInputParam(
                param: new Grasshopper.Kernel.Parameters.Param_Number(),
                name: "KillThickFactor",
                nickname: "KillThickFac",
                description: "Factor for shell thickness used for soft kill of shell elements.",
                access: GH_ParamAccess.item,
                defValue: new Grasshopper.Kernel.Types.GH_Number(default_KillThickFactor));
            e0.Inputs[6].Parameter.Optional = true;

            // Groups all seven unit inputs under a Settings menu that starts collapsed, so the
            // tuning parameters stay hidden until the menu is expanded.
            GH_ExtendableMenu menuSettings = new GH_ExtendableMenu(0, "menu_settings") { Name = "Settings" };
            menuSettings.Collapse();
            e0.AddMenu(menuSettings);
            menuSettings.RegisterInputPlug(e0.Inputs[0]);
            menuSettings.RegisterInputPlug(e0.Inputs[1]);
            menuSettings.RegisterInputPlug(e0.Inputs[2]);
            menuSettings.RegisterInputPlug(e0.Inputs[3]);
            menuSettings.RegisterInputPlug(e0.Inputs[4]);
            menuSettings.RegisterInputPlug(e0.Inputs[5]);
            menuSettings.RegisterInputPlug(e0.Inputs[6]);
        }

        /// <summary>
        /// The switcher passes in the active evaluation unit. The calculation only runs when a unit
        /// exists; otherwise an error asks for the newer component and no outputs are set.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
        {
            if (unit != null)
                SolveInstance_(DA);
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "For this component a newer version is available. Please use that. Outdated Quadaria-components may show strange behavior.");
        }

        /// <summary>
        /// A missing model, or one that fails fitForCalculation, ends the call before any other
        /// input is read and leaves all outputs unset.
        /// </summary>
        protected void SolveInstance_(IGH_DataAccess DA)
        {
            // take data from input-parameters
            GH_Model modelStruct = null;
            if (!DA.GetData(0, ref modelStruct)) return;
            Quadaria.Models.Model model = modelStruct.Value;
            if (!model.fitForCalculation())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, model.fitForCalculationMsg());
                return;
            }

            // Creates a list of ElementIds with ElementIds 
            // which the user creates as GH_Strings into Quadaria.
            List<GH_String> elemIds = new List<GH_String>();
            DA.GetDataList(1, elemIds);
            // FromGH.Values unwraps the GH_String items into the plain id list that the solver
            // receives as beamIds.
            List<string> beamIds = FromGH.Values(elemIds);

            // Seeded with the default load-case name "0" before the input is read.
            List<GH_String> lcases = new List<GH_String> { new GH_String(default_loadcase.ToString()) };
            DA.GetDataList(2, lcases);
            List<string> lcases_str = FromGH.Values(lcases);

            // Create a GH-number and store input plug target ratio of mass into it.
            GH_Number targetRatio = new GH_Number();
            // TargetRatio has no default, so the value read here feeds both the solver's target
            // and the ER formula below.
            DA.GetData(3, ref targetRatio);

            // create a GH-Integer and store input plug MaxIter into it. Set a default MaxIter if no input is given.
            GH_Integer max_iters = new GH_Integer(default_MIter);
            DA.GetData(4, ref max_iters);

            // create a GH-Number and store input plug ARmax into it. Set a default ARmax if no input is given.
            GH_Number ARmax = new GH_Number(default_ARmax);
            // ARmax (index 6) is read before ER (index 5) because the ER formula needs it.
            DA.GetData(6, ref ARmax);

            // Header of the info text. It gains an ER line here only when ER is derived, and it is
            // passed by reference to the solver, which may append more.
            string info = "The following BESO parameters were calculated:";
            GH_Number ER = new GH_Number(default_ER);
            DA.GetData(5, ref ER);
            double erd = ER.Value;
            // A negative ER is replaced by (1 - TargetRatio) / MaxIter + ARmax / 2. For example,
            // TargetRatio 0.5, MaxIter 10 and ARmax 0.05 give 0.05 + 0.025 = 0.075. The division
            // is floating point because 1 - TargetRatio is a double.
            if (erd < 0)
            {
                erd = (1-targetRatio.Value) / max_iters.Value + ARmax.Value/2;
                info = info+"\nER = "+erd.ToString();
            }

            GH_Integer nhist = new GH_Integer(default_Nhist);
            DA.GetData(7, ref nhist);

            GH_Number conv = new GH_Number(default_Conv);
            DA.GetData(8, ref conv);

            // Rmin and its negative default go to the solver unchanged; unlike ER, no substitute
            // is computed here.
            GH_Number rmin = new GH_Number(default_Rmin);
            DA.GetData(9, ref rmin);

            GH_Number rexp = new GH_Number(default_Rexp);
            DA.GetData(10, ref rexp);

            GH_Number killthickfactor = new GH_Number(default_KillThickFactor);
            DA.GetData(11, ref killthickfactor);


            // calculation
            List<Quadaria.Models.Model> models;
            List<double> c_hist;
            List<double> v_hist;
            // Any exception from the solver is reported as an error message, and the method
            // returns without setting outputs.
            try
            {
                // model is both the input and the out target, so after this call it refers to the
                // optimized model; info comes back with whatever the solver added.
                BESOShell.solve(
                    model,
                    beamIds,
                    max_iters.Value,
                    targetRatio.Value,
                    erd,
                    ARmax.Value,
                    nhist.Value,
                    conv.Value,
                    rmin.Value,
                    rexp.Value,
                    killthickfactor.Value,
                    lcases_str,
                    ref info, out model, out models, out c_hist, out v_hist);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                return;
            }

            // create output
            List<GH_Model> models_gh = new List<GH_Model>();
            foreach (var m in models)
                models_gh.Add(new GH_Model(m));

            List<GH_Number> c_hist_gh = new List<GH_Number>();
            foreach(var c in c_hist)
                c_hist_gh.Add( new GH_Number(c));

            List<GH_Number> v_hist_gh = new List<GH_Number>();
            foreach (var v in v_hist)
                v_hist_gh.Add(new GH_Number(v));

            DA.SetData(0, new GH_Model(model));
            DA.SetDataList(1, models_gh);
            DA.SetDataList(2, c_hist_gh);
            DA.SetDataList(3, v_hist_gh);
            DA.SetData(4, new GH_String(info));
        }
    }
}
