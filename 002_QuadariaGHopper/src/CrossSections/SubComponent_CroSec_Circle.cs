/*
 * Defines the circular hollow unit of the cross-section component, with material, eccentricity,
 * diameter and wall-thickness inputs. Its SolveInstance reads them via the shared reader, builds a
 * CroSec_Circle, attaches eccentricity and element ids, then checks the geometry. Unlike the box
 * unit, the checks never return early: once the reader has run, a message may be attached and the
 * cross section is output in every case.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Materials;
using Quadaria.Utilities;
using Vec3 = Rhino.Geometry.Vector3d;
using KGOO = Grasshopper.Kernel.Types.IGH_Goo;
using Color = System.Drawing.Color;

namespace Quadaria.GHopper.CrossSections
{
    /// <summary>
    /// The host component dispatches to this class by comparing the unit name with name().
    /// </summary>
    public class SubComponent_CroSec_Circle : SubComponent
    {
        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            UnitsConversionFactory convf = UnitsConversionFactory.Conv();
            UnitConversion unit = convf.cm();
            UnitConversion def_unit = convf["cm"];
            // As in the box unit, the cm defaults go to base units via "cm" and then into the
            // current cm-type unit.
            double[] default_values_out = unit.toUnit(def_unit.toBase(default_values));

            EvaluationUnit circularUnit = new EvaluationUnit(
                name(), display_name(), "Creates circular hollow cross sections.", null
            ) { Icon = Properties.Resources.CircularProfile };

            mngr.RegisterUnit(circularUnit);

            // Material is a generic parameter here; the shared reader still reads index 4 as a
            // GH_FemMaterial.
            circularUnit.RegisterInputParam(
                new Grasshopper.Kernel.Parameters.Param_GenericObject(),
                "Material", "Material",
                "Material to be used for the cross section. Overrules the material definition supplied at the Assemble-component. If nothing is given the default steel (S235 according to EC3) will be used.",
                GH_ParamAccess.item, null);

            circularUnit.Inputs[0].Parameter.Optional = true;

            circularUnit.RegisterInputParam(
                new Grasshopper.Kernel.Parameters.Param_Vector(),
                "local eccentricity " + UnitsConversionFactory.Conv().cm().unitB,
                "Ecce-loc", "Vector of eccentricity in " + UnitsConversionFactory.Conv().cm().unitB +
                            " with respect to beam axis in local beam coordinates.", GH_ParamAccess.item);

            circularUnit.Inputs[1].Parameter.Optional = true;

            // Diameter and thickness follow the order of default_values and are read at component
            // indices 6 and 7.
            circularUnit.RegisterInputParam(
                new Grasshopper.Kernel.Parameters.Param_Number(), "Diameter " + unit.unitB,
                "Diameter", "Diameter " + unit.unitB + " of cross section.",
                GH_ParamAccess.item, new GH_Number(default_values_out[0]));
            circularUnit.Inputs[2].Parameter.Optional = true;

            circularUnit.RegisterInputParam(
                new Grasshopper.Kernel.Parameters.Param_Number(),
                "Wall thickness " + unit.unitB, "Thickness",
                "Wall thickness " + unit.unitB + ".", GH_ParamAccess.item,
                new GH_Number(default_values_out[1]));
            circularUnit.Inputs[3].Parameter.Optional = true;
        }

        /// <summary>
        /// Must equal the registered unit's name for dispatch to reach this class.
        /// </summary>
        public override string name() => "Circular Hollow";

        public override string display_name() => "O-Section";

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

            // The reader leaves level blank, so this return fires only if an error level was set
            // there.
            if (level == GH_RuntimeMessageLevel.Error)
                return;

            double D = in_params[0],
                T = in_params[1];

            #endregion

            // compute cross section
            Quadaria.CrossSections.CroSec_Circle cs
                = new Quadaria.CrossSections.CroSec_Circle(
                    family, name, string.Empty, color, material, D, T);

            // The vector goes through ToSynoRo and then toBase of the cm-type unit; without it the
            // constructor's eccentricity stays.
            if (locecc != null)
                cs.ecce_loc = convf.cm().toBase(ToSynoRo.Convert((Vec3) locecc));

            foreach (string b in beam_ids)
                cs.AddElemId(b);

            // Only the first matching condition adds a message; a non-positive diameter is
            // reported as an error before the thickness is looked at.
            if (D <= 0)
            {
                msg = GHUtils.AddMessage(msg, "Diameter D = " + D + unit.unitB + " id <= 0. " +
                                              "Impossible cross section geometry.");
                level = GHUtils.AddMessageLevel(level, GH_RuntimeMessageLevel.Error);
            }
            else if (T > 0.5 * D)
            {
                // With the default diameter of 11.43, any wall thickness above 5.715 lands here.
                msg = GHUtils.AddMessage(msg,
                    $"Wall thickness t = {T}{unit.unitB} is larger than half of diameter D = {D}{unit.unitB}. A full circle will be generated.");
                level = GHUtils.AddMessageLevel(level, GH_RuntimeMessageLevel.Warning);
            }
            else if (T <= 0)
            {
                // Reached for a zero or negative thickness with a positive diameter, and reported
                // only as a remark.
                msg = GHUtils.AddMessage(msg, "Zero wall thickness results in a full circle.");
                level = GHUtils.AddMessageLevel(level, GH_RuntimeMessageLevel.Remark);
            }
            else if (!cs.isPlausible)
            {
                // Plausibility is checked only after all geometric checks pass.
                msg = GHUtils.AddMessage(msg, "Some cross section properties are zero or negative.");
                level = GHUtils.AddMessageLevel(level, GH_RuntimeMessageLevel.Warning);
            }

            // output cross section to Grasshopper
            DA.SetData(0, new GH_CrossSection(cs));
        }

        // default values
        static double[] default_values = new double[] {11.43, 0.4};
    }
}
