/*
 * Provides the I-section choice of the cross-section component. It registers an evaluation unit
 * with material and local eccentricity inputs, then seven dimension inputs. On solve it reads the
 * shared and unit inputs through Component_CroSec.readCroSecDataFromComponent, builds a CroSec_I
 * and passes it to Finish. RegisterUnit and Finish are internal static so that the trapezoid unit
 * can reuse them with its own dims and defaults. Both units therefore share one input layout:
 * material at 0, eccentricity at 1 and dimensions from 2.
 */
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Materials;
using Quadaria.Utilities;
using Vec3 = Rhino.Geometry.Vector3d;

namespace Quadaria.GHopper.CrossSections
{
    /// <summary>
    /// Evaluation unit of the Cross Section component for I-sections; its input registration and output serve the trapezoid unit too.
    /// </summary>
    public class SubComponent_CroSec_I : SubComponent
    {
        /// <summary>
        /// Defaults in cm, one per entry of dims and in the same order; RegisterUnit shows them in
        /// the display unit, and SolveInstance hands this same array to the reader.
        /// </summary>
        private static readonly double[] default_values = { 10, 10, 10, 0.5, 0.5, 0.3, 0 };

        private static readonly string[] dims =
            { "Height", "Upper Flange Width", "Lower Flange Width", "Upper Flange Thickness", "Lower Flange Thickness", "Web Thickness", "Fillet Radius" };

        public override string name() => "I";

        public override string display_name() => "I-Section";

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            RegisterUnit(mngr, name(), display_name(), "Creates I-shaped cross sections.", Properties.Resources.CrossSections, dims, default_values);
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            Component_CroSec.readCroSecDataFromComponent(DA, default_values, out List<string> ids, out double[] p, out string family,
                out string name, out Color? color, out FemMaterial material, out Vec3? locecc, out msg, out level);
            // p[0] to p[6] are passed in the order of dims, so reordering dims or default_values
            // changes which value becomes which dimension.
            Finish(DA, new CroSec_I(family, name, string.Empty, color, material, p[0], p[1], p[2], p[3], p[4], p[5], p[6]), ids, locecc);
        }

        /// <summary>Material, local eccentricity, then one number input per dimension (in cm by default).</summary>
        internal static void RegisterUnit(EvaluationUnitManager mngr, string name, string display_name, string description, Bitmap icon, string[] dims, double[] defaults)
        {
            UnitsConversionFactory convf = UnitsConversionFactory.Conv();
            UnitConversion unit = convf.cm();
            // Converts the cm defaults to base units and then to the unit convf.cm() reports, so
            // the defaults agree with the unitB text in the input labels.
            double[] defaults_out = unit.toUnit(convf["cm"].toBase(defaults));
            var eu = new EvaluationUnit(name, display_name, description, null) { Icon = icon };
            mngr.RegisterUnit(eu);
            eu.RegisterInputParam(new Param_FemMaterial(), "Material", "Material",
                "Material of the cross section. If nothing is given the default steel is used.", GH_ParamAccess.item, null);
            // Inputs[0] and Inputs[1] are the two inputs just registered; making them optional
            // lets the unit solve without a material or an eccentricity.
            eu.Inputs[0].Parameter.Optional = true;
            eu.RegisterInputParam(new Param_Vector(), "local eccentricity " + unit.unitB, "Ecce-loc",
                "Vector of eccentricity in " + unit.unitB + " with respect to beam axis in local beam coordinates.", GH_ParamAccess.item);
            eu.Inputs[1].Parameter.Optional = true;
            for (int i = 0; i < dims.Length; i++)
            {
                eu.RegisterInputParam(new Param_Number(), dims[i] + " " + unit.unitB, dims[i].Replace(" ", string.Empty),
                    dims[i] + " " + unit.unitB + " of the cross section.", GH_ParamAccess.item, new GH_Number(defaults_out[i]));
                // Index i + 2 skips material and eccentricity, so dimension i always sits at input
                // i + 2.
                eu.Inputs[i + 2].Parameter.Optional = true;
            }
        }

        internal static void Finish(IGH_DataAccess DA, CroSec_Beam cs, List<string> elem_ids, Vec3? locecc)
        {
            // Converts the Rhino vector to a core vector, then from the display unit back to base
            // units; without an eccentricity input the section keeps its own ecce_loc.
            if (locecc != null)
                cs.ecce_loc = UnitsConversionFactory.Conv().cm().toBase(ToSynoRo.Convert((Vec3)locecc));
            foreach (string id in elem_ids)
                cs.AddElemId(id);
            // Output 0 receives the finished section with its element ids attached.
            DA.SetData(0, new GH_CrossSection(cs));
        }
    }
}
