/*
 * Defines the persistent Grasshopper parameter that carries GH_Joint values between components and
 * can sit on the canvas on its own. PreferredCast wraps raw Joint objects, InstantiateT supplies
 * empty GH_Joint instances, and both prompt methods cancel, so values cannot be picked
 * interactively from Rhino.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;
using Rhino.UI;
using Grasshopper.GUI.HTML;
using feb;
using Quadaria.Geometry;

namespace Quadaria.GHopper.Joints
{
    public class Param_Joint : GH_PersistentParam<GH_Joint>
    {
        public Param_Joint() : 
            base(new GH_InstanceDescription(
                 "Joint (CyveBex)",
                 "Joint",
                 "Joint properties of a beam or shell",
                 Utilities.CategoryName.name(),
                 Utilities.SubCategoryName.parameter())) {}


        /// <summary>
        /// Saved definitions identify this parameter by its GUID, so the value must stay fixed.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{3DA77E3E-7AAA-4C44-8032-65C6B39DBF53}"); }
        }

        public override GH_Exposure Exposure { get => GH_Exposure.primary; }

        protected override System.Drawing.Bitmap Icon =>
            Properties.Resources.Joints;

        /// <summary>
        /// Builds the help page shown for the parameter from a title, a description, a contact
        /// entry and one remark.
        /// </summary>
        protected override string HtmlHelp_Source()
        {
            var html = new GH_HtmlFormatter(this);
            html.Title = "Joint (CyveBex)";
            html.Description = "Represents a joint to be used for a finite element";
            html.ContactURI = "info@structural-plugin.example";
            html.AddRemark( "A joint is defined by its degree of freedoms and stiffness properties.",
                    GH_HtmlFormatterPalette.Gray,
                    GH_HtmlFormatterPalette.Green);
            return html.HtmlFormat();
        }

        protected override GH_Joint InstantiateT()
        {
            return new GH_Joint();
        }

        protected override GH_Joint PreferredCast(object data)
        {
            // Only Joint objects are wrapped here. Returning null signals that this cast did not
            // apply to the incoming data.
            if (data is Quadaria.Joints.Joint)
            { return new GH_Joint((Quadaria.Joints.Joint)data); }
            return null;
        }

        /// <summary>
        /// Both the plural and singular prompts return cancel, because a joint is defined through
        /// components and not by picking in the viewport.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_Joint> values)
        {
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_Joint value)
        {
            return GH_GetterResult.cancel;
        }
    }

}
