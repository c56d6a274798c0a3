using System;
using System.Linq;
using Grasshopper.Kernel;
using Quadaria.CrossSections;
using Xunit;

namespace Quadaria.Tests
{
    // Section values of the Cross Section component against the geometry worked by hand. Inputs in
    // cm; values in base units, so A [cm2] = 1e4 A, I [cm4] = 1e8 I, W [cm3] = 1e6 W.
    public class CrossSectionValueTests
    {
        static CroSec_Beam Section(GH_Component c) => (CroSec_Beam)c.Out("CroSec").Single();

        static CroSec_Beam Box(double h, double b, double tu, double tl, double tw, double r) => Section(Host.Create("Cross Section", "Box")
            .Set("Height", h).Set("UpperWidth", b).Set("LowerWidth", b).Set("UpperThick", tu).Set("LowerThick", tl).Set("SWallThick", tw).Set("Fillet Radius", r));

        [Fact]
        public void BoxValuesFollowTheGeometry()
        {
            // 20 x 10 and 10 x 20, walls 1, outer radius 2, inner radius 2 - 1: the box turned on
            // its side has the other's Iyy as Izz and its Wply as Wplz.
            CroSec_Beam upright = Box(20, 10, 1, 1, 1, 2), flat = Box(10, 20, 1, 1, 1, 2);
            Assert.Equal(flat.Iyy * 1e8, upright.Izz * 1e8, 6);
            Assert.Equal(flat.Wply * 1e6, upright.Wplz * 1e6, 6);
            // Lower flange 2 thick: A = 10 + 20 + 2 x 17 - (4 - pi)(2^2 - 1^2).
            Assert.Equal(64 - (4 - Math.PI) * 3, Box(20, 10, 1, 2, 1, 2).A * 1e4, 6);
            // No lower flange: an open section, Wt = Ipp / t of its thickest wall.
            CroSec_Beam open = Box(20, 10, 1, 0, 1, 0);
            Assert.Equal(open.Ipp * 1e8, open.Wt * 1e6, 6);
        }

        [Fact]
        public void PlasticModulusOfAnISectionWithTheAxisInTheLowerFlange()
        {
            // Height 20, upper flange 2 x 1, web 17 x 1, lower flange 30 x 2: A = 79, so the axis
            // lies 20.5 / 30 into the lower flange, zp below the top.
            CroSec_Beam i = Section(Host.Create("Cross Section", "I").Set("Height", 20.0).Set("UpperFlangeWidth", 2.0).Set("LowerFlangeWidth", 30.0)
                .Set("UpperFlangeThickness", 1.0).Set("LowerFlangeThickness", 2.0).Set("WebThickness", 1.0).Set("FilletRadius", 0.0));
            double zp = 18 + 20.5 / 30;
            Assert.Equal(2 * (zp - 0.5) + 17 * (zp - 9.5) + 30 * (Math.Pow(zp - 18, 2) + Math.Pow(20 - zp, 2)) / 2, i.Wply * 1e6, 6);
        }

        [Fact]
        public void TorsionModulusOfACircularHollowSection()
        {
            // D = 10, t = 0.5: Wt = Ipp / (D / 2) = pi (10^4 - 9^4) / 32 / 5.
            CroSec_Beam c = Section(Host.Create("Cross Section", "Circular Hollow").Set("Diameter", 10.0).Set("Thickness", 0.5));
            Assert.Equal(Math.PI * (1e4 - 6561) / 32 / 5, c.Wt * 1e6, 6);
        }
    }
}
