using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace Quadaria.CrossSections
{
    public class CroSecTable : CSVReader
    {
        private List<CroSec> _crosecs = new List<CroSec>();
        public CroSecTable() : base()
        {
        }

        /// <summary>
        /// the cross sections that where read by the last 'read' operation
        /// </summary>
        public List<CroSec> crosecs { get => _crosecs; }

        /// <summary>
        /// generation of cross section types from the types read from disc
        /// </summary>
        /// <param name="tr">current table row</param>
        /// <param name="msg">error message in case something went wrong</param>
        /// <returns>an instance of a cross section</returns>
        public CroSec buildCroSecFromTableRow(CroSecTableRow tr, ref string msg)
        {
            CroSec csec;
            Materials.FemMaterial fem_material = null;
            System.Drawing.Color? color = null;
            switch (tr.shape)
            {
                // create CroSec_beam
                case "S":
                    csec = new CroSec_Spring();
                    break;
                case "I":
                    csec = new CroSec_I(tr.family, tr.name, tr.country, color, fem_material);
                    break;
                case "T":
                    csec = new CroSec_T(tr.family, tr.name, tr.country, color, fem_material);
                    break;
                case "[]":
                    csec = new CroSec_Box(tr.family, tr.name, tr.country, color, fem_material);
                    break;
                case "V":
                    csec = new CroSec_Trapezoid(tr.family, tr.name, tr.country, color, fem_material);
                    break;
                case "O":
                    csec = new CroSec_Circle(tr.family, tr.name, tr.country, color, fem_material);
                    break;
                default:
                    throw new Exception("Unknown cross section shape '" + tr.shape + "'.");
            }
            msg += csec.readFromTableRow(tr);
            csec.AddElemId(string.Empty); // it is added for every elem
            return csec;
        }

        /// <summary>
        ///  read binary file
        ///  format string: <family>;<name>;<id>;(<height>)? <shape>
        ///  <id>: C for channel, L for angle profile, [ for hollow profile "[",
        ///        U for polar profile, > for trapezoid profile
        ///  <family>, <name> : identifier strings
        ///  <height> : for channels, hollow profiles and trapezoid profiles,
        ///               the profiles height is missing in the id
        ///  </summary>
        ///  <param name="path"> the path and filename of the csv file to read</param>
        public string read(string path)
        {
            string ext = Path.GetExtension(path).ToLower();

            if (Path.GetExtension(path).ToLower() == ".dat")  // old binary version
            {
                IFormatter formatter = ModelSerializer.GetInstance().Formatter;
                using (FileStream fileStream = File.OpenRead(path))
                {
                    _crosecs = (List<CroSec>)formatter.Deserialize(fileStream);
                }
                return string.Empty;
            }
            else if (Path.GetExtension(path).ToLower() == ".bin")  // new binary version
            {
                using (FileStream fileStream = File.OpenRead(path))
                {
                    BinaryReader brs = new BinaryReader(fileStream);
                    _crosecs = CroSecReaderWriter.read(brs);
                }
                return string.Empty;
            }

            return this.read(path, -1);
        }


        /// <summary>
        /// read csv file where family & name fields are overwritten by fieldID values
        /// </summary>
        /// <param name="path"> the path and filename of the csv file to read</param>
        /// <param name="fieldID"> new strings written to family & name </param>
        public string read(string path, int fieldID)
        {
            string ret = string.Empty;
            int start_with = itemsTable.Count;
            this.read(path, fieldID, true, true);
            CroSecTableRow tr = new CroSecTableRow();

            for (int iT = start_with; iT < itemsTable.Count; ++iT)
            {
                if (tr.readFromTable(itemsTable[iT]))
                {
                    CroSec crosec = buildCroSecFromTableRow(tr, ref ret);
                    _crosecs.Add(crosec);
                }
                else
                {
                    ret +=
                        "Could not read data from row " +
                        this.lineNumber(iT).ToString() + ".\n";
                }
            }
            return ret;
        }

    }  // CroSecTable
}
