/*
 * Wraps a core Support as Grasshopper goo and defines the parameter that Component_Support
 * outputs. Behaviour comes from the generic Quadaria goo and parameter bases; these classes fix
 * the type, names, GUID and icon.
 */
using System;
using System.Drawing;
using Quadaria.GHopper.Utilities;
using Quadaria.Supports;

namespace Quadaria.GHopper.Supports
{
    /// <summary>
    /// Goo and parameter for supports.
    /// </summary>
    public class GH_Support : GH_QuadariaGoo<Support>
    {
        public GH_Support()
        { }

        public GH_Support(Support value) : base(value)
        { }
    }

    public class Param_Support : Param_QuadariaGoo<GH_Support, Support>
    {
        public Param_Support()
            : base("Support (CyveBex)", "Support", "Support of a structural model")
        { }

        public override Guid ComponentGuid => new Guid("{91002EE5-0B90-4FD8-BBA9-77B0B8C8DE3E}");

        protected override Bitmap Icon => Properties.Resources.Support;
    }
}
