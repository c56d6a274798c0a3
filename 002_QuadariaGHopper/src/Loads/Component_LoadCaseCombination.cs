/*
 * Builds a load-case combination load from text rules and outputs it as a single load item. The
 * license is checked first: a TypeInitializationException from the first license call is treated
 * as the missing-library case and shown both as a dialog and as an error message, while a license
 * error flag or an expired support period throws and stops the solve. Missing rule or selection
 * input is replaced by a list holding one empty string. The rule strings are then passed to
 * LoadCaseCombination, and the result is wrapped as the output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Geometry;
using Quadaria.Loads;
using Quadaria.Licenses;
using Quadaria.Properties;

namespace Quadaria.GHopper.Loads
{
    public class Component_LoadCaseCombination : GH_Component
    {
        /// <summary>
        /// Both defaults are empty strings, used as the single placeholder entry when an input
        /// supplies nothing.
        /// </summary>
        static readonly string default_rule = String.Empty;
        static readonly string default_selection = String.Empty;

        public Component_LoadCaseCombination()
          : base("Load-Case Combination (CyveBex)", "LCCombi",
                "Superimposes load-cases.",
                CategoryName.name(), SubCategoryName.load()) { Hidden = true; }

        public override Guid ComponentGuid
        { get { return new Guid("{94388B74-C96B-4C68-B5E9-56D17B4CDC24}"); } }

        public override GH_Exposure Exposure
        { get { return GH_Exposure.hidden; } }

        protected override System.Drawing.Bitmap Icon
        { get { return Resources.Force; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Only the rules text is registered here; parsing it by the syntax described in the
            // help string is left to LoadCaseCombination.
            pManager.AddTextParameter("Load-case Combination Rules (CyveBex)", "Rules",
                    "Rules for combining load-cases. This is the syntax in a nutshell:\n" +
                    "blanks are ignored, everything after '#' is a remark.\n" +
                    "A combination rule looks like this: name = expr\n" +
                    "Names are case sensitive and need to start with a letter followed by numbers or letter\n" +
                    "Expressions may contain factored names of load-cases combined with '|', '+', '-',  and '&'.\n" +
                    "'|' has the lowest, '&' the highest priority. Changes in priority may be expressed via '(' and ')'.\n" +
                    "A factored name looks like this: 'number*name' or '(number1|number2)*name'.\n" +
                    "'(number1|number2)*name' means number1 or number2 times name. number1 is assumed to be the larger of the two.\n" +
                    "'|' means 'or'.\n" +
                    "'+' means 'and'.\n" +
                    "'-' means 'and minus'\n" +
                    "'&' means combination with upper and lower limit multiplication:\n" +
                    "'(2|1)*name1 & (4|3)*name2' results in (2*name1 + 3*name2)|(1*name1 + 4*name2)\n",
                    GH_ParamAccess.list);
            pManager.AddTextParameter("Load-case Selection", "Selection",
                        "List of load-case of load-combination names to be calculated. " +
                        "If empty all load-cases and load-combinations are included " +
                        "in the calculation.",
                        GH_ParamAccess.list, default_selection);
            // Only the selection input is optional; the rules input keeps the default required
            // setting.
            Params.Input[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Load(), "Load", "Load",
                "Load for a structural model which describes a load-case combination.");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Check license's status in solveInstance instead of beforeSolveInstance,
            // because at this moment, el.IsValid hasn't been checked yet
            try
            {
                // This call only serves to detect the initialization failure; its result is
                // discarded and fetched again below.
                License.getLicense();
            }
            catch (TypeInitializationException)
            {
                // The modal dialog appears on every solve in which this check fails.
                System.Windows.Forms.MessageBox.Show(License.MissingQuadariaDllMsg);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, License.MissingQuadariaDllMsg);
                return;
            }
            feb.LicenseValidation el = License.getLicense();
            if (el.error_flg())
            {
                // The license's own error message becomes the exception text.
                throw new Exception(el.error_msg());
            }

            if (el.supportHasExpired(3))
            {
                throw new Exception("The 'Load-case Combination Rules (CyveBex)'-component is not covered by your license's support period. For informationon how to extend or renew the support period please see www.vendor.example");
            }

            List<GH_String> rules_ghstr = new List<GH_String>();
            // GetDataList returns false when nothing arrives, and the list then gets one empty
            // string, so later code sees [""] rather than [].
            if (!DA.GetDataList(0, rules_ghstr))
            {
                rules_ghstr.Add(new GH_String(default_rule));
            }

            List<GH_String> sel_ghstr = new List<GH_String>();
            if (!DA.GetDataList(1, sel_ghstr))
            {
                sel_ghstr.Add(new GH_String(default_selection));
            }

            // Both text lists are converted with FromGH.Values before the checks below.
            List<string> sel_str = FromGH.Values(sel_ghstr);
            List<string> rules_str = FromGH.Values(rules_ghstr);
            LoadCaseCombination lc;
            // The test holds only for the default-like case of exactly one empty entry: [""]
            // matches, while ["A"] or ["", ""] go to the else branch.
            if (sel_str.Count == 1 && sel_str[0] == string.Empty)
            {
                lc = new LoadCaseCombination(rules_str);
            }
            else
            {
                lc = new LoadCaseCombination(rules_str);
            }
            DA.SetData(0, new GH_Load(lc));
        }
    }
}
