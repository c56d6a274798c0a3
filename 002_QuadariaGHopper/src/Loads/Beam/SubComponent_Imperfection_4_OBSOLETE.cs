/*
 * Defines a geometric imperfection on beams and trusses: initial inclinations psi0 and initial
 * curvatures kappa0 about the local element axes. registerEvaluationUnits declares four optional
 * inputs with defaults: psi0, kappa0, beam ids and load case. SolveInstance reads them at fixed
 * indices 0 to 3, converts psi0 with the rad conversion and kappa0 with the rad/m conversion into
 * base units, and outputs one Imperfection wrapped as GH_Load.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Loads;
using Quadaria.GHopper.Utilities.UIWidgets;
using Rhino.Geometry;
using Quadaria.Loads.Beam;

namespace Quadaria.GHopper.Loads.Beam
{
    public class SubComponent_Imperfection_4_OBSOLETE : SubComponent
    {
        /// <summary>
        /// The load case defaults to the string "0" in both registration and SolveInstance.
        /// </summary>
        private static int default_loadcase = 0;
        private static string default_beam_id = string.Empty;
        /// <summary>
        /// The zero default vectors mean no inclination and no curvature when the inputs are left
        /// unconnected.
        /// </summary>
        private static Vector3d default_psi = new Vector3d();
        private static Vector3d default_kappa = new Vector3d();

        public override string name()
        {
            return "Imperfection";
        }

        public override string display_name()
        {
            return "Imperfection";
        }

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            var unit = new EvaluationUnit(name(), display_name(), "Defines geometric imperfections (inclination, curvature) on beams and trusses.")
            {
                Icon = Properties.Resources.Imperfection,
            };

            mngr.RegisterUnit(unit);

            Quadaria.Utilities.UnitsConversionFactory conv = Quadaria.Utilities.UnitsConversionFactory.Conv();
            // c2, in rad/m, labels the curvature input and c1, in rad, labels the inclination
            // input.
            Quadaria.Utilities.UnitConversion c2 = conv.rad_m();
            Quadaria.Utilities.UnitConversion c1 = conv.rad();

            unit.RegisterInputParam(
                                   new Param_Vector(),
                                   "psi0",
                                   "psi0",
                                   "Vector of initial inclinations of the element axis" + c1.unitB + "about the local element axes."
                                   , GH_ParamAccess.item, new GH_Vector(default_psi));
            // Inputs are addressed by fixed indices 0 to 3, so SolveInstance must read them with
            // the same numbers.
            unit.Inputs[0].Parameter.Optional = true;

            unit.RegisterInputParam(
                                   new Param_Vector(),
                                   "kappa0",
                                   "kappa0",
                                   "Vector of initial curvatures of the element axis " + c2.unitB + " about the local element axes."
                                   , GH_ParamAccess.item, new GH_Vector(default_kappa));
            unit.Inputs[1].Parameter.Optional = true;

            unit.RegisterInputParam(
                      new Param_String(),
                      "Beam Identifiers",
                      "BeamIds",
                      "Identifiers of beams on which the load is to be applied.",
                      GH_ParamAccess.list, new GH_String(default_beam_id));
            unit.Inputs[2].Parameter.Optional = true;

            unit.RegisterInputParam(
          new Param_String(),
          "LCase",
          "LCase",
          "Name of load-case",
          GH_ParamAccess.item,
          new GH_String(default_loadcase.ToString()));
            unit.Inputs[3].Parameter.Optional = true;
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            msg = "";
            level = GH_RuntimeMessageLevel.Blank;

            // rad_m is used for curvature, rad for the inclination psi0.
            Quadaria.Utilities.UnitConversion radConv = Quadaria.Utilities.UnitsConversionFactory.Conv().rad_m();

            // Get start rotation inputs ////////////////

            var psi0_ = new GH_Vector();
            // When unconnected, the registered zero default applies. The value is then converted
            // from rad display units to base units.
            DA.GetData(0, ref psi0_);
            Quadaria.Geometry.Vector3 psi0 = Quadaria.Utilities.UnitsConversionFactory.Conv().rad().toBase(ToSynoRo.Convert(psi0_.Value));

            // Get curve rotation ///////////////////////

            var kappa0_ = new GH_Vector();
            DA.GetData(1, ref kappa0_);
            // Curvature per length uses the rad/m conversion held in radConv.
            Quadaria.Geometry.Vector3 kappa0 = radConv.toBase(ToSynoRo.Convert(kappa0_.Value));

            // Get load-applicatioin target /////////////

            var elementIds = new List<GH_String>();
            DA.GetDataList(2, elementIds);
            // Turns the wrapped strings into the plain name list passed to the load.
            var elementNames = FromGH.Values(elementIds);

            // Pre-filled with "0", so the name stays "0" when no value is read.
            var loadcase = new GH_String(default_loadcase.ToString());
            DA.GetData(3, ref loadcase);

            ////  Construct the load          /////////////
            var res = new Imperfection(elementNames, psi0, kappa0, loadcase.Value);
            // Always a single load, unlike the list outputs of the other units.
            DA.SetData(0, new GH_Load(res));
        }
    }
}
