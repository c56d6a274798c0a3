/*
 * Hidden predecessor of the JSON/BSON export component: it serializes a model to JSON, or to BSON
 * when the path ends in "BSON". Only the path decides the format, since there is no BSON toggle.
 * JSON is returned as text and written to disk only when a path is given. For BSON the file is
 * always written and the output carries a message naming it. The path is kept in _exportPath,
 * stored by Write, restored by Read, and can be set through a save dialog from the context menu.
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
    public class Component_ExportJSON_0_OBSOLETE
        : GH_Component
    {
        /// <summary>
        /// Empty default: without a path the JSON branch runs and nothing is written.
        /// </summary>
        private static readonly string DefaultExportPath = string.Empty;
        /// <summary>
        /// Last path used; every solution overwrites it from input 1, and it is persisted with the
        /// document and used as the dialog's start.
        /// </summary>
        private string _exportPath = string.Empty;

        #region component main routines

        /// <summary>
        /// Main constructor
        /// </summary>
        public Component_ExportJSON_0_OBSOLETE()
            : base("Export Model to JSON (CyveBex)", "ExToJSON",
                "Export model to JSON or BSON-file.",
                CategoryName.name(),
                SubCategoryName.export())
        { }


        /// <summary>
        /// Unique id
        /// </summary>
        public override Guid ComponentGuid =>
            new Guid("ebfe7008-31f5-4d39-8b8c-b602c6426762");

        /// <summary>
        /// Hide obsolete component
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override System.Drawing.Bitmap Icon =>
            Properties.Resources.JSON_Export;

        #endregion //component main routines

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
            // The base state is written first; only its success is reported, and the path entry is
            // appended after it.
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
            // The path is optional; leaving it out still yields JSON on the output.
            pManager.AddTextParameter("Path", "Path", "Path to file for export: use '*.bson' for exporting BSON-files, any other extension for exporting JSON-files.", GH_ParamAccess.item, _exportPath);

            // all parameters optional
            Params.Input[1].Optional = true;
        }


        /// <summary>
        /// Add and Register Function Component Outputs
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // One text output carries either the JSON or, in the BSON case, a status message.
            pManager.AddTextParameter("JSON", "JSON", "JSON-Serialized model.", GH_ParamAccess.item);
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
            // The return value is ignored; a missing model leaves in_model null and is handled
            // below.
            _ = DA.GetData(0, ref in_model);

            if (in_model == null)
            {
                // Without a model the component returns and no output is set.
                return;
            }

            var mdl = in_model.Value;

            // Pre-filled so that an unconnected path input leaves an empty path.
            GH_String gh_path = new GH_String(DefaultExportPath);
            _ = DA.GetData(1, ref gh_path);
            this._exportPath = gh_path.Value;

            // Example: 'data.bson' and 'data.BSON' both upper-case to an ending of "BSON" and take
            // this branch; an empty path or 'data.json' takes the JSON branch.
            if (this._exportPath.Trim().ToUpper().EndsWith("BSON"))
            {
                // Serialize the model to BSON.
                StreamWriter stream_wrt = new StreamWriter(this._exportPath);
                // No emptiness check is needed here, because a path ending in "BSON" is never
                // empty; WriteTo copies the whole serialized stream into the file.
                ModelSerializer.ToBson(mdl).WriteTo(stream_wrt.BaseStream);
                stream_wrt.Close();
                // The output reports the file name instead of carrying the binary data.
                DA.SetData(0, new GH_String("BSON-File was written to file '" + this._exportPath + "'."));
            }
            else
            {
                // Serialize the model to JSON.
                string json_output = ModelSerializer.ToJson(mdl);
                // An empty path skips writing, and the JSON is only returned.
                if(this._exportPath != string.Empty)
                {
                    StreamWriter stream_wrt = new StreamWriter(this._exportPath);
                    stream_wrt.Write(json_output);
                    stream_wrt.Close();
                }
                
                // The JSON is returned whether or not it was written to a file.
                DA.SetData(0, new GH_String(json_output));
            }

        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown iMenu)
        {
            // Adds the context-menu entry that opens the file dialog.
            GH_DocumentObject.Menu_AppendItem(iMenu, "Select file path for export", this.selectFilePath_Click, Properties.Resources.Quadaria_EXCEL, true, false);
        }

        /// <summary>
        /// Popup for selecting a file path for export.
        /// </summary>
        /// <param name="sender">GH-File-Button</param>
        /// <param name="e">Wenthwhile information.</param>
        private void selectFilePath_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "bson files (*.bson)|*.bson|json files (*.json)|*.json|All files (*.*)|*.*";
            // The stored path is used as the starting location and may be a full file name.
            dlg.InitialDirectory = _exportPath;
            dlg.Title = "Select a bson/json file for export";

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Grasshopper.Kernel.Data.GH_Path paths = new Grasshopper.Kernel.Data.GH_Path(0);
                // Replaces the data of input 1 with the chosen file name in branch {0}, index 0.
                Params.Input[1].ClearData();
                Params.Input[1].AddVolatileData(paths, 0, new GH_String(dlg.FileName));
                ExpirePreview(true);
                // Recomputing with true makes the next SolveInstance use and write to the chosen
                // file.
                ExpireSolution(true);
            }


        }

        #endregion
    }
}
