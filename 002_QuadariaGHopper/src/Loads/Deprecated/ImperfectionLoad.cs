/*
 * Turns user inputs into an Imperfection load wrapped in a GH_Load, in two ways: as a standalone
 * Grasshopper component and as a subcomponent for a switcher component. Both read the same four
 * inputs by index: an inclination vector psi0, a curvature vector kappa0, a beam identifier and a
 * loadcase number. psi0 is only passed through ToSynoRo.Convert, while kappa0 also goes through
 * the length conversion's toBase, and the integer loadcase is turned into a string. An unconnected
 * beam identifier or loadcase falls back to the static defaults, an empty string and 0.
 */
using System;
using System.Drawing;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.Loads;
using Quadaria.Loads.Beam;
using Quadaria.Utilities;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using GH_IO;
using Quadaria.GHopper.Utilities;
using Quadaria.Elements;
using Quadaria.Results;
using Quadaria.GHopper.Utilities.UIWidgets;
using Grasshopper.GUI.Gradient;

namespace Quadaria.GHopper.Loads.Deprecated
{
    public class Component_ImperfectionLoad_0_OBSOLETE : GH_Component
    {
        public Component_ImperfectionLoad_0_OBSOLETE()
          : base("Imperfection-Load (CyveBex)",
                 "Imperfection",
                 "Defines geometric imperfections (inclination, curvature) on beams and trusses.",
                 Quadaria.GHopper.Utilities.CategoryName.name(),
                 Quadaria.GHopper.Utilities.SubCategoryName.load()) {
        }

        public override Guid ComponentGuid => new Guid("{9DD2E0ED-78BB-4361-A09B-DCAA83992EF0}");
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override Bitmap Icon => Quadaria.Properties.Resources.Imperfection;

        /// <summary>
        /// Shared by every instance. It is used as the LCase default at registration and as the
        /// fallback value when SolveInstance gets no loadcase.
        /// </summary>
        static int default_loadcase = 0;
        /// <summary>
        /// When no BeamId is supplied, this empty identifier is what Imperfection receives.
        /// </summary>
        static string default_beam_id = string.Empty;

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            // Here uc only supplies the unit label in the kappa0 description; the conversion
            // itself happens in SolveInstance.
            UnitConversion uc = UnitsConversionFactory.Conv().m();
            // Registration order fixes the input indices 0 to 3 that SolveInstance reads, so
            // reordering these calls means changing the GetData indices too.
            pManager.AddVectorParameter("psi0", "psi0",
                                        "Vector of initial inclinations of the element axis [] about the local element axes.",
                                        GH_ParamAccess.item);
            // Params.Input[0] is the parameter just added, so each Optional line must directly
            // follow its own Add call.
            this.Params.Input[0].Optional = true;

            pManager.AddVectorParameter("kappa0", "kappa0",
                                        "Vector of initial curvatures of the element axis " + uc.unitB + " about the local element axes.",
                                        GH_ParamAccess.item);
            this.Params.Input[1].Optional = true;

            pManager.AddTextParameter("Beam Identifier", "BeamId",
                                      "Identifier of beams on which the load is to be applied.",
                                      GH_ParamAccess.item);
            this.Params.Input[2].Optional = true;

            pManager.AddIntegerParameter("LCase", "LCase",
                                         "Number of loadcase",
                                         GH_ParamAccess.item, default_loadcase);
            this.Params.Input[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.RegisterParam(new Param_Load(), "Imperfection", "Imp",
                                   "Geometric imperfections of beams or trusses.");
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            UnitConversion uc = UnitsConversionFactory.Conv().m();

            // If psi0 is unconnected, GetData leaves this freshly constructed GH_Vector in place
            // and its value is used.
            GH_Vector psi0 = new GH_Vector();
            DA.GetData(0, ref psi0);
            // psi0 gets no toBase step, unlike kappa0; its input description shows an empty unit.
            Vector3 psi0_vec = ToSynoRo.Convert(psi0.Value);

            GH_Vector kappa0 = new GH_Vector();
            DA.GetData(1, ref kappa0);
            // The vector is first converted to the model's vector type, then rescaled by toBase of
            // the m() conversion.
            Vector3 kappa0_vec = uc.toBase(ToSynoRo.Convert(kappa0.Value));

            GH_String beam_id = new GH_String(default_beam_id);

            DA.GetData(2, ref beam_id);

            GH_Integer lcase = new GH_Integer(default_loadcase);

            DA.GetData(3, ref lcase);

            // The loadcase travels as text: an input of 3 becomes "3".
            Imperfection impf = new Imperfection(beam_id.Value, psi0_vec, kappa0_vec, lcase.Value.ToString());

            DA.SetData(0,
                       new GH_Load(impf));
        }
    }

