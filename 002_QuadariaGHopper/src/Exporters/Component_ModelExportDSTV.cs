/*
 * Exports a model as DStV text through a builder chosen in a radio-button menu on the component.
 * Setup builds the menu with five target programs and selects RStab8/RFEM by default, and changing
 * the selection re-runs the solution. SolveInstance calls fe2model on the model and creates the
 * builder for the selected index. It loads the matching cross-section alias table and lets
 * ExportDirector drive the builder. It then returns the builder's product and log, and writes the
 * product to the path when one is given. The path is kept in _exportPath, persisted through Write
 * and Read, and can be picked from a save dialog in the context menu.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.Exporters;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using UIWidgets = Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.Exporters
{
    /// <summary>
    /// GH-Component For Exporting DStV
    /// </summary>    
    public class Component_ModelExportDSTV
        : UIWidgets.GH_ExtendableComponent
    {
        /// <summary>
        /// Empty default: when input 1 supplies nothing, _exportPath falls back to this and no file
        /// is written.
        /// </summary>
        private static readonly string DefaultExportPath = string.Empty;

        /// <summary>
        /// RS5Check in options-menu of GH-controller
        /// </summary>
        UIWidgets.MenuRadioButton _rstab5Check;
        /// <summary>
        /// RS6Check in options-menu of GH-controller
        /// </summary>
        UIWidgets.MenuRadioButton _rstab6Check;
        /// <summary>
        /// RS7Check in options-menu of GH-controller
        /// </summary>
        UIWidgets.MenuRadioButton _rstab7Check;
        /// <summary>
        /// RS8Check in options-menu of GH-controller
        /// </summary>
        UIWidgets.MenuRadioButton _rstab8Check;
        /// <summary>
        /// Robot-Check in options-menu of GH-controller
        /// </summary>
        UIWidgets.MenuRadioButton _robotCheck;
        /// <summary>
        /// Radio_Group of options-menu of GH-controller
        /// </summary>
        UIWidgets.MenuRadioButtonGroup _renderGrp;

        /// <summary>
        /// exportpath
        /// </summary>
        string _exportPath = string.Empty;

        /// <summary>
        /// Initialize Component
        /// </summary>
        public Component_ModelExportDSTV()
            : base("Export Model to DStV (CyveBex)", "ExToDStV",
                  "Exports model to DStV file. A DStV-file is a STEP-derivative issued by the 'Deutscher Stahlbau-Verband'. Can be imported by e.g. RStab.",
                  CategoryName.name(),
                  SubCategoryName.export())
        {
            // Hidden switches off the component's preview; toolbar placement is set separately by
            // Exposure.
            Hidden = true;
        }

        /// <summary>
        /// Unique ID
        /// </summary>
        public override Guid ComponentGuid => new Guid("{F2FA5D8A-8060-4622-8D37-CD936937AF1C}");

        /// <summary>
        /// Position of the component in the toolbar
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Icon
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.Quadaria_RSTAB;


        #region I/O
        /// <summary>
        /// Restores the stored path on document load; if the document has no ExportPath entry, the
        /// empty default stays.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            if (reader.ItemExists("ExportPath"))
            {
                this._exportPath = reader.GetString("ExportPath");
            }
            return base.Read(reader);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The base state is written first and its success is returned; the path entry is
            // appended after it.
            bool succes = base.Write(writer);
            writer.SetString("ExportPath", this._exportPath);
            return succes;
        }

        /// <summary>
        /// Register Input-Parameter
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Models.Param_Model(), "Model", "Model", "Model to be exported", GH_ParamAccess.item);
            // Optional; without it the DStV text is still produced and returned, and only the file
            // write is skipped.
            pManager.AddTextParameter("Path", "Path", "Path to file for export. In case no filepath is given no file will be exported.", GH_ParamAccess.item, this._exportPath);
            // all parameters optional
            Params.Input[1].Optional = true;
        }

        /// <summary>
        /// Register Output-Parameter
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Output 0 receives the DStV text and output 1 the builder's log.
            pManager.Register_StringParam("DStV", "DStV", "resulting DStV string");
            pManager.Register_StringParam("Info", "Info", "information regarding the data-export.");
        }


        /// <summary>
        /// Setup Component-Properties
        /// </summary>
        /// <param name="attr">GH_ExtendableComponentAttributes</param>
        protected override void Setup(UIWidgets.GH_ExtendableComponentAttributes attr)
        {
            // The panel, menu and radio group are built when the component's attributes are set
            // up; the fields keep the references so SolveInstance can read the selection.
            UIWidgets.MenuPanel panel = new UIWidgets.MenuPanel(0, "panel_export");
            UIWidgets.GH_ExtendableMenu menu = new UIWidgets.GH_ExtendableMenu(0, "menu_export");
            menu.Name = "FEProgram";
            menu.Header = "Select the program you want to export DSTV-data to.";

            _renderGrp = new UIWidgets.MenuRadioButtonGroup(1, "radiogrp_export");
            // Subscribing here ties every selection change to _export_changed, which expires the
            // solution.
            _renderGrp.ValueChanged += _export_changed;
            _renderGrp.Direction = UIWidgets.MenuRadioButtonGroup.LayoutDirection.Vertical;
            // MaxActive and MinActive are both set to 1, and SolveInstance reads only the first
            // active index.
            _renderGrp.MaxActive = 1;
            _renderGrp.MinActive = 1;

            // The first constructor argument is the button's index in the group; SolveInstance
            // maps indices 0 to 4 to builders.
            _rstab5Check = new UIWidgets.MenuRadioButton(
                0, "radio_rs5", "RStab5 (engl.)", UIWidgets.MenuRadioButton.Alignment.Horizontal);

            _rstab6Check = new UIWidgets.MenuRadioButton(
                1, "radio_rs6", "RStab6 (engl.)", UIWidgets.MenuRadioButton.Alignment.Horizontal);

            _rstab7Check = new UIWidgets.MenuRadioButton(
                2, "radio_rs7", "RStab7 (engl.)", UIWidgets.MenuRadioButton.Alignment.Horizontal);

            _rstab8Check = new UIWidgets.MenuRadioButton(
                3, "radio_rs8", "RStab8/RFEM (engl.)", UIWidgets.MenuRadioButton.Alignment.Horizontal);

            _robotCheck = new UIWidgets.MenuRadioButton(
                4, "radio_robot", "Robot", UIWidgets.MenuRadioButton.Alignment.Horizontal);

            _renderGrp.AddButton(_rstab5Check);
            _renderGrp.AddButton(_rstab6Check);
            _renderGrp.AddButton(_rstab7Check);
            _renderGrp.AddButton(_rstab8Check);
            _renderGrp.AddButton(_robotCheck);

            // Index 3 makes RStab8/RFEM the default target.
            _renderGrp.SetActive(3);

            panel.AddControl(_renderGrp);
            menu.AddControl(panel);
            // The menu is attached to the component's attributes, which own its display.
            attr.AddMenu(menu);
        }

        #endregion


        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // collect data
            var goo_mdl = new GH_Model();
            // GetData's success decides the path: if input 1 yields nothing, _exportPath becomes
            // the empty default and the file write below is skipped.
            GH_String gh_path = new GH_String();
            this._exportPath = DA.GetData(1, ref gh_path) ? gh_path.Value : DefaultExportPath;
            // Without a model nothing is exported and neither output is set.
            if (DA.GetData(0, ref goo_mdl))
            {
                Quadaria.Models.Model mdl = goo_mdl.Value;
                // fe2model is applied to the model before ExportDirector receives it.
                mdl.fe2model();

                // Only the first entry of the active list decides the target.
                List<int> activeOutput = _renderGrp.GetActiveInt();

                BuilderDSTV eb;
                string croSecAliasNameFilePath;
                // Index 0 to 3 give BuilderDSTV_EnglishRStab with 'RSTAB5' to 'RSTAB8' and the
                // RStab alias file; 4 gives BuilderDSTV_EnglishRobot with the Robot alias file.
                // Any other value falls back to 'RSTAB' with the RStab aliases. Example: the
                // default index 3 yields 'RSTAB8' and CrossSectionNameAliases_RStab.csv.
                if (activeOutput[0] == 0)
                {
                    eb = new BuilderDSTV_EnglishRStab("RSTAB5", mdl.lc_combinator);
                    croSecAliasNameFilePath = Path.Combine(Quadaria.Utilities.Utils.crosssectionsPath(), "CrossSectionNameAliases_RStab.csv");
                }
                else if (activeOutput[0] == 1)
                {
                    eb = new BuilderDSTV_EnglishRStab("RSTAB6", mdl.lc_combinator);
                    croSecAliasNameFilePath = Path.Combine(Quadaria.Utilities.Utils.crosssectionsPath(), "CrossSectionNameAliases_RStab.csv");
                }
                else if (activeOutput[0] == 2)
                {
                    eb = new BuilderDSTV_EnglishRStab("RSTAB7", mdl.lc_combinator);
                    croSecAliasNameFilePath = Path.Combine(Quadaria.Utilities.Utils.crosssectionsPath(), "CrossSectionNameAliases_RStab.csv");
                }
                else if (activeOutput[0] == 3)
                {
                    eb = new BuilderDSTV_EnglishRStab("RSTAB8", mdl.lc_combinator);
                    croSecAliasNameFilePath = Path.Combine(Quadaria.Utilities.Utils.crosssectionsPath(), "CrossSectionNameAliases_RStab.csv");
                }
                else if (activeOutput[0] == 4)
                {
                    // Robot is the only target with its own builder type and its own alias file.
                    eb = new BuilderDSTV_EnglishRobot("ROBOT", mdl.lc_combinator);
                    croSecAliasNameFilePath = Path.Combine(Quadaria.Utilities.Utils.crosssectionsPath(), "CrossSectionNameAliases_Robot.csv");
                }
                else
                {
                    eb = new BuilderDSTV_EnglishRStab("RSTAB", mdl.lc_combinator);
                    croSecAliasNameFilePath = Path.Combine(Quadaria.Utilities.Utils.crosssectionsPath(), "CrossSectionNameAliases_RStab.csv");
                }

                // Check whether assumed cross section alias names are available. If so, set translation in ExportBuilder-object.
                var csAliasTable = new Quadaria.CrossSections.CroSecAliasNameTable();
                // Any exception while reading or applying the alias table is caught and turned
                // into a warning, so the export still runs without alias names.
                try
                {
                    if (croSecAliasNameFilePath != string.Empty)
                    {
                        csAliasTable.read(croSecAliasNameFilePath);
                        // The aliases are handed to the builder before ExportDirector drives it.
                        eb.setCroSecAliasNames(csAliasTable.alias_names);
                    }
                }
                catch
                {
                    string errorMsg = "Could not read table with cross section name aliases from "
                        + croSecAliasNameFilePath
                        + "\n All cross sections will therefore be exported as non-standard cross sections.";
                    // The warning names the alias file that failed and tells the user that cross
                    // sections are exported as non-standard.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, errorMsg);

                }

                //ExportDirector construct prescribed export
                new ExportDirector().ConstructExport(mdl,eb);
                // At this point ExportDirector has filled eb. gh_path.Value equals _exportPath
                // here, because a failed GetData leaves _exportPath empty and this block is
                // skipped.
                if (this._exportPath != string.Empty)
                {
                    StreamWriter swrt = new StreamWriter(gh_path.Value);
                    // The product is turned into text once for the file and again for the output.
                    swrt.Write(eb.getProduct().ToString());
                    swrt.Close();
                }
                DA.SetData(0, new GH_String(eb.getProduct().ToString()));
                // The log is read through the ExportBuilder type, to which the builder is cast.
                DA.SetData(1, new GH_String(((ExportBuilder)eb).getLog().ToString()));
            }
        }

        /// <summary>
        /// Register API-Menuitem
        /// </summary>
        /// <param name="iMenu">Opening...</param>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown iMenu)
        {
            // Adds the context-menu entry that opens the file dialog.
            GH_DocumentObject.Menu_AppendItem(iMenu, "Select file path to file for export", this.selectFilePath_Click, Properties.Resources.Quadaria_RSTAB, true, false);
        }

        /// <summary>
        /// The Action which will be performed if a new "export option" is selected in the checkbox-menu.
        /// </summary>
        /// <param name="sender">Export Radio Group</param>
        /// <param name="e">Wenthwhile information.</param>
        private void _export_changed(object sender, EventArgs e)
        {
            // Recomputes so the outputs follow the newly selected program.
            ExpireSolution(true);
        }

        /// <summary>
        /// Popup for selecting a file path for export.
        /// </summary>
        /// <param name="sender">GH-File-Button</param>
        /// <param name="e">Wenthwhile information.</param>
        private void selectFilePath_Click(object sender, EventArgs e)
        {
            // The stored path, possibly a full file name, is used as the dialog's starting
            // location.
            SaveFileDialog dlg = new SaveFileDialog()
            {
                InitialDirectory = _exportPath,
                Filter = "csv files (*.stp)|*.stp|All files (*.*)|*.*",
                Title = "Select a stp(DStV) file for export"
            };

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                Grasshopper.Kernel.Data.GH_Path paths = new Grasshopper.Kernel.Data.GH_Path(0);
                Params.Input[1].ClearData();
                // Replaces the data of input 1 with the chosen file name in branch {0}, index 0.
                Params.Input[1].AddVolatileData(paths, 0, new GH_String(dlg.FileName));
                ExpirePreview(true);
                // Recomputing with true makes the next solution write the DStV text to the chosen
                // file.
                ExpireSolution(true);
            }


        }

    }

}
