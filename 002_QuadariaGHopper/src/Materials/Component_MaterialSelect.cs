/*
 * Picks one or more materials out of a table, either the connected list or the shared default
 * table, and stamps them with element identifiers and an optional colour. SolveInstance first
 * narrows the table by the Name|Ind input, which can be a list index, an exact name or an
 * '&'-prefixed regular expression. It then passes the result through preselectMaterial twice, once
 * for the family dropdown and once for the name dropdown. Each pass rebuilds its dropdown from the
 * materials still left, so the name dropdown only offers names inside the chosen family. Changing
 * either dropdown expires the solution, which reruns this whole chain.
 */
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.GHopper.Geometry;
using Quadaria.Utilities;
using Quadaria.Materials;
using Quadaria.Properties;
using RC = Rhino.Commands.Result;
using GH = Grasshopper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using Grasshopper.Kernel;
using Quadaria.Algorithms;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using Utils = Quadaria.Utilities.Utils;
using Grasshopper.Kernel.Special;
using System.Text.RegularExpressions;
using Grasshopper.Kernel.Data;
using System.Windows.Forms;
using Rhino;

namespace Quadaria.GHopper.Materials
{
    public class Component_MaterialSelect : GH_ExtendableComponent
    {
        /// <summary>
        /// Both dropdowns are created in Setup and refilled on each solve by preselectMaterial;
        /// whenever they hold items, entry 0 is '---all---'.
        /// </summary>
        MenuDropDown _familyDrop;
        MenuDropDown _nameDrop;

        public Component_MaterialSelect()
          : base("Material Selection (CyveBex)",
                 "MatSelect", "Lets you select a materials by name or regular expression from a list of materials.",
                CategoryName.name(),
                SubCategoryName.material())
        {
            // Hides the component's preview by default.
            Hidden = true;
        }

