/*
 * Provides the gravity mode of the switchable load component: it registers an evaluation unit with
 * an optional vector input and an optional load-case input, then reads them when that mode runs
 * and outputs a gravity load. The defaults are a vector of (0, 0, -1) and load case "0", the same
 * as the standalone gravity component. Its SolveInstance sets the message to empty and never
 * changes it, so the caller raises no runtime message for this mode.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads;

using QuadariaProperties = Quadaria.Properties;

namespace Quadaria.GHopper.Loads
{
    public class SubComponent_Gravity : SubComponent
    {
        static int default_loadcase = 0;
        static Rhino.Geometry.Vector3d default_gravity = new Rhino.Geometry.Vector3d(0, 0, -1);

        /// <summary>
        /// Component_Load matches the selected unit against this value, so it must stay unique
        /// among the registered sub-components.
        /// </summary>
        public override string name()
        {
            return "Gravity";
        }

        /// <summary>
        /// The text shown to users, kept separate from the matching key returned by name().
        /// </summary>
        public override string display_name()
        {
            return "Gravity";
        }

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            EvaluationUnit evaluationUnit = new EvaluationUnit(name(), display_name(),
                "Creates gravity from specified direction vector for given load-case. " +
                "Length of vector scales the magnitude of gravity. " +
                "A unit vector results in gravity like on earth.", null)
            { Icon = QuadariaProperties.Resources.Gravity };

            // The unit is registered first and its inputs added afterwards; Inputs[0] and
            // Inputs[1] below follow the order in which the inputs are added.
            mngr.RegisterUnit(evaluationUnit);
            evaluationUnit.RegisterInputParam(
                new Param_Vector(),
                "Vector",
                "Vec",
                "Direction of gravity []",
                GH_ParamAccess.item,
                new GH_Vector(default_gravity));
            // Optional so the unit can run with the default vector when nothing is connected.
            evaluationUnit.Inputs[0].Parameter.Optional = true;

            evaluationUnit.RegisterInputParam(
                new Param_String(),
                "LCase",
                "LCase",
                "Name of load-case",
                GH_ParamAccess.item,
                new GH_String(default_loadcase.ToString()));
            evaluationUnit.Inputs[1].Parameter.Optional = true;
        }

        public override void SolveInstance(
            IGH_DataAccess DA,
            out string msg,
            out GH_RuntimeMessageLevel level)
        {
            msg = string.Empty;
            // The level only matters when msg is non-empty, which does not happen here.
            level = GH_RuntimeMessageLevel.Warning;

            GH_Vector gravity = new GH_Vector(default_gravity);
            // The result of GetData is ignored, so an unconnected or empty input keeps the
            // pre-filled default.
            DA.GetData(0, ref gravity);
            GH_String lcase = new GH_String(default_loadcase.ToString());
            DA.GetData(1, ref lcase);
            // The vector is converted with ToSynoRo.Convert, and the load-case text, "0" by
            // default, is passed to the load as given.
            GravityLoad load = new GravityLoad(
                ToSynoRo.Convert(gravity.Value), lcase.Value);
            DA.SetData(0, new GH_Load(load));
        }
    }
}
