/*
 * Creates isotropic FEM materials from their properties and reads lists of materials from a table
 * file, forwarding both tasks to the Materials classes.
 */
using System.Collections.Generic;
using Quadaria.Materials;
using System.Drawing;

namespace Quadaria.Factories
{
    public class FactoryMaterial
    {

        public FemMaterial IsotropicMaterial(
            string family, string name,
            double E, double Gip,
            double Gtr, double gamma, double ft, double fc,
            FemMaterial.FlowHypothesis flowHypo, double alphaT,
            Color? color = null)
        {
            return new FemMaterial_Isotrop(
                family, 
                name, 
                E, Gip, Gtr, 
                gamma, ft, fc, 
                flowHypo, alphaT, 
                color);
        }

        /// <summary>
        /// Unlike ReadCrossSectionTable, this passes no status message back to the caller.
        /// </summary>
        public List<FemMaterial> ReadMaterialTable(string path)
        {
            return FemMaterial.readMaterialTable(path);
        }
    }
}
