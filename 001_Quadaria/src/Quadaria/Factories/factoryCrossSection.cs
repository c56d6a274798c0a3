/*
 * Builds cross-section objects from plain numbers: box, trapezoid, circular hollow, layered shell,
 * single-material shell and spring sections. It can also read a section table from a file. Each
 * method passes its arguments to a constructor and returns the new object without keeping state.
 * Only the reinforced concrete shell method derives values. It converts centimetre inputs and
 * places four reinforcement layers around one concrete layer.
 */
using System;
using System.Collections.Generic;
using Quadaria.Materials;
using Quadaria.CrossSections;
using Quadaria.Utilities;
using System.Drawing;

namespace Quadaria.Factories
{
    public class FactoryCrossSection
    {

        public CroSec_Box Box(
            double height = 10, double ufWidth = 5, double lfWidth = 5,
            double ufThick = 0.4, double lfThick = 0.4, double wThick = 0.4,
            double rFillet = 0.006, double r1Fillet = -1,
            FemMaterial material = null,
            string family = "RO", string name = "RO114.3/4", string country = "Germany",
            Color? color = null)
        {
            return new CroSec_Box(
                family,
                name, country,
                color,
                material, height, ufWidth,
                lfWidth, ufThick, lfThick, wThick, rFillet,
                r1Fillet);
        }

        /// <summary>
        /// Declared to return CroSec_Box while constructing a CroSec_Trapezoid, so CroSec_Trapezoid
        /// must be assignable to CroSec_Box. The constructor receives lfWidth before ufWidth.
        /// </summary>
        public CroSec_Box Trapezoid(
            double height = 10, double ufWidth = 5, double lfWidth = 5, FemMaterial material = null,
            string family = "RO", string name = "RO114.3/4", string country = "Germany",
            Color? color = null)
        {
            return new CroSec_Trapezoid(family, name, country, color, material, height, lfWidth, ufWidth);
        }

        public CroSec_Circle CircularHollow(
            double diameter = 11.43, double thickness = 0.4, FemMaterial material = null,
            string family = "RO", string name = "RO114.3/4", string country = "Germany",
            Color? color = null)
        {
            return new CroSec_Circle(family, name, country, color, material, diameter, thickness);
        }

        /// <summary>
        /// The table is returned whatever read reports; the message from read is passed out through
        /// info.
        /// </summary>
        public CroSecTable ReadCrossSectionTable(string path, out string info)
        {
            CroSecTable result = new CroSecTable();
            info = result.read(path);
            return result;
        }

        

        /// <summary>
        /// Thicknesses, eccentricity and covers are taken in centimetres and converted with cmToM.
        /// reinfOri and the fixed layer angles are in degrees and passed through Utils.ToRad. Null
        /// materials fall back to the default concrete and reinforcing steel.
        /// </summary>
        public CroSec_Shell
        ReinforcedConcreteStandardShellConst(
            double concretThick = 20, double concretEccent = 0,
            List<double> reinfThick = null,
            List<double> reinfCover = null,
            double reinfOri = 0, FemMaterial concrete = null,
            FemMaterial reinf = null,
            string family = "", string name = "", string country = "",
            Color? color = null)
        {
            UnitConversion cmToM = UnitsConversionFactory.Conv().conversion["cm"];
            reinfThick = reinfThick ?? new List<double>() {0, 0, 0, 0};
            // Both lists are indexed 0 to 3 in the loop below, which is why blowUp is called with
            // four.
            Utils.blowUp(reinfThick, 4);
            reinfCover = reinfCover ?? new List<double>() {3.5, 4.5, -4.5, -3.5};
            Utils.blowUp(reinfCover, 4);
            // The two outer layers run at reinfOri and the two inner layers at reinfOri plus 90
            // degrees.
            List<double> reinfAngles = new List<double>() {0.0, 90.0, 90.0, 0.0};

            reinf = reinf ?? Material_Default.Instance().reinf_steel;
            concrete = concrete ?? Material_Default.Instance().concr;

            // The concrete layer comes first, followed by the four reinforcement layers in cover
            // order.
            var layers = new List<ShellLayer>()
            {
                new ShellLayer(cmToM.toBase(concretThick), cmToM.toBase(concretEccent),
                concrete, 0, true),
            };

            for (int i = 0; i < 4; ++i)
            {
                double reinfDist = reinfCover[i];
                // Moves from the concrete mid-plane to the face on the side of the cover's sign,
                // then back by the cover. With the defaults (thickness 20, eccentricity 0), covers
                // 3.5, 4.5, -4.5 and -3.5 give 6.5, 5.5, -5.5 and -6.5 cm. For example, -4.5 gives
                // 0 - 10 + 4.5 = -5.5. A cover of exactly 0 has sign 0, which places the layer at
                // concretEccent.
                double reinfEccent = cmToM.toBase(concretEccent + Math.Sign(reinfDist) * concretThick * 0.5 - reinfDist);
                ShellLayer layer = new ShellLayer(cmToM.toBase(reinfThick[i]), reinfEccent, reinf, Utils.ToRad(reinfOri + reinfAngles[i]), false);
                layers.Add(layer);
            }

            List<CroSec_Shell_ElemData> data = new List<CroSec_Shell_ElemData>()
            {
                new CroSec_Shell_ElemData(layers),
            };
            return new CroSec_Shell(family, name, country, color, data);
        }

        public CroSec_Shell ShellConst(
            double height = 20, double ecce_z = 0, FemMaterial material = null, 
            string family = "", string name = "", string country = "",
            Color? color = null)
        {
            // Wraps the one material, eccentricity and height each in a one-element list, giving a
            // single-layer shell.
            return new CroSec_Shell(family, name, country, color, new List<FemMaterial>() { material },
                   new List<double>() { ecce_z }, new List<double>() { height });
        }

        public CroSec_Spring Spring(double[] c,
            string family = "", string name = "", string country = "",
            Color? color = null)
        {
            return new CroSec_Spring(family, name, country, color, c);
        }

    }
}
