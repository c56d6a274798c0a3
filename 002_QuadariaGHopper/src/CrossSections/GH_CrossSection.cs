/*
 * Wraps a core CroSec as Grasshopper goo and defines the matching parameter so cross sections can
 * pass between components. All behaviour comes from the generic Quadaria goo and parameter bases;
 * these classes fix only the wrapped type, names, GUID and icon.
 */
using System;
using System.Drawing;
using Quadaria.CrossSections;
using Quadaria.GHopper.Utilities;

namespace Quadaria.GHopper.CrossSections
{
    /// <summary>
    /// Goo and parameter for cross sections.
    /// </summary>
    public class GH_CrossSection : GH_QuadariaGoo<CroSec>
    {
        public GH_CrossSection()
        { }

        public GH_CrossSection(CroSec value) : base(value)
        { }
    }

    public class Param_CrossSection : Param_QuadariaGoo<GH_CrossSection, CroSec>
    {
        public Param_CrossSection()
            : base("Cross Section (CyveBex)", "CroSec", "Cross section of a beam or shell")
        { }

        /// <summary>
        /// Grasshopper uses this GUID to identify the parameter in saved definitions, so changing
        /// it breaks files that contain it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{74CDBDF0-28FA-49B7-ADE6-143F3428D9AF}");

        protected override Bitmap Icon => Properties.Resources.CrossSections;
    }
}
