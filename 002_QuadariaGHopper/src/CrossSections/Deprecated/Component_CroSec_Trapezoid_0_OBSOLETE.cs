/*
 * Builds a trapezoidal cross section from a height and upper and lower flange widths, attaches it
 * to beam identifiers and flags dimensions that cannot form a profile. RegisterInputParams
 * converts the default dimensions into the displayed length unit for the port defaults.
 * SolveInstance hands port reading to GHUtils.readCroSecDataFromComponent_deprecated, which
 * returns the identifiers, the three dimensions, the family and the type name. The cross section
 * is output before the dimensions are checked, so any message comes in addition to the result
 * rather than replacing it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Quadaria.GHopper.Utilities;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.CrossSections;
using Quadaria.Utilities;
using Quadaria.Properties;

namespace Quadaria.GHopper.CrossSections.Deprecated
{
    /// <summary>
    /// Quadaria cross section class.
    /// </summary>
    public class Component_CroSec_Trapezoid_0_OBSOLETE : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_CroSec_Trapezoid_0_OBSOLETE class.
        /// </summary>
        public Component_CroSec_Trapezoid_0_OBSOLETE()
            : base("Trapezoid-Profile (CyveBex)",
                "Trapezoid",
                "Creates filled rectangular, trapezoid and triangular cross sections.",
            CategoryName.name(),
            SubCategoryName.crosec())
        { }

        public override Guid ComponentGuid
        {
            // Saved definitions are matched to this class by this GUID, so it must stay unchanged.
            get { return new Guid("{567C9F9D-ADFF-40D1-BF20-8F76316BE1A9}"); }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        // Default values of the cross section.
        private static string default_beamId = string.Empty;
        /// <summary>
        /// Defaults in the order height, upper width, lower width; cs_params in SolveInstance is
        /// read in the same order.
        /// </summary>
        private static double[] default_values = new double[] { 10.0, 5.0, 5.0 };

        protected override Bitmap Icon {
            get { return Resources.TrapezoidalProfile; }
        }

        /// <summary>
        /// Registers the input ports of this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv(); 
            UnitConversion longU = ucf.cm();
            UnitConversion baseLongU = ucf["cm"];
            // Defaults are converted from the ucf["cm"] unit to base units and then to the
            // ucf.cm() unit, so d[0], d[1] and d[2] match the unit label on the ports.
            double[] d = longU.toUnit(baseLongU.toBase(default_values));

            pManager.AddTextParameter("Element Identifiers", "ElemIds",
                                         "List of identifiers of beams to attach cross section to",
                                         GH_ParamAccess.list, default_beamId);
            Params.Input[0].Optional = true;

            pManager.AddNumberParameter("Height"+ longU.unitB, "Height",
                                        "Height " + longU.unitB + " of cross-section.",
                                        GH_ParamAccess.item, d[0]);
            Params.Input[1].Optional = true;

            pManager.AddNumberParameter("Upper Flange Width"+ longU.unitB, "Upper Width",
                                        "Width " +longU.unitB+ " of upper flange.", 
                                        GH_ParamAccess.item, d[1]);
            Params.Input[2].Optional = true;

            pManager.AddNumberParameter("Lower Flange Width"+ longU.unitB, "Lower Width",
                                        "Width "+longU.unitB+ " of lower flange.",
                                        GH_ParamAccess.item, d[2]);
            Params.Input[3].Optional = true;

            pManager.AddTextParameter("Family name of cross section", "Family",
                                         "Family name of cross section: defines a group of cross sections for cross section optimization.",
                                         GH_ParamAccess.item, string.Empty);
            Params.Input[4].Optional = true;

            pManager.AddTextParameter("Type name of cross section", "Name",
                                         "The type name serves to identify a cross section uniquely upon selection from a cross section table.",
                                         GH_ParamAccess.item, string.Empty);
            Params.Input[5].Optional = true;
        }

        /// <summary>
        /// Registers the output ports of this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_CrossSection(), "Cross section", "CroSec", "Cross section");
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">Mapping to input ports.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Conversion factors for warning messages.
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            UnitConversion longU = ucf.cm();
            // toUnit is only used for the unit label in the height message.
            UnitConversion toUnit = longU;
            List<string> cs_ids = new List<string>();
            string famName_c, typeName_c;
            double[] cs_params = null;

            // The helper reads the ports with default_values as fallbacks and returns the
            // dimensions in cs_params, which is indexed 0 to 2 below.
            GHUtils.readCroSecDataFromComponent_deprecated(DA, 
                                                           default_values,
                                                           out cs_ids,
                                                           out cs_params, 
                                                           out famName_c, 
                                                           out typeName_c);

            double height = cs_params[0];
            double upper_width = cs_params[1];
            double lower_width = cs_params[2];
            // The constructor takes lower_width before upper_width, the reverse of the port order,
            // so swapping these arguments would exchange the two flanges.
            var cs = new CroSec_Trapezoid(famName_c, typeName_c, string.Empty, null, null,
                                            height, lower_width, upper_width);

            foreach (var ghId in cs_ids) {
                cs.AddElemId(ghId);
            }

            //Output cross section is given to the output stream.
            var GH_CroSec = new GH_CrossSection(cs);
            // The output is set before validation, so even flagged dimensions still produce a
            // cross section.
            DA.SetData(0, GH_CroSec);

            //give warning if height is 0.0
            string msg = string.Empty;
            // Both branches below raise the level to Error, so the Warning starting value is only
            // kept while msg stays empty.
            GH_RuntimeMessageLevel msgLevel = GH_RuntimeMessageLevel.Warning;
            // Height is checked first, and when it fails the widths are not checked, so at most
            // one message is posted.
            if (height <= 0.0){
                msg = "Height of profile is <= 0" + toUnit.unitB + ".";
                msgLevel = GH_RuntimeMessageLevel.Error;
            }
            else if (upper_width <= 0.0 && lower_width <= 0.0) {
                msg = "Upper and lower width are zero.";
                msgLevel = GH_RuntimeMessageLevel.Error;
            }
            if (msg != string.Empty) {
                this.AddRuntimeMessage(msgLevel, msg + " May cause errors in exported models.");
            }
        }
    }
}
