/*
 * Supplies material tables: a lazily built, process-wide default table read from
 * MaterialProperties.csv, and a component that outputs either that default or a table read from a
 * chosen CSV path. The path comes from the input, or from a file dialog in the context menu that
 * injects the chosen file into that input. The stored _tablePath is saved with the document and
 * serves as the fallback when the input yields no data.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using RC = Rhino.Commands.Result;
using System.IO;
using Quadaria.Materials;
using GH = Grasshopper;
using GH_IO.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rhino;

namespace Quadaria.GHopper.Materials
{
    /// <summary>
    /// Holds the default materials once per process; Component_MaterialSelect and
    /// Component_Material_TableRead both read its gh_materials list directly, so any change to that
    /// list is seen by every consumer.
    /// </summary>
    public sealed class Default_Material_Table
    {
        public List<GH_FemMaterial> gh_materials =
          new List<GH_FemMaterial>();

        static readonly Object padlock = new Object();
        static Default_Material_Table instance = null;

        /// <summary>
        /// Runs only from Instance; if reading the file throws, the exception leaves Instance
        /// before the assignment, so instance stays null and the next access tries again.
        /// </summary>
        Default_Material_Table()
        {
            // read material table
            string path = Path.Combine(Quadaria.Utilities.Utils.materialsPath(), "MaterialProperties.csv");
            List<FemMaterial> materials = FemMaterial.readMaterialTable(path);
            foreach (FemMaterial mat in materials)
            {
                GH_FemMaterial gh_mat = new GH_FemMaterial(mat);
                gh_materials.Add(gh_mat);
            }
        }

        public static Default_Material_Table Instance
        {
            get
            {
                // The lock makes the null check and the creation one step, so concurrent first
                // callers build the table only once.
                lock (padlock)
                {
                    return instance ?? (instance = new Default_Material_Table());
                }
            }
        }

        /// <summary>
        /// After this, the next Instance access rereads the CSV file, while lists already handed
        /// out still refer to the old table's list.
        /// </summary>
        public static void ClearSingleton()
        {
            lock (padlock)
            {
                instance = null;
            }
        }
    }

    public class Component_Material_TableRead : GH_Component
    {
        string _tablePath = string.Empty;

        public Component_Material_TableRead() : base(
          "Read Material Table from File (CyveBex)",
          "ReadMatTable",
          "Reads a list of materials from a table given in csv-format.",
          CategoryName.name(),
          SubCategoryName.material()
        )
        {
            Hidden = true;
        }

        public override Guid ComponentGuid
        { get { return new Guid("C00510E4-0563-4657-9C61-34768A9C4E40"); } }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon
        {
            get
            {
                // Sets the icon.
                return Properties.Resources.MaterialTableFromFile;
            }
        }

        public override bool Read(GH_IReader reader)
        {
            // Documents saved without the key keep the empty default, which selects the default
            // table.
            if (reader.ItemExists("TablePath"))
                _tablePath = reader.GetString("TablePath");
            return base.Read(reader);
        }

        public override bool Write(GH_IWriter writer)
        {
            bool succ = base.Write(writer);
            writer.SetString("TablePath", _tablePath);
            return succ;
        }

        protected override
        void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The input's default value is the empty _tablePath, so an unconnected input resolves
            // to the default table.
            _tablePath = string.Empty;
            pManager.AddTextParameter("File path of cross section table",
                                      "Path",
                                      "File path to the location of the cross section table.",
                                      GH_ParamAccess.item,
                                      _tablePath);
            Params.Input[0].Optional = true;
        }

        protected override void RegisterOutputParams(
          GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_FemMaterial(), "Material", "Mat", "Material properties");
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">Grasshopper interface.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_FemMaterial> materials;

            // Here I catch the variables coming in left plug _tablePath
            GH_String ghTablePath = new GH_String(_tablePath);
            DA.GetData(0, ref ghTablePath);

            // An empty path outputs the shared default list itself, not a copy.
            if (ghTablePath.Value == string.Empty)
            {
                materials = Default_Material_Table.Instance.gh_materials;
            }
            else
            {
                try
                {
                    // Any read failure becomes an error message on the component, and the output
                    // is left unset for this solve.
                    materials = ToGH.Values(FemMaterial.readMaterialTable(ghTablePath.Value));
                }
                catch (Exception e)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                    return;
                }
            }

            DA.SetDataList(0, materials);
        }

        protected override void AppendAdditionalComponentMenuItems(
          ToolStripDropDown iMenu)
        {
            Menu_AppendItem(iMenu,
                            "Select file path to material definitions",
                            selectFilePath_Click,
                            Properties.Resources.MaterialSelektor,
                            true,
                            false);
        }

        private void selectFilePath_Click(Object sender, EventArgs e)
        {
            var fileDialog = new OpenFileDialog
            {
                Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*",
                InitialDirectory = _tablePath,
                Title = "Select a csv file with definitions of material properties",
            };

            // On confirmation, the chosen file replaces the input's current volatile data at path
            // {0} and the component is recomputed.
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // erase hardcoded value
                var path = new GH_Path(0);
                Params.Input[0].ClearData();
                Params.Input[0].AddVolatileData(path, 0, new GH_String(fileDialog.FileName));
                ExpirePreview(true);
                ExpireSolution(true);
            }
        }
    }
}
