/*
 * Serializes a model to JSON or BSON, writes it to a file when a path is given, and returns the
 * serialized text. SolveInstance reads the model, the path and the BSON toggle. It chooses BSON
 * when the toggle is set or the path ends in "BSON" in any letter case, and hands the model to
 * ModelSerializer. Each solution stores the path in _exportPath, which Write saves with the
 * document and Read restores. The context-menu item opens a save dialog, puts the chosen file into
 * the path input and recomputes the solution.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;

using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.GHopper.Models;
using Quadaria.Utilities;

using Quadaria.GHopper.Utilities;


namespace Quadaria.GHopper.Exporters
{
    public class Component_ExportJSON
        : GH_Component
    {
        /// <summary>
        /// Empty default for the path input: with an empty path the serialized model is only
        /// returned, never written to disk.
        /// </summary>
        private static readonly string DefaultExportPath = string.Empty;
        /// <summary>
        /// Default of the BSON toggle, so JSON is produced unless the toggle or the path asks for
        /// BSON.
        /// </summary>
        private bool DefaultToBSON = false;
        /// <summary>
        /// Last path used; every solution overwrites it from input 1, Write persists it, and the
        /// file dialog starts from it.
        /// </summary>
        private string _exportPath = string.Empty;

        #region component main routines

        /// <summary>
        /// Main constructor
        /// </summary>
        public Component_ExportJSON()
            : base("Export Model to JSON/BSON (CyveBex)", "ExTo(J|B)SON",
                "Export model to JSON or BSON-file.",
                CategoryName.name(),
                SubCategoryName.export())
        { }


        /// <summary>
        /// Unique id
        /// </summary>
        public override Guid ComponentGuid =>
            new Guid("0E1130CC-C477-4106-BF00-C018D83794A9");

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override System.Drawing.Bitmap Icon =>
            Properties.Resources.JSON_Export;

        #endregion //component main routines

        #region I/O

        /// <summary>
        /// Restores the stored path when a document is opened; if the document has no ExportPath
        /// entry, the empty default stays.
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
            // The base state is written first and its success flag is returned; the extra path
            // entry does not change that result.
            bool succes = base.Write(writer);
            writer.SetString("ExportPath", this._exportPath);
            return succes;
        }

        /// <summary>
        /// Add and Register Function Component Inputs
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Models.Param_Model(), "Model", "Model", "Model to be serialized.", GH_ParamAccess.item);
            pManager.AddTextParameter("Path", "Path", "Path to file for export: use '*.bson' for exporting BSON-files, any other extension for exporting JSON-files.", GH_ParamAccess.item, _exportPath);

            // all parameters optional
            Params.Input[1].Optional = true;

            // Marking the inputs optional only after each is added keeps index 1 on the path and
            // index 2 on this boolean.
            pManager.AddBooleanParameter("Export to BSON?", "BSON?", "'True' if export should be to BSON.", GH_ParamAccess.item, this.DefaultToBSON);
            Params.Input[2].Optional = true;

        }


        /// <summary>
        /// Add and Register Function Component Outputs
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("(J|B)SON", "(J|B)SON", "JSON- or BSON-serialized model.", GH_ParamAccess.item);
        }

        #endregion I/O

        #region Solver

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"></param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Model in_model = null;
            // The return value is ignored; if no model arrives, in_model stays null and the check
            // below handles it.
            _ = DA.GetData(0, ref in_model);

            if (in_model == null)
            {
                // Without a model the component returns before setting its output.
                return;
            }

            var mdl = in_model.Value;

            // Pre-filled with the default, so an unconnected path input leaves an empty path and
            // GetData has a value to keep if it finds nothing.
            GH_String gh_path = new GH_String(DefaultExportPath);
            _ = DA.GetData(1, ref gh_path);
            this._exportPath = gh_path.Value;

            GH_Boolean gh_BSON = new GH_Boolean(this.DefaultToBSON);
            _ = DA.GetData(2, ref gh_BSON);
            bool toBSON = gh_BSON.Value;

            // Example: 'C:\out\model.bson' upper-cases to '...MODEL.BSON' and selects BSON even
            // with the toggle false; 'model.json' selects BSON only when the toggle is true. An
            // empty path selects BSON only through the toggle.
            if (this._exportPath.Trim().ToUpper().EndsWith("BSON") | toBSON)
            {
                // Serialize the model to BSON.
                MemoryStream bson_output = ModelSerializer.ToBson(mdl);
                // With an empty path the BSON is returned but no file is written.
                if(this._exportPath != string.Empty)
                {
                    StreamWriter stream_wrt = new StreamWriter(this._exportPath);
                    // WriteTo copies the whole memory stream into the file stream under the
                    // writer, so the bytes go out raw and not as encoded text.
                    bson_output.WriteTo(stream_wrt.BaseStream);
                    stream_wrt.Close();
                }
                // BSON is binary, so it is returned as Base64 text; Component_ImportJSON decodes
                // this form with Convert.FromBase64String when its BSON flag is set.
                DA.SetData(0, new GH_String(Convert.ToBase64String(bson_output.ToArray())));
            }
            else
            {
                // Serialize the model to JSON.
                string json_output = ModelSerializer.ToJson(mdl);
                if (this._exportPath != string.Empty)
                {
                    StreamWriter stream_wrt = new StreamWriter(this._exportPath);
                    stream_wrt.Write(json_output);
                    stream_wrt.Close();
                }
                // The JSON text is returned whether or not a file was written.
                DA.SetData(0, new GH_String(json_output));
            }

        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown iMenu)
        {
            // Adds a context-menu entry that runs selectFilePath_Click.
            GH_DocumentObject.Menu_AppendItem(iMenu, "Select file path for export", this.selectFilePath_Click, Properties.Resources.Quadaria_EXCEL, true, false);
        }

        /// <summary>
        /// Popup for selecting a file path for export.
        /// </summary>
        /// <param name="sender">GH-File-Button</param>
        /// <param name="e">Wenthwhile information.</param>
        private void selectFilePath_Click(object sender, EventArgs e)
        {
            // InitialDirectory receives the stored path, which may be a full file name rather than
            // a folder.
            SaveFileDialog dlg = new SaveFileDialog()
            {
                InitialDirectory = this._exportPath,
                Filter = "bson files (*.bson)|*.bson|json files (*.json)|*.json|All files (*.*)|*.*",
                Title = "Select a bson/json file for export",
            };

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                Grasshopper.Kernel.Data.GH_Path paths = new Grasshopper.Kernel.Data.GH_Path(0);
                // Replaces the data of input 1 with the chosen file name, placed in branch {0} at
                // index 0.
                Params.Input[1].ClearData();
                Params.Input[1].AddVolatileData(paths, 0, new GH_String(dlg.FileName));
                ExpirePreview(true);
                // Expiring with recompute set to true runs SolveInstance again with the new path,
                // and that run writes the file.
                ExpireSolution(true);
            }
        }

        #endregion
    }
}
