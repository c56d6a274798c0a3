/*
 * Parallel counterpart of ElementsResultantDisp with the same unit factor, legend label, number
 * format and color scheme. It is built on the concurrent colored-mesh base, and
 * BeamsResultantDispParallel derives from it to add the beam and truss visits.
 */
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Utilities;

namespace Quadaria.Results
{
    public class ElementsResultantDispParallel : ColoredMeshResultsVisitorParallel
    {
        public ElementsResultantDispParallel(
            Model model, 
            LCSuperPosition lcSuperImp, 
            int layer_ind, 
            ResultsRenderLimits render_lims)
                : base(model,
                  lcSuperImp,
                  layer_ind,
                  UnitsConversionFactory.Conv().cm().toUnit(1.0),
                  "res.disp." + UnitsConversionFactory.Conv().cm().unitB,
                  Utilities.INIReader.Instance().asString("legend_resdisp_number_fmt", "{0:f}"),
                  render_lims) {
            // Set after the base constructor, so this color scheme key replaces any that the base
            // chose.
            _color_scheme = "resultant_disp_legend_colors";
        }
    }
}
