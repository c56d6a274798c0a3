/*
 * Deserializes a model from a JSON or BSON string on the first input, or from a file named on the
 * second input, and outputs it as a model parameter. A connected string takes precedence, and the
 * file is read only when no string arrives. The BSON toggle and the file's '.bson' ending together
 * set the format, and a BSON string is expected as Base64 text, the form Component_ExportJSON
 * outputs. Each solution stores the path in _importPath, which Write and Read persist and the
 * context-menu dialog can set. With neither a string nor a path the solver throws.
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
    public class Component_ImportJSON
        : GH_Component
    {
        /// <summary>
        /// Empty default for the path: with no string input either, the solver has nothing to read
        /// and throws.
        /// </summary>
        private static readonly string DefaultImportPath = string.Empty;
        /// <summary>
        /// Default of the BSON toggle, so strings are parsed as JSON unless it is switched on.
        /// </summary>
        private bool DefaultFromBSON = false;
        /// <summary>
        /// Last path used; every solution overwrites it, Write persists it, and the dialog starts
        /// from it.
        /// </summary>
        private string _importPath = string.Empty;

        #region component main routines

        /// <summary>
        /// Main constructor
        /// </summary>
        public Component_ImportJSON()
            : base("Import Model from JSON or BSON (CyveBex)", "ImpFrom(J|B)SON",
                "Import model from JSON- or BSON-file or string.",
                CategoryName.name(),
                SubCategoryName.export())
        { }


        /// <summary>
        /// Unique id
        /// </summary>
        public override Guid ComponentGuid =>
            new Guid("0E2FB157-B182-4982-91FB-B609A432E973");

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
            // The base state is written first and its success is returned; the path entry is added
            // after it.
            bool succes = base.Write(writer);
            writer.SetString("ImportPath", this._importPath);
            return succes;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Optional, so the component can also run from the path alone.
            pManager.AddTextParameter("(J|B)SON", "(J|B)SON", "Json- or Bson-string for deserializing a model. Alternatively set a path to a file to read from.", GH_ParamAccess.item);
            Params.Input[0].Optional = true;            
            // The path default is the current _importPath, which is empty unless changed before
            // registration.
            pManager.AddTextParameter("Path", "Path", "Path to file for import: use '*.bson' for importing BSON-files, any other extension for importing JSON-files.", GH_ParamAccess.item, this._importPath);
            // all parameters optional
            Params.Input[1].Optional = true;

            // A file whose path ends in '.bson' is read as BSON whatever this flag says.
            pManager.AddBooleanParameter("Import from BSON?", "BSON?", "'True' if export should be to BSON.", GH_ParamAccess.item, this.DefaultFromBSON);
            // Each input is marked optional right after it is added, so indices 0, 1 and 2 match
            // the order of registration.
            Params.Input[2].Optional = true;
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
            // Stays null when input 0 supplies nothing; that is how the solver tells a string
            // source from a file source.
            string json_in = null;

            // inputs
            _ = DA.GetData(0, ref json_in);
            
            Model mdl_out = null;

            GH_String gh_path = new GH_String(DefaultImportPath);
            _ = DA.GetData(1, ref gh_path);
            // The path from input 1, or the empty default when none is given, becomes the
            // persisted _importPath.
            this._importPath = gh_path.Value;

            GH_Boolean gh_BSON = new GH_Boolean(this.DefaultFromBSON);
            _ = DA.GetData(2, ref gh_BSON);
            // && binds tighter than ||, so the extension counts only when there is no string.
            // Example: a string plus path 'm.bson' with the toggle false parses the string as
            // JSON; no string with the same path reads the file as BSON.
            bool fromBSON = gh_BSON.Value
                || json_in == null && this._importPath.Trim().EndsWith(".bson", StringComparison.OrdinalIgnoreCase);

            // The BSON flag decides the format of the string input; a file is also read as BSON
            // when its path ends in '.bson'.
            if (fromBSON)
            {
                // Deserialize the model from the BSON.
                if (json_in != null)
                {
                    // The string is Base64-decoded to bytes first; text that is not valid Base64
                    // makes Convert.FromBase64String throw a FormatException.
                    MemoryStream ms_in = new MemoryStream(Convert.FromBase64String(json_in));
                    mdl_out = ModelSerializer.FromBson(ms_in);
                }
                else if ( this._importPath != string.Empty )
                {
                    // The file is opened through a StreamReader but only its BaseStream is passed
                    // on, so the bytes are read raw; the using block closes the file after
                    // FromBson returns.
                    using (StreamReader stream_wrt = new StreamReader( this._importPath ))
                    {
                        mdl_out = ModelSerializer.FromBson(stream_wrt.BaseStream);
                    }
                }
                else { throw new Exception("There is no data to deserialize."); }
            }
            else
            {
                // Deserialize the model from the JSON.
                if (json_in != null)
                {
                    // A connected string is parsed directly, and the path is not consulted.
                    mdl_out = ModelSerializer.FromJson(json_in);
                }
                else if (this._importPath != string.Empty)
                {
                    // The whole file is read into one string before it is parsed.
                    string json_tmp = System.IO.File.ReadAllText(this._importPath);
                    mdl_out = ModelSerializer.FromJson(json_tmp);
                }
                else { throw new Exception("There is no data to deserialize."); }
            }
            // Reached only after one of the deserializing branches; every other case has already
            // thrown.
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
            // A save dialog is used to pick the file name; nothing is written by it, and only its
            // FileName is taken.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "bson files (*.bson)|*.bson|json files (*.json)|*.json|All files (*.*)|*.*";
            dlg.InitialDirectory = this._importPath;
            dlg.Title = "Select a bson/json file for export";

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Grasshopper.Kernel.Data.GH_Path paths = new Grasshopper.Kernel.Data.GH_Path(0);
                Params.Input[1].ClearData();
                // Replaces the data of input 1 with the chosen file name in branch {0}, index 0.
                Params.Input[1].AddVolatileData(paths, 0, new GH_String(dlg.FileName));
                ExpirePreview(true);
                // Recomputing with true makes the next solution read from the chosen file.
                ExpireSolution(true);
            }
        }


        #endregion
    }
}
