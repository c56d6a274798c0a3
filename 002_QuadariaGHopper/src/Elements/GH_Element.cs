/*
 * Wraps core elements (BuilderElement) and element sets (ElemSet) as Grasshopper goo, and defines
 * a parameter for elements alone. Behaviour comes from the generic Quadaria goo and parameter
 * bases; these classes fix the wrapped type, names, GUID and icon.
 */
using System;
using System.Drawing;
using Quadaria.Elements;
using Quadaria.GHopper.Utilities;

namespace Quadaria.GHopper.Elements
{
    /// <summary>
    /// Goo and parameters for elements (beams, shells) and element sets.
    /// </summary>
    public class GH_Element : GH_QuadariaGoo<BuilderElement>
    {
        public GH_Element()
        { }

        public GH_Element(BuilderElement value) : base(value)
        { }
    }

    public class GH_ElemSet : GH_QuadariaGoo<ElemSet>
    {
        public GH_ElemSet()
        { }

        public GH_ElemSet(ElemSet value) : base(value)
        { }
    }

    public class Param_Element : Param_QuadariaGoo<GH_Element, BuilderElement>
    {
        public Param_Element()
            : base("Element (CyveBex)", "Elem", "Beam or shell of a structural model")
        { }

        /// <summary>
        /// Identifies the element parameter in saved definitions; keep it unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{B07B8D61-6E9C-41BB-8AA1-4B14689D5A56}");

        protected override Bitmap Icon => Properties.Resources.LineToBeam;
    }
}
