/*
 * Provides the solid trapezoid choice of the cross-section component. It reuses the I-section
 * unit's registration and finishing steps with three dimensions of its own, so it shares the
 * material, eccentricity and dimension input layout.
 */
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Quadaria.CrossSections;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Materials;

namespace Quadaria.GHopper.CrossSections
{
    /// <summary>
    /// Evaluation unit of the Cross Section component for solid trapezoid sections.
    /// </summary>
    public class SubComponent_CroSec_Trapezoid : SubComponent
    {
        /// <summary>
        /// Height 10 cm and both widths 5 cm, in the order of dims.
        /// </summary>
        private static readonly double[] default_values = { 10, 5, 5 };

        private static readonly string[] dims = { "Height", "Upper Width", "Lower Width" };

        public override string name() => "Trapezoid";

        public override string display_name() => "V-Section";

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            SubComponent_CroSec_I.RegisterUnit(mngr, name(), display_name(), "Creates solid trapezoid, rectangular and triangular cross sections.",
                Properties.Resources.TrapezoidalProfile, dims, default_values);
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            Component_CroSec.readCroSecDataFromComponent(DA, default_values, out List<string> ids, out double[] p, out string family,
                out string name, out Color? color, out FemMaterial material, out Rhino.Geometry.Vector3d? locecc, out msg, out level);
            // p follows dims order (height, upper width, lower width), but CroSec_Trapezoid
            // receives p[0], p[2], p[1], that is height, lower width, upper width; with the
            // defaults this gives 10, 5, 5.
            SubComponent_CroSec_I.Finish(DA, new CroSec_Trapezoid(family, name, string.Empty, color, material, p[0], p[2], p[1]), ids, locecc);
        }
    }
}
