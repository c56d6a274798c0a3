/*
 * Holds the layers of a shell section. They come either from a given list, which is also the JSON
 * path, or from a single bending layer with direction 0. The class provides a deep copy and a
 * summary in centimetres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Materials;
using Quadaria.Utilities;

namespace Quadaria.CrossSections
{
    /// <summary>
    /// The layers of a shell cross section at one mesh face.
    /// </summary>
    [Serializable]
    public class CroSec_Shell_ElemData : ICloneable
    {
        [Newtonsoft.Json.JsonConstructor]
        public CroSec_Shell_ElemData(List<ShellLayer> layers) { this.layers = layers; }

        public CroSec_Shell_ElemData(double height, double eccent, FemMaterial material)
            : this(new List<ShellLayer> { new ShellLayer(height, eccent, material, 0.0, true) }) { }

        public List<ShellLayer> layers { get; private set; }

        public object Clone() { return deepClone(); }

        public CroSec_Shell_ElemData deepClone()
        {
            // Each layer is copied with ShellLayer.Clone, which is a member-wise copy, so the
            // copies still refer to the same material objects.
            return new CroSec_Shell_ElemData(layers.Select(l => (ShellLayer)l.Clone()).ToList());
        }

        public override string ToString()
        {
            UnitConversion cm = UnitsConversionFactory.Conv().cm();
            return string.Concat(layers.Select(l => " layer(h:" + cm.toUnit(l.height) + cm.unitB + " e:" + cm.toUnit(l.eccent)
                + cm.unitB + " material:'" + l.material?.name + "');"));
        }
    }
}
