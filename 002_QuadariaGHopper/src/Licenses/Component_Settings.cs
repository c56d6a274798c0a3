/*
 * A Grasshopper component that rebuilds the shared settings and default-data singletons, applies
 * extra settings lines from its first input, and outputs the resulting settings text. A drop-down
 * in the component's extended menu picks the length unit. Changing it expires the solution, and on
 * the rerun the chosen unit is written into the settings under "UnitLength". The settings reader
 * is a process-wide singleton, so one run affects every open definition. The generic input is
 * passed through unchanged so that wiring can fix when this component runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;

using Grasshopper.Kernel;

using Quadaria.GHopper.Utilities;
using Quadaria.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;

using Grasshopper.Kernel.Types;


namespace Quadaria.GHopper.Licenses {
    public class Component_Settings : GH_ExtendableComponent {
        public Component_Settings()
            : base("Settings (CyveBex)",
                "Settings",
                "Lets you customize the program appearance and general properties like in the 'quadaria.ini'-file. " +
                "Recompute the solution to see the impact of the changed settings (Press F5). " +
                "In order to make 'Settings' the first component of the definition to execute select it and press Ctrl+B " +
                "(see https://www.grasshopper3d.com/forum/topics/order-of-execution-for-unconnected-components).",
                CategoryName.name(),
                SubCategoryName.license()) { 
                    // Hidden turns off the component's geometry preview by default.
                    Hidden = true;
            }

        #region IGH_Component Properties

        /// <summary>
        /// Grasshopper stores this GUID in saved definitions to find the component again, so
        /// changing it breaks existing files.
        /// </summary>
        public override Guid ComponentGuid {
            get {
                return new Guid("{BC2CAB6F-9838-4823-B483-5D6B4F9A19E7}");
            }
        }

        public override GH_Exposure Exposure {
            get {
                return GH_Exposure.primary;
            }
        }

        protected override System.Drawing.Bitmap Icon {
            get {
                return Properties.Resources.Settings;
            }
        }
        #endregion

        #region IGH_Component Methods
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {

            // Index 0 takes a list of text and defaults to an empty string, so the component still
            // solves with nothing connected.
            pManager.AddTextParameter(
                "New Settings",
                "New Settings",
                "Text/Value pairs for customizing the program properties. See the 'quadaria.ini'-file for further information. Same syntax applies here.\n " +
                "Attention: the settings impact all loaded GH-definitions. " +
                    "Create a dummy connection from the output of this component to the definitions " +
                    "input to make sure that this component runs first.\n" +
                "Otherwise you will have to reevaluate the definition once so that the settings of this component take effect.",
                GH_ParamAccess.list, string.Empty);

            // Index 1 accepts any data type. Its only role is to be copied to output 1.
            pManager.AddGenericParameter("Generic Input", "Generic In", "Generic input that will come out unchanged at 'Generic Output'. Use this to make sure that the component gets executed at the beginning or end of a GH definition.",
                GH_ParamAccess.list);

            // Marks the generic input as optional, so an unconnected plug does not block the
            // solution.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            // Output 0 carries the whole settings text. Output 1 mirrors the generic input.
            pManager.Register_StringParam("All Settings", "All Settings", "Information regarding the program settings. Can be used as a 'quadaria.ini'-file.");
            pManager.Register_GenericParam("Generic Output", "Generic out", "Generic output supplied at 'Generic Input' input-plug. Use this to make sure that the component gets executed at the beginning or end of a GH definition.");}

        // eventhandler for _unitInputLength
        void _unitInputLength__valueChanged(object sender, EventArgs e) {
            // A full expiry reruns SolveInstance, which copies the newly chosen unit into the
            // settings.
            ExpireSolution(true);
        }
        #endregion

        #region Implementing the widgets
        /// <summary>
        /// Built in Setup and read in SolveInstance through Items[Value].content to get the chosen
        /// unit string.
        /// </summary>
        MenuDropDown _unitInputLength;

        protected override void Setup(GH_ExtendableComponentAttributes attr) {
            MenuPanel panel_select = new MenuPanel(ElementIndex : 0, UniqueID : "panel_select") {
                Name = "Controls the physical unit to be used for importing geometry like curves and meshes.",
                Header = "Controls the physical unit to be used for importing geometry like curves and meshes.",
            };


            GH_ExtendableMenu menu_select = new GH_ExtendableMenu(
                ElementIndex : 0,
                UniqueID     : "menu_select") {
                Name = "Select",
                Header = "Widgets to control the physical units to be used for input and output."
            };

            MenuStaticText mst_unit_length = new MenuStaticText() {
                Text = "Geometry Input Unit",
                Header = "Select the length unit for geometric input."
            };

            // Entries get indices in the order they are added, so "m" is 0 and "mm" is 2.
            // SolveInstance relies on Items[Value].
            _unitInputLength = new MenuDropDown(ElementIndex: 2, UniqueID: "dropdown_unit_length", UniqueName: "unit_length") { VisibleItemCount = 5 };
            _unitInputLength.AddItem("m", "m");
            _unitInputLength.AddItem("cm", "cm");
            _unitInputLength.AddItem("mm", "mm");
            _unitInputLength.AddItem("µ", "µ");
            _unitInputLength.AddItem("ft", "ft");
            _unitInputLength.AddItem("in", "in");

            // Falls back to "m" when the settings have no "UnitLength" key.
            string unit = INIReader.Instance().asString("UnitLength", "m");

            // Selects the entry whose content equals the trimmed setting. For example, "mm "
            // matches index 2. If nothing matches, Value is not changed here.
            foreach (MenuDropDown.Entry entry in _unitInputLength.Items) {
                if (unit.Trim() == entry.content) {
                    _unitInputLength.Value = entry.index;
                }
            }

            // The handler is attached after the initial Value is set, so that assignment cannot
            // expire the solution from inside Setup.
            _unitInputLength.ValueChanged += _unitInputLength__valueChanged;
            _unitInputLength.Header = "Set here the country of origin.\n";


            panel_select.AddControl(mst_unit_length);
            panel_select.AddControl(_unitInputLength);

            menu_select.AddControl(panel_select);

            // Attaching the menu to the component's attributes is what makes the panel appear on
            // the canvas.
            attr.AddMenu(menu_select);
        }
        #endregion

        /// <summary>
        /// Singletons are cleared before INIReader.Instance() is called, so the reader used below
        /// is obtained after the reset. Input lines are then applied to that reader.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA) {

            // re-create singeltons
            INIReader.ClearSingleton(); UnitsConversionFactory.ClearSingleton();
            Quadaria.Materials.Material_Default.ClearSingleton();
            Quadaria.CrossSections.CroSec_Default.ClearSingleton();
            Materials.Default_Material_Table.ClearSingleton();
            Materials.Default_Material_Table.ClearSingleton();
            CrossSections.Default_CroSec_Table.ClearSingleton();

            INIReader ir = INIReader.Instance();
            if (ir.warning != string.Empty) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ir.warning);
            }

            List<GH_String> additional_settings = new List<GH_String>();
            DA.GetDataList(0, additional_settings);

            foreach (GH_String single_entry in additional_settings) {
                // One input string can hold several settings lines. "A=1\nB=2" becomes two lines
                // that are passed together to readValues.
                string[] single_lines = single_entry.Value.Split('\n');
                ir.readValues(new List<string>(single_lines));
            }

            List<IGH_Goo> generic_port = new List<IGH_Goo>();
            DA.GetDataList(1, generic_port);

            // the following code is just a cosmetic touch
            if (!ir.Values.TryGetValue("UnitLength", out string unit_length) || "\"" + _unitInputLength.Items[_unitInputLength.Value].content + "\"" != unit_length) {
                ir.Values["UnitLength"] = "\"" + _unitInputLength.Items[_unitInputLength.Value].content + "\"";
            }

            // update singletons
            UnitsConversionFactory.ClearSingleton();
            Quadaria.Materials.Material_Default.ClearSingleton();
            Quadaria.CrossSections.CroSec_Default.ClearSingleton();
            Materials.Default_Material_Table.ClearSingleton();
            Materials.Default_Material_Table.ClearSingleton();
            CrossSections.Default_CroSec_Table.ClearSingleton();
            UnitsConversionFactory.ClearSingleton();


            // Output
            DA.SetData(0, new GH_String(ir.Contents()));
            // The generic input goes out unchanged. Connecting it downstream forces this component
            // to solve first.
            DA.SetDataList(1, generic_port);
        }
    }
}
