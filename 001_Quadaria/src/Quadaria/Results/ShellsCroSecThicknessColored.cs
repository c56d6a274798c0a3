/*
 * Shows the thickness of one shell cross-section layer as a colored pair of surfaces for each
 * visible and active membrane or shell. It uses the same geometry as the boundary visitor, and for
 * each vertex it records twice offs_bot as the value to color. Layer 0 uses a centimetre unit and
 * other layers a cm2_m unit. The color range is not centered on zero, and beams and trusses are
 * ignored.
 */
using System.Collections.Generic;
using Quadaria.CrossSections;
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Utilities;
using Quadaria.Loads.Combinations;

namespace Quadaria.Results
{
    public class ShellsCroSecThicknessColored : ColoredMeshResultsVisitor
    {
        public ShellsCroSecThicknessColored(
            Model model,
            int layer_ind,
            ResultsRenderLimits render_lims)
                : base(model,
                  new LCSuperPosition(),
                  layer_ind,
                  layer_ind == 0
                      ? UnitsConversionFactory.Conv().cm().toUnit(1.0)
                      : UnitsConversionFactory.Conv().cm2_m().toUnit(1.0),
                  "thickness" + (
                      layer_ind == 0
                          ? UnitsConversionFactory.Conv().cm().unitB
                          : UnitsConversionFactory.Conv().cm2_m().unitB),
                  INIReader.Instance().asString("legend_resdisp_number_fmt", "{0:f}"),
                  render_lims)
        {
            _color_scheme = "thickness_legend_colors";
            // Thickness values are colored over their own range instead of a range centered on
            // zero.
            _center_color_range_on_zero = false;
            WithCaps = INIReader.Instance().asBool("with_caps", true);
        }

        public override void VisitBeam(ModelBeam beam)
        {
        }

        public override void VisitMembrane(ModelMembrane membrane)
        {
            VisitSurface(membrane);
        }

        public override void VisitShell(ModelShell shell)
        {
            VisitSurface(shell);
        }

        public override void VisitTruss(ModelTruss truss)
        {
        }

        protected void VisitSurface(ModelMembrane shell)
        {
            if (!shell.is_visible || !shell.IsActive)
                return;
            // An out-of-range layer index, checked against the first cross-section entry's layer
            // count, adds no meshes or values.
            if (_layer_ind < 0 ||
                _layer_ind >= (shell.crosec as CroSec_Shell).elem_crosecs[0].layers.Count)
                return;
            List<double> offs_bot, offs_top;
            nodalHeightEcce(
                shell,
                _layer_ind,
                out offs_bot,
                out offs_top);
            {
                IMesh mx = shell.mesh.DuplicateMesh();
                var vectors = shell.dispNormalVectors(_model);
                // Two passes, sd = -1 then sd = 1, build the two surfaces from one duplicated base
                // mesh.
                for (int sd = -1; sd < 2; sd += 2)
                {
                    IMesh new_mesh = mx.DuplicateMesh();
                    IEnumerator<Vector3> en = vectors.GetEnumerator();
                    for (int i = 0; i < shell.node_inds.Count; ++i)
                    {
                        en.MoveNext();
                        // Twice offs_bot equals the distance between the two surfaces, e.g.
                        // offs_bot 0.1 gives 0.2; it is added on both passes, so each node's value
                        // appears once per surface in vertex order.
                        _res_values.Add(offs_bot[i] * 2);
                        Point3 pt = _model.nodes[shell.node_inds[i]].pos_disp
                                + (sd * offs_bot[i] + offs_top[i]) * en.Current;
                        new_mesh.SetVertex(i, pt);
                    }
                    // Only the sd = -1 surface is flipped, giving it the opposite orientation to
                    // the other surface.
                    if (sd == -1)
                        new_mesh.Flip(true, true, true);
                    _meshes.Add(new_mesh);
                }
            }
        }
    }
}
