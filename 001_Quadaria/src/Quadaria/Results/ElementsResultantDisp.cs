/*
 * Sets up the colored-mesh visitor for resultant displacements. It passes the centimetre
 * conversion factor, a legend label of "res.disp." plus the unit name and a number format read
 * from legend_resdisp_number_fmt, defaulting to "{0:f}". Per-element visits come from derived
 * classes.
 */
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Utilities;

namespace Quadaria.Results
{
    public class ElementsResultantDisp : ColoredMeshResultsVisitor
    {
        public ElementsResultantDisp(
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