        public override Guid ComponentGuid
        { get { return new Guid("E6CD1F96-72F2-4DD0-8EF0-2BE9329F66B8"); } }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.MaterialSelection;
            }
        }

        protected override
        void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_FemMaterial(),
                                  "Materials", "Mat",
                                  "Input list of materials to select from",
                                  GH_ParamAccess.list);
            // All four inputs are optional, and SolveInstance supplies the fallbacks: the default
            // table, an empty name string, no identifiers and no colour.
            Params.Input[0].Optional = true;

            pManager.AddGenericParameter("Name or list index of material",
                                         "Name|Ind",
                                         "Name of material to select (e.g. 'S235 # Steel') or index of cross section in list. "
                                         + "Material names are converted to lower case. Everything that comes after '#' is a comment",
                                         GH_ParamAccess.item);
            Params.Input[1].Optional = true;

            pManager.AddGenericParameter("Element|Identifier", "Elem|Id",
                                         "Identifier of element or element with identifier to attach a material to.",
                                         GH_ParamAccess.item);
            Params.Input[2].Optional = true;

            pManager.AddColourParameter("Color", "Color", "Color of the material.",
                                        GH_ParamAccess.item);
            Params.Input[3].Optional = true;
        }

        protected override void RegisterOutputParams(
          GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_FemMaterial(), "Material", "Mat", "Material properties");
        }

        protected override void Setup(GH_ExtendableComponentAttributes attr)
        {
            var panel_main = new MenuPanel(0, "panel_select")
            {
                Name = "Controls the range of selected materials.",
                Header = "Controls the range of selected materials."
            };

            var menu_top = new GH_ExtendableMenu(0, "menu_select")
            {
                Name = "Select",
                Header = "Widgets to control the range of selected materials."
            };

            var text_family = new MenuStaticText()
            {
                Text = "Family",
                Header = "Select the family of materials."
            };

            _familyDrop = new MenuDropDown(2, "dropdown_family", "family")
            {
                VisibleItemCount = 5
            };
            // Both handlers only call ExpireSolution(true), so a dropdown change recomputes the
            // output with the new filter.
            _familyDrop.ValueChanged += _typeDrop__valueChanged;
            _familyDrop.Header = ("Set here the family of materials.\n");

            var text_grades = new MenuStaticText()
            {
                Text = "Name",
                Header = "Select the name of the material."
            };
            _nameDrop = new MenuDropDown(4, "dropdown_grades", "grades")
            {
                VisibleItemCount = 5
            };
            _nameDrop.ValueChanged += _gradeDrop__valueChanged;
            _nameDrop.Header = ("Set here the grade of material.\n");


            panel_main.AddControl(text_family);
            panel_main.AddControl(_familyDrop);
            panel_main.AddControl(text_grades);
            panel_main.AddControl(_nameDrop);
            menu_top.AddControl(panel_main);

            attr.AddMenu(menu_top);
        }

        protected override void OnComponentLoaded()
        {
            base.OnComponentLoaded();
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // material table
            List<FemMaterial> table = new List<FemMaterial>();
            var tbl = new List<GH_FemMaterial>();
            // With nothing connected, the shared default table is used; FromGH.Values unwraps the
            // goo so the later steps work on FemMaterial objects.
            if (!DA.GetDataList(0, tbl))
                table = FromGH.Values(Default_Material_Table.Instance.gh_materials);
            else
                table = FromGH.Values(tbl);

            // input "Identifier of element or element with identifier"
            IGH_Goo idIn = new GH_String(string.Empty);
            // When no identifier is connected, idIn keeps its empty string; readElementIDs turns
            // the input into the beamIds list used when assembling the output.
            DA.GetData(2, ref idIn);
            List<string> beamIds;
            GHUtils.readElementIDs(idIn, out beamIds, true);

            // input color
            GH_Colour colorIn = new GH_Colour();
            System.Drawing.Color? color = null;
            // color stays null unless a colour is connected, and only a non-null color overwrites
            // the material's own colour below.
            if (DA.GetData(3, ref colorIn))
                color = colorIn.Value;

            // input "Name or list index of material"
            List<FemMaterial> mats = new List<FemMaterial>();
            IGH_Goo nameIn = new GH_String(string.Empty);
            DA.GetData(1, ref nameIn);
            string name = string.Empty;
            int index = 0;
            // Integer conversion is tried first, and the input is read as a name only when that
            // fails; an integer picks table[index] by position.
            if (GHUtils.convert(nameIn, ref index))
            {
                mats.Add(table[index]);
            }
            else if (GHUtils.convert(nameIn, ref name))
            {
                // Everything after '#' is dropped first, so 'S235 # Steel' is looked up by the
                // text before the '#'.
                name = Utils.removeComment(name);
                // An empty name, which is also what remains of a bare comment, selects a clone of
                // every material in the table.
                if (name == string.Empty)
                {
                    foreach (FemMaterial mat in table)
                        mats.Add((FemMaterial)mat.Clone());
                }
                else if (!name.StartsWith("&"))
                {
                    // Plain names match exactly after both sides are lowered, so 's235' and 'S235'
                    // find the same material; all materials sharing that name are kept.
                    foreach (FemMaterial mat in table)
                        if (mat.name.ToLower() == name.ToLower())
                            mats.Add((FemMaterial)mat.Clone());
                }
                else
                {
                    // regex
                    Regex regex;
                    // The leading '&' marks a regular expression and the rest is the pattern, so
                    // '&^S2' keeps every material whose name starts with 'S2'; matching is
                    // case-sensitive unless the pattern says otherwise.
                    string regString = name.Substring(1, name.Length - 1);
                    try
                    {
                        regex = new Regex(regString);
                    }
                    catch (Exception e)
                    {
                        // An invalid pattern is rethrown with the pattern text, so the message
                        // shows which expression failed.
                        throw new Exception(
                          "Error in regular expression '" + regString
                          + "':\n" + e.Message + "\n");
                    }
                    foreach (FemMaterial mat in table)
                        if (regex.IsMatch(mat.name))
                            mats.Add((FemMaterial)mat.Clone());
                }
                // A name or pattern that matches nothing is an error rather than an empty output.
                if (mats.Count == 0)
                {
                    throw new Exception(
                      "Could not find material that matches '" + name + "'");
                }
            }
            else
            {
                // Input that converts to neither an integer nor a string stops the solve.
                throw new Exception("Wrong type in input-plug 'Name|Ind'");
            }

            // The family filter (trait 0) runs before the name filter (trait 1), so the name
            // dropdown is rebuilt from the family-filtered list.
            mats = preselectMaterial(mats, 0, _familyDrop);
            mats = preselectMaterial(mats, 1, _nameDrop);

            // assemble output list
            if (mats.Count == 1)
            {
                // Cloning again keeps the output apart from the table, which matters for the index
                // branch, where mats[0] is the table's own object, possibly from the shared
                // default table. The clone's identifiers are then replaced by all of beamIds.
                mats[0] = (FemMaterial)mats[0].Clone();
                mats[0].clearBeamIDs();
                foreach (string beamId in beamIds)
                    mats[0].AddBeamId(beamId);
                if (color != null)
                    mats[0].color = color;
            }
            else
            {
                // blowUp is applied with mats.Count before the loop reads beamIds[j] for each j,
                // so with several materials each one receives exactly one identifier.
                Utils.blowUp(beamIds, mats.Count);
                for (int j = 0; j < mats.Count; j++)
                {
                    mats[j] = (FemMaterial)mats[j].Clone();
                    mats[j].clearBeamIDs();
                    mats[j].AddBeamId(beamIds[j]);
                    if (color != null)
                        mats[j].color = color;
                }
            }

            // ToGH.Values wraps the results back into goo for the list output.
            DA.SetDataList(0, ToGH.Values(mats));
        }

        private void _typeDrop__valueChanged(object sender, EventArgs e)
        {
            ExpireSolution(true);
        }

        private void _gradeDrop__valueChanged(object sender, EventArgs e)
        {
            ExpireSolution(true);
        }

        private void _familyDrop__valueChanged(object sender, EventArgs e)
        {
            ExpireSolution(true);
        }

        /// <summary>
        /// Rebuilds a dropdown as '---all---' followed by the given names and tries to keep the
        /// previous selection. Only the position is kept, not the text, and only while it is below
        /// the new item count. If the list changes, the same index may point at a different name.
        /// With an empty list the dropdown is left cleared.
        /// </summary>
        private void updateDropDownMenu(MenuDropDown _DDList, List<string> _mats)
        {
            int index = _DDList.Value;
            _DDList.Clear();

            if (_mats.Count > 0)
            {
                _DDList.AddItem("---all---", "---all---");
                for (int i = 0; i < _mats.Count; i++)
                    _DDList.AddItem(_mats[i], _mats[i]);
                if (_DDList.Items.Count > index)
                    _DDList.Value = index;
            }
        }

        private List<FemMaterial> preselectMaterial(List<FemMaterial> mats,
          int trait_ind, MenuDropDown _DDList)
        {
            // done acts as a set: each trait is added to list once, in the order it first appears
            // among mats.
            Dictionary<string, bool> done = new Dictionary<string, bool>();
            List<string> list = new List<string>();
            foreach (FemMaterial mat in mats)
            {
                string typeTrait = mat.trait(trait_ind);
                bool alreadyDone;
                if (!done.TryGetValue(typeTrait, out alreadyDone))
                {
                    done[typeTrait] = true;
                    list.Add(typeTrait);
                }
            }
            updateDropDownMenu(_DDList, list);
            // Value 0 is '---all---' and returns mats unchanged; any other value is shifted down
            // by one to index list. For example, traits ['steel','timber'] with Value 2 give
            // list[1], keeping only 'timber' materials.
            if (_DDList.Value != 0)
            {
                List<FemMaterial> mats2 = new List<FemMaterial>(mats.Count);
                string name = list[_DDList.Value - 1];
                foreach (FemMaterial mat in mats)
                {
                    if (name == mat.trait(trait_ind))
                        mats2.Add(mat);
                }
                return mats2;
            }
            return mats;
        }
    }
}
