using System;
using Quadaria.Materials;

namespace Quadaria.CrossSections
{
    /// <summary>
    /// One layer of a shell cross section: thickness, offset from the mid-plane, material and direction.
    /// </summary>
    [Serializable]
    public class ShellLayer : ICloneable
    {
        public ShellLayer(double height, double eccent, FemMaterial material, double direct, bool bending)
        {
            this.height = height;
            this.eccent = eccent;
            this.material = material;
            this.direct = direct;
            this.bending = bending;
        }

        public double height { get; set; }
        public double eccent { get; set; }
        public FemMaterial material { get; set; }
        public string material_id { get; set; }
        public double direct { get; }
        public bool bending { get; }

        public object Clone() { return MemberwiseClone(); }
    }
}