    // Imperfection Loads beams ======================
    public class SubComponent_Imperfection_Depr_3 : SubComponent
    {
        /// <summary>
        /// Same defaults as the standalone component; here they are also registered as the
        /// parameters' default values.
        /// </summary>
        static int default_loadcase = 0;
        static string default_beam_id = string.Empty;
        /// <summary>
        /// Zero vectors registered below as the default values of the psi0 and kappa0 inputs.
        /// </summary>
        static Vector3d default_psi = new Vector3d(0, 0, 0);
        static Vector3d default_kappa = new Vector3d(0, 0, 0);

        /// <summary>
        /// The switcher matches the active unit's Name against this string, so it has to differ
        /// from the names of sibling subcomponents.
        /// </summary>
        public override string name() {
            return "Imperfection";
        }

        public override string display_name() {
            return "Imperfection";
        }

        /// <summary>
        /// Creates one evaluation unit and adds four optional inputs whose indices 0 to 3 match the
        /// GetData calls in SolveInstance.
        /// </summary>
        public override void registerEvaluationUnits(EvaluationUnitManager mngr) {
            // Evaluation unit
            EvaluationUnit unit = new EvaluationUnit(name(),
                                                     display_name(),
                                                     "Defines geometric imperfections (inclination, curvature) on beams and trusses.",
                                                     null);
            mngr.RegisterUnit(unit);
            unit.Icon = Quadaria.Properties.Resources.Imperfection;
            UnitConversion uc = UnitsConversionFactory.Conv().m();
            unit.RegisterInputParam(new Param_Vector(),
                                    "psi0", "psi0",
                                    "Vector of initial inclinations of the element axis [] about the local element axes.",
                                    GH_ParamAccess.item,
                                    new GH_Vector(default_psi));
            unit.Inputs[0].Parameter.Optional = true;
            unit.RegisterInputParam(new Param_Vector(),
                                    "kappa0", "kappa0",
                                    "Vector of initial curvatures of the element axis 1/" + uc.unitB + " about the local element axes.",
                                    GH_ParamAccess.item,
                                    new GH_Vector(default_kappa));
            unit.Inputs[1].Parameter.Optional = true;

            unit.RegisterInputParam(new Param_String(),
                                    "Beam Identifier", "BeamId",
                                    "Identifier of beams on which the load is to be applied.",
                                    GH_ParamAccess.item,
                                    new GH_String(default_beam_id));
            unit.Inputs[2].Parameter.Optional = true;

            unit.RegisterInputParam(new Param_Integer(),
                                    "LCase", "LCase", "Number of loadcase",
                                    GH_ParamAccess.item, new GH_Integer(default_loadcase));
            unit.Inputs[3].Parameter.Optional = true;
        }

        public override void SolveInstance(IGH_DataAccess DA,
                                           out string msg,
                                           out GH_RuntimeMessageLevel level) {
            // An empty msg tells the switcher there is nothing to report. The Warning level only
            // matters when a message is set, which this method never does.
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Warning;

            UnitConversion uc = UnitsConversionFactory.Conv().m();

            GH_Vector psi0 = new GH_Vector();
            DA.GetData(0, ref psi0);
            Vector3 psi0_vec = ToSynoRo.Convert(psi0.Value);

            GH_Vector kappa0 = new GH_Vector();
            DA.GetData(1, ref kappa0);
            Vector3 kappa0_vec = uc.toBase(ToSynoRo.Convert(kappa0.Value));

            GH_String beam_id = new GH_String(default_beam_id);

            DA.GetData(2, ref beam_id);

            GH_Integer lcase = new GH_Integer(default_loadcase);

            DA.GetData(3, ref lcase);

            // Builds the load exactly as the standalone component does; output 0 is the switcher's
            // Load output.
            Imperfection impf = new Imperfection(beam_id.Value, psi0_vec, kappa0_vec, lcase.Value.ToString());
            DA.SetData(0,
                       new GH_Load(impf));
        }
    }
}
