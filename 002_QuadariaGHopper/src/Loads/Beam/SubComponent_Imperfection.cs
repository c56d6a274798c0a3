/*
 * Builds a geometric imperfection, an initial inclination psi0 and an initial curvature kappa0,
 * for beam and truss elements in the beam-loads component. registerEvaluationUnits declares the
 * two optional vector inputs with zero defaults and adds no orientation menu. SolveInstance reads
 * element IDs, a load-case string and both vectors, converts psi0 with the radian converter and
 * kappa0 with the rad_m converter into base units, and writes a single Imperfection load.
 */
namespace Quadaria.GHopper.Loads.Beam
{
    using System;
    using System.Collections.Generic;
    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Parameters;
    using Grasshopper.Kernel.Types;
    using Quadaria.Geometry;
    using Quadaria.GHopper.Geometry;
    using Quadaria.GHopper.Utilities;
    using Quadaria.GHopper.Utilities.UIWidgets;
    using Quadaria.Loads.Beam;
    using Quadaria.Properties;
    using Quadaria.Utilities;
    using Rhino.Geometry;

    ///
    /// The imperfection component for beams and trusses.
    ///
    public class SubComponent_Imperfection : SubComponent<Component_BeamLoads>
    {
        /// <summary>
        /// Zero vectors are used as the registered defaults, so an unwired input gives no
        /// inclination or curvature.
        /// </summary>
        private static readonly Vector3d default_psi = new Vector3d(0, 0, 0);
        private static readonly Vector3d default_kappa = new Vector3d(0, 0, 0);
        /// <summary>
        /// Turned into the string "0" to seed the load-case value in SolveInstance.
        /// </summary>
        private const int default_loadcase = 0;
        private const string default_beam_id = "";

        public SubComponent_Imperfection(Component_BeamLoads baseComponent) : base(baseComponent) { }

        public override string name() { return "Imperfection"; }
        public override string display_name() { return "Imperfection"; }

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            EvaluationUnit unit = new EvaluationUnit(
                name(),
                display_name(),
                "Defines geometric imperfections " +
                "(inclination, curvature) on beams and trusses.",
                Resources.Imperfection);
            mngr.RegisterUnit(unit);

            //Defining conversion units
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            // Only used for the unit labels in the descriptions below.
            UnitConversion lengthConversion = ucf.rad_m();
            UnitConversion angleConversion = ucf.rad();

            int inCounter = -1;

            unit.RegisterInputParam(
                new Param_Vector(),
                "Psi0",
                "psi0",
                $"Vector of initial inclinations of the element axis" +
                $"{angleConversion.unitB}about the local element axes.",
                GH_ParamAccess.item,
                new GH_Vector(default_psi));
            unit.Inputs[++inCounter].Parameter.Optional = true;

            unit.RegisterInputParam(
                new Param_Vector(),
                "kappa0",
                "kappa0",
                $"Vector of initial curvatures of the element axis " +
                $"{lengthConversion.unitB} about the local element axes.",
                GH_ParamAccess.item,
                new GH_Vector(default_kappa));
            unit.Inputs[++inCounter].Parameter.Optional = true;
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Blank;

            //Defining conversion units
            UnitConversion lengthConversion = UnitsConversionFactory.Conv().rad_m();


            // Indices run 0 element IDs, 1 load case, 2 psi0, 3 kappa0.
            int inCounter = -1;

            GHUtils.ReadGenericElemIDInputItem(++inCounter, DA, out List<String> elemIDs, out List<Guid> referenceGuids);

            // Seeded with "0" so a case string is present before GetData is called.
            GH_String gh_case = new GH_String(default_loadcase.ToString());
            DA.GetData(++inCounter, ref gh_case);

            // Starts as a new GH_Vector, and its Value is converted whether or not GetData
            // returned data.
            GH_Vector psi = new GH_Vector();
            DA.GetData(++inCounter, ref psi);
            // Inclination is converted from the display unit into base radians, like kappa0.
            Vector3 psi0 = UnitsConversionFactory.Conv().rad().toBase(psi.Value.Convert());

            GH_Vector kappa = new GH_Vector();
            DA.GetData(++inCounter, ref kappa);
            // Curvature goes through the rad_m converter into base units.
            Vector3 kappa0 = lengthConversion.toBase(kappa.Value.Convert());

            // No colour or orientation is passed, unlike the other beam loads.
            Imperfection imperfection = new Imperfection(elemIDs, referenceGuids, psi0, kappa0, gh_case.Value);


            // Output 0 receives a single item here, whereas the other beam loads write a list.
            DA.SetData(0, new GH_Load(imperfection));
        }
    }
}
