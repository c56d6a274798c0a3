/*
 * Wraps a core FemMaterial as Grasshopper goo and defines the matching parameter used by the
 * material and cross-section inputs. Behaviour comes from the generic Quadaria bases; these
 * classes fix the type, names, GUID and icon.
 */
using System;
using System.Drawing;
using Quadaria.GHopper.Utilities;
using Quadaria.Materials;

namespace Quadaria.GHopper.Materials
{
    /// <summary>
    /// Goo and parameter for materials.
    /// </summary>
    public class GH_FemMaterial : GH_QuadariaGoo<FemMaterial>
    {
        public GH_FemMaterial()
        { }

        public GH_FemMaterial(FemMaterial value) : base(value)
        { }
    }

    public class Param_FemMaterial : Param_QuadariaGoo<GH_FemMaterial, FemMaterial>
    {
        public Param_FemMaterial()
            : base("Material (CyveBex)", "Material", "Material of a cross section")
        { }

        public override Guid ComponentGuid => new Guid("{3DB48E29-4078-4CC9-A509-543FF7C3E026}");

        protected override Bitmap Icon => Properties.Resources.MaterialProperties;
    }
}
