/*
 * Defines the box unit of the cross-section component. registerEvaluationUnits adds the material,
 * eccentricity and seven dimension inputs, with defaults taken from default_values. SolveInstance
 * reads them through Component_CroSec.readCroSecDataFromComponent, builds a CroSec_Box, attaches
 * eccentricity and element ids, and outputs it. Geometry is checked only after the output has been
 * set, so a section flagged with an error still reaches the output. The checks run in a fixed
 * order, and the first one that fails decides the single message.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Utilities;
using Vec3 = Rhino.Geometry.Vector3d;
using KGOO = Grasshopper.Kernel.Types.IGH_Goo;
using Color = System.Drawing.Color;

namespace Quadaria.GHopper.CrossSections
{
    /// <summary>
    /// The string returned by name() is what the host component matches against the selected unit's
    /// name.
    /// </summary>
    public class SubComponent_CroSec_Box : SubComponent
    {
        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            UnitsConversionFactory convf = UnitsConversionFactory.Conv();
            UnitConversion unit = convf.cm();
            UnitConversion def_unit = convf["cm"];
            // default_values are cm figures: they go to base units through the "cm" conversion and
            // are then expressed in the current cm-type unit, so when both are the same unit the
            // default height 10 appears as 10.
            double[] default_values_out = unit.toUnit(def_unit.toBase(default_values));

            EvaluationUnit boxUnit = new EvaluationUnit(
                name(), display_name(),
                "Creates rectangular, trapezoid and triangular hollow cross sections.", null
            ) { Icon = Properties.Resources.BoxProfile };

            // Registered before its inputs are added; Inputs[k] then follows the order of the
            // RegisterInputParam calls.
            mngr.RegisterUnit(boxUnit);
            // Material comes first in this unit, and the shared reader picks it up at component
            // index 4, right after the four shared inputs.
            boxUnit.RegisterInputParam(
                new Param_FemMaterial(),
                "Material", "Material",
                "Material to be used for the cross section. Overrules the material definition supplied at the Assemble-component. If nothing is given the default steel (S235 according to EC3) will be used.",
                GH_ParamAccess.item, null);

            boxUnit.Inputs[0].Parameter.Optional = true;

            // The shared reader takes this vector from index 5; its label names the cm-type unit.
            boxUnit.RegisterInputParam(
                new Param_Vector(),
                "local eccentricity " + UnitsConversionFactory.Conv().cm().unitB,
                "Ecce-loc",
                "Vector of eccentricity in " + UnitsConversionFactory.Conv().cm().unitB +
                " with respect to beam axis in local beam coordinates.",
                GH_ParamAccess.item);
            boxUnit.Inputs[1].Parameter.Optional = true;
            // The seven numeric inputs follow the order of default_values and in_params: height,
            // upper and lower width, upper and lower thickness, side-wall thickness, fillet
            // radius.
            boxUnit.RegisterInputParam(
                new Param_Number(),
                "Height " + unit.unitB, "Height", "Height " + unit.unitB + " of cross-section.",
                GH_ParamAccess.item, new GH_Number(default_values_out[0]));
            boxUnit.Inputs[2].Parameter.Optional = true;
            boxUnit.RegisterInputParam(
                new Param_Number(),
                "Upper Flange Width " + unit.unitB, "UpperWidth", "Width " + unit.unitB + " of upper flange.",
                GH_ParamAccess.item,
                new GH_Number(default_values_out[1]));
            boxUnit.Inputs[3].Parameter.Optional = true;
            boxUnit.RegisterInputParam(
                new Param_Number(),
                "Lower Flange Width " + unit.unitB, "LowerWidth", "Width " + unit.unitB + " of lower flange.",
                GH_ParamAccess.item,
                new GH_Number(default_values_out[2]));
            boxUnit.Inputs[4].Parameter.Optional = true;
            boxUnit.RegisterInputParam(
                new Param_Number(),
                "Upper Flange Thickness " + unit.unitB, "UpperThick",
                "Thickness " + unit.unitB + " of upper flange.", GH_ParamAccess.item,
                new GH_Number(default_values_out[3]));
            boxUnit.Inputs[5].Parameter.Optional = true;
            boxUnit.RegisterInputParam(
                new Param_Number(),
                "Lower Flange Thickness " + unit.unitB, "LowerThick",
                "Thickness " + unit.unitB + " of lower flange.", GH_ParamAccess.item,
                new GH_Number(default_values_out[4]));
            boxUnit.Inputs[6].Parameter.Optional = true;
            boxUnit.RegisterInputParam(
                new Param_Number(),
                "Sidewalls Thickness " + unit.unitB, "SWallThick", "Thickness " + unit.unitB + " of side-walls.",
                GH_ParamAccess.item,
                new GH_Number(default_values_out[5]));
            boxUnit.Inputs[7].Parameter.Optional = true;
            boxUnit.RegisterInputParam(
                new Param_Number(),
                "Fillet Radius " + unit.unitB, "Fillet Radius",
                "Radius of fillet " + unit.unitB + " of rolled cross section where web and flange meet.",
                GH_ParamAccess.item, new GH_Number(default_values_out[6]));
            boxUnit.Inputs[8].Parameter.Optional = true;
        }

        /// <summary>
        /// Must equal the name of the EvaluationUnit registered above, because the host component
        /// dispatches by this string.
        /// </summary>
        public override string name() => "Box";

        public override string display_name() => "[]-Section";

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            UnitsConversionFactory convf = UnitsConversionFactory.Conv();
            UnitConversion unit = convf.cm();

            // read inputs from Grasshopper
            # region read inputs

            List<string> beam_ids = new List<string>();
            double[] in_params;
            string family, name;
            Color? color;
            Quadaria.Materials.FemMaterial material;
            Vec3? locecc;

            // Fills in_params from inputs 6 to 12, falling back to default_values, and falls back
            // to default steel when no material is given.
            Component_CroSec.readCroSecDataFromComponent
            (
                DA,
                default_values,
                out beam_ids,
                out in_params,
                out family,
                out name,
                out color,
                out material,
                out locecc,
                out msg,
                out level
            );

            // The shared reader leaves level blank, so this return fires only if an error level
            // was set there.
            if (level == GH_RuntimeMessageLevel.Error)
                return;

            double Hei = in_params[0],
                Uwi = in_params[1],
                Lwi = in_params[2],
                Uth = in_params[3],
                Lth = in_params[4],
                Wth = in_params[5],
                fil = in_params[6];

            #endregion

            // compute cross section
            Quadaria.CrossSections.CroSec_Box cs
                = new Quadaria.CrossSections.CroSec_Box(
                    family, name, string.Empty, color, material,
                    Hei, Uwi, Lwi, Uth, Lth, Wth, fil, -1);

            // The vector goes through ToSynoRo and then toBase of the cm-type unit; without a
            // vector the constructor's eccentricity stays.
            if (locecc != null)
                cs.ecce_loc = convf.cm().toBase(ToSynoRo.Convert((Vec3) locecc));

            // Each id from the Elem|Id input is attached; an empty list attaches none.
            foreach (string b in beam_ids)
                cs.AddElemId(b);

            // output cross section to Grasshopper
            DA.SetData(0, new GH_CrossSection(cs));

            // check cross section geometry
            if (Hei <= 0)
            {
                // The output is already set, so these checks only attach messages; every branch
                // returns, so only the first failing condition is reported.
                msg = GHUtils.AddMessage(msg, "Height of profile is <= 0" + unit.unitB + ".");
                level = GHUtils.AddMessageLevel(level, GH_RuntimeMessageLevel.Error);
                return;
            }
            else if (Wth <= 0 && Uwi <= 0 && Lwi <= 0)
            {
                // Reported only when side-wall thickness and both flange widths are all zero or
                // negative; any one positive value skips it.
                msg = GHUtils.AddMessage(msg, "Walls have zero thickness and flanges zero width.");
                level = GHUtils.AddMessageLevel(level, GH_RuntimeMessageLevel.Error);
                return;
            }
            else if (Uwi <= 2 * Wth)
            {
                // With the default side wall of 0.4, an upper width of 0.8 equals 2 × 0.4 and
                // triggers this warning, while 0.81 passes.
                msg = GHUtils.AddMessage(msg,
                    $"Width of upper flange ({Uwi}{unit.unitB}) is <= two times the thickness of the sidewalls ({2 * Wth}{unit.unitB}).");
                level = GHUtils.AddMessageLevel(level, GH_RuntimeMessageLevel.Warning);
                return;
            }
            else if (Lwi <= 2 * Wth)
            {
                msg = GHUtils.AddMessage(msg,
                    $"Width of lower flange ({Lwi}{unit.unitB}) is <= two times the thickness of the sidewalls ({2 * Wth}{unit.unitB}).");
                level = GHUtils.AddMessageLevel(level, GH_RuntimeMessageLevel.Warning);
                return;
            }
            else if (Hei <= Uth + Lth)
            {
                // With default flange thicknesses of 0.4 each, a height of 0.8 or less triggers
                // this warning.
                msg = GHUtils.AddMessage(msg, "Height is <= the sum of upper and lower flange thickness.");
                level = GHUtils.AddMessageLevel(level, GH_RuntimeMessageLevel.Warning);
                return;
            }
            else if (!cs.isPlausible)
            {
                // Reached only when all geometric checks pass.
                msg = GHUtils.AddMessage(msg, "Some cross section properties are zero or negative.");
                level = GHUtils.AddMessageLevel(level, GH_RuntimeMessageLevel.Warning);
            }
        }

        // default values
        private static double[] default_values = new double[] {10, 5, 5, 0.4, 0.4, 0.4, 0.6};
    }
}
