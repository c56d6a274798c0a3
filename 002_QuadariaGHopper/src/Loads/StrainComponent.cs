/*
 * Two switcher subcomponents turn a scalar input into an element load: one builds a StrainLoad
 * from an initial axial strain, the other a TemperatureLoad from a temperature change. Each
 * registers a required number, an optional list of element identifiers and an optional loadcase.
 * Each converts the number with its own unit conversion (mystrain or dT) and writes the load to
 * output 0. When the number is missing, SolveInstance returns with no output and an empty message,
 * so the switcher reports nothing.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Loads
{
    // strain loads ========================================================
    public class SubComponent_Strain_Depr_4 : SubComponent
    {
        /// <summary>
        /// Loadcase 0 and an empty identifier are the registered defaults of the optional inputs,
        /// and the loadcase default is also the fallback in SolveInstance.
        /// </summary>
        static int default_loadcase = 0;
        static string default_beam_id = string.Empty;

        public override string name() {
            return "InitialStrain";
        }

        public override string display_name() {
            return "InitialStrain";
        }

        public override void registerEvaluationUnits(EvaluationUnitManager mngr) {
            // evaluation unit
            EvaluationUnit unit
                = new EvaluationUnit(name(),
                                     display_name(),
                                     "Sets strain loads on elements.",
                                     null);
            mngr.RegisterUnit(unit);
            unit.Icon = Quadaria.Properties.Resources.PreTen;
            // The same mystrain conversion labels the input here and converts its value in
            // SolveInstance, so the two must stay in step.
            UnitConversion uc = UnitsConversionFactory.Conv().mystrain();
            // This input has no default and is not optional, so an unconnected Eps0 leaves the
            // component without output.
            unit.RegisterInputParam(new Param_Number(),
                                    "Eps0", "Eps0",
                                    "Initial axial strain " + uc.unitB + " imposed on element. Elongation is positive.",
                                    GH_ParamAccess.item);

            // A list input whose registered default is a single empty identifier.
            unit.RegisterInputParam(new Param_String(),
                                    "Element Identifiers", "ElemIds",
                                    "Identifiers of elements to which the pretension applies",
                                    GH_ParamAccess.list, new GH_String(default_beam_id));
            unit.Inputs[1].Parameter.Optional = true;

            unit.RegisterInputParam(new Param_Integer(),
                                    "LCase", "LCase",
                                    "Index of loadcase",
                                    GH_ParamAccess.item, new GH_Integer(default_loadcase));
            unit.Inputs[2].Parameter.Optional = true;
        }

        public override void SolveInstance(IGH_DataAccess DA,
                                           out string msg,
                                           out GH_RuntimeMessageLevel level) {
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Warning;

            double eps0 = 0.0;
            UnitConversion uc = UnitsConversionFactory.Conv().mystrain();

            // Without a strain value the method stops before SetData, and msg is still empty.
            if (!DA.GetData(0, ref eps0))
                return;
            eps0 = uc.toBase(eps0);

            List<GH_String> beam_ids_gh = new List<GH_String>();
            DA.GetDataList(1, beam_ids_gh);
            // FromGH.Values turns the goo list into plain strings for StrainLoad.
            List<string> beam_ids = FromGH.Values(beam_ids_gh);

            GH_Integer lcase = new GH_Integer(default_loadcase);

            DA.GetData(2, ref lcase);

            // The converted strain fills the first two components and the third is zero, with a
            // zero second vector. For example, an eps0 of 0.001 in base units gives (0.001, 0.001,
            // 0).
            DA.SetData(0, new GH_Load(new StrainLoad(beam_ids,
                                                      new Vector3(eps0, eps0, 0),
                                                      new Vector3(0, 0, 0),
                                                      lcase.Value.ToString())));
        }

    } // end SubComponent_Strain_Depr_4

    // temperature loads =====================================================
    public class SubComponent_Temperature_Depr_4 : SubComponent
    {
        static int default_loadcase = 0;
        static string default_beam_id = string.Empty;

        /// <summary>
        /// name() is the key the switcher compares with the unit name; display_name() "T" is only
        /// the label shown.
        /// </summary>
        public override string name() {
            return "Temperature";
        }

        public override string display_name() {
            return "T";
        }

        public override void registerEvaluationUnits(EvaluationUnitManager mngr) {
            // Evaluation unit
            EvaluationUnit unit 
                = new EvaluationUnit(name(),
                                     display_name(),
                                     "Sets temperature strains on elements.",
                                     null);
            mngr.RegisterUnit(unit);
            unit.Icon = Quadaria.Properties.Resources.TemperatureLoad;
            // dT labels the input here and converts its value in SolveInstance.
            UnitConversion uc = UnitsConversionFactory.Conv().dT();
            unit.RegisterInputParam(new Param_Number(),
                                    "Change of Temperature", "T",
                                    "Temperature change " + uc.unitB + " relative to temperature at time of construction.",
                                    GH_ParamAccess.item);

            unit.RegisterInputParam(new Param_String(),
                                    "Element Identifiers", "ElemIds",
                                    "Identifier of elements to which the pretension applies",
                                    GH_ParamAccess.list, new GH_String(default_beam_id));
            unit.Inputs[1].Parameter.Optional = true;

            unit.RegisterInputParam(new Param_Integer(),
                                    "LCase", "LCase",
                                    "Index of loadcase",
                                    GH_ParamAccess.item, new GH_Integer(default_loadcase));
            unit.Inputs[2].Parameter.Optional = true;
        }

        public override void SolveInstance(IGH_DataAccess DA,
                                           out string msg,
                                           out GH_RuntimeMessageLevel level) {
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Warning;

            double T = 0.0;
            UnitConversion uc = UnitsConversionFactory.Conv().dT();

            // With no temperature change given, there is no output and the message stays empty.
            if (!DA.GetData(0, ref T))
                return;
            T = uc.toBase(T);

            List<GH_String> beam_ids_gh = new List<GH_String>();
            DA.GetDataList(1, beam_ids_gh);
            List<string> beam_ids = FromGH.Values(beam_ids_gh);

            GH_Integer lcase = new GH_Integer(default_loadcase);

            DA.GetData(2, ref lcase);
  
            // The converted change is passed as a scalar, and the vector argument is zero.
            DA.SetData(0, new GH_Load(new TemperatureLoad(beam_ids,
                                                           T,
                                                           new Vector3(0, 0, 0),
                                                           lcase.Value.ToString())));
        }
    }
}
