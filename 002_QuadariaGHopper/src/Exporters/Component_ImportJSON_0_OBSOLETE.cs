/*
 * Hidden predecessor of the import component: it deserializes a model from a JSON string or from a
 * file, and only the path's ending decides whether BSON is used. A path ending in "BSON" in any
 * letter case is read as a BSON file, even when a string is connected. Otherwise a connected JSON
 * string is used, and the file is read only when no string arrives. The path is kept in
 * _importPath, persisted through Write and Read, and can be set through a dialog in the context
 * menu.
 */
using System;
using System.Text;
using System.IO;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Quadaria.Exporters;
using Quadaria.Geometry;
using Quadaria.Models;

using Quadaria.GHopper.Utilities;
using Quadaria.Utilities;
using Grasshopper.GUI.HTML;
using System.Windows.Forms;

namespace Quadaria.GHopper.Exporters
{
    public class Component_ImportJSON_0_OBSOLETE
        : GH_Component
    {
        /// <summary>
        /// Empty default for the path input.
        /// </summary>
        private static readonly string DefaultImportPath = string.Empty;
        /// <summary>
        /// Last path used; every solution overwrites it, it is persisted with the document, and the
        /// dialog starts from it.
        /// </summary>
        private string _importPath = string.Empty;

        #region component main routines

        /// <summary>
        /// Main constructor
        /// </summary>
        public Component_ImportJSON_0_OBSOLETE()
            : base("Import Model from JSON (CyveBex)", "ImpFromJSON",
                "Import model from JSON-file.",
                CategoryName.name(),
                SubCategoryName.export())
        { }


        /// <summary>
        /// Unique id
        /// </summary>
        public override Guid ComponentGuid =>
            new Guid("75afbcee-6f4d-4ec0-8393-496a2c7bb885");

        /// <summary>
        /// Hide obsolete component
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override System.Drawing.Bitmap Icon =>
            Properties.Resources.JSON_Import;

        #endregion //component main routines

        #region I/O

        /// <summary>
        /// Restores the stored path on document load; if the document has no ImportPath entry, the
        /// empty default stays.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            if (reader.ItemExists("ImportPath"))
            {
                this._importPath = reader.GetString("ImportPath");
            }
            return base.Read(reader);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The base state is written first and its success is returned; the path entry is
            // appended.
            bool succes = base.Write(writer);
            writer.SetString("ImportPath", this._importPath);
            return succes;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("JSON", "JSON", "Json-string for deserializing a model. Alternatively set a path to a file to read from.", GH_ParamAccess.item);
            // Optional, so a file path alone can drive the import.
            Params.Input[0].Optional = true;
            // Optional as well; with only a JSON string connected, the path stays empty and is not
            // used.
            pManager.AddTextParameter("Path", "Path", "Path to file for import: use '*.bson' for importing BSON-files, any other extension for importing JSON-files.", GH_ParamAccess.item, _importPath);
            // all parameters optional
            Params.Input[1].Optional = true;
        }

        protected override void RegisterOutputParams(
            GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Models.Param_Model(), "Model", "Model", "Deserialized model.", GH_ParamAccess.item);
        }

        #endregion I/O

        #region Solver
        
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Stays null when input 0 supplies nothing, which sends the JSON branch to the file.
            string json_in = null;

            // inputs
            _ = DA.GetData(0, ref json_in);
            
            Model mdl_out = null;

            GH_String gh_path = new GH_String(DefaultImportPath);
            _ = DA.GetData(1, ref gh_path);
            // The path from input 1, or the empty default when none is given, is stored for
            // persistence.
            this._importPath = gh_path.Value;

            // Example: 'model.bson' upper-cases to 'MODEL.BSON' and is read as a BSON file, and
            // any string on input 0 is then ignored; 'model.json' goes to the JSON branch.
            if (this._importPath.Trim().ToUpper().EndsWith("BSON"))
            {
                // Deserialize the model from the BSON.
                using (StreamReader stream_wrt = new StreamReader(this._importPath))
                {
                    // Only the reader's BaseStream is passed on, so the BSON bytes are read raw;
                    // the using block closes the file afterwards.
                    mdl_out = ModelSerializer.FromBson(stream_wrt.BaseStream);
                }
            }
            else
            {
                // Deserialize the model from the JSON.
                if (json_in == null)
                {
                    // The file is read only when no string was given; with an empty path as well,
                    // File.ReadAllText receives an empty string and throws an ArgumentException.
                    json_in = System.IO.File.ReadAllText(this._importPath);
                }
                // Parses the connected string, or the file contents read just above.
                mdl_out = ModelSerializer.FromJson(json_in);
            }
            // The deserialized model is the single output.
            DA.SetData(0, mdl_out);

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
            // The stored path, possibly a full file name, is the dialog's starting location.
            dlg.InitialDirectory = this._importPath;
            dlg.Title = "Select a bson/json file for export";

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Grasshopper.Kernel.Data.GH_Path paths = new Grasshopper.Kernel.Data.GH_Path(0);
                Params.Input[1].ClearData();
                // Replaces the data of input 1 with the chosen file name in branch {0}, index 0.
                Params.Input[1].AddVolatileData(paths, 0, new GH_String(dlg.FileName));
                ExpirePreview(true);
                // Recomputing with true makes the next solution read the chosen file.
                ExpireSolution(true);
            }
        }


        #endregion
    }
}
