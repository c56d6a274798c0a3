/*
 * Draws the bottom and top boundary surfaces of one cross-section layer for each visible and
 * active membrane or shell, without any load cases. The surfaces are placed at the displaced node
 * positions, offset along the displaced normals by the per-node offsets from nodalHeightEcce. The
 * two surface meshes of each shell are then given one structure color. Beams and trusses are
 * ignored.
 */
using System.Collections.Generic;
using Quadaria.CrossSections;
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.Geometry;

namespace Quadaria.Results
{
    public class ShellsCroSecBoundariesColored : MeshResultsVisitor
    {
        public ShellsCroSecBoundariesColored(
            Model model,
            int layer_ind)
                : base(model,
                  new Loads.Combinations.LCSuperPosition(), // no load cases
                  layer_ind)
        {
            // Read from the INI key with_caps, defaulting to true.
            WithCaps = Utilities.INIReader.Instance().asBool("with_caps", true);
        }

        override public void VisitBeam(ModelBeam beam)
        {
        }

        override public void VisitMembrane(ModelMembrane membrane)
        {
            VisitSurface(membrane);
        }

        override public void VisitShell(ModelShell shell)
        {
            VisitSurface(shell);
        }

        override public void VisitTruss(ModelTruss truss)
        {
        }
      
        protected void VisitSurface(ModelMembrane shell)
        {
            if (!shell.is_visible || !shell.IsActive)
                return;
            // The layer index is checked against the layer count of the element's first
            // cross-section entry; out of range means no meshes for this shell.
            if (_layer_ind < 0 ||
                _layer_ind >= (shell.crosec as CroSec_Shell).elem_crosecs[0].layers.Count)
                return;
            List<double> offs_bot, offs_top;
            nodalHeightEcce(
                shell,
                _layer_ind,
                out offs_bot,
                out offs_top);
            // Marks where this shell's meshes begin, so coloring below touches only the meshes
            // added in this visit.
            int first_new = _meshes.Count;
            {
                IMesh mx = shell.mesh.DuplicateMesh();

                var vectors = shell.dispNormalVectors(_model);
                // Two passes, sd = -1 then sd = 1, build the two boundary surfaces.
                for (int sd = -1; sd < 2; sd += 2)
                {
                    IMesh new_mesh = mx.DuplicateMesh();
                    // A fresh enumerator per side, advanced once per node, so the normal vectors
                    // must come in node_inds order.
                    IEnumerator<Vector3> en = vectors.GetEnumerator();
                    for (int i = 0; i < shell.node_inds.Count; ++i)
                    {
                        en.MoveNext();
                        // Offset is sd*offs_bot + offs_top along the normal, e.g. offs_bot 0.1 and
                        // offs_top 0.02 give -0.08 and +0.12, so offs_top shifts both surfaces and
                        // offs_bot sets half their distance.
                        Point3 pt = _model.nodes[shell.node_inds[i]].pos_disp
                                + (sd * offs_bot[i] + offs_top[i]) * en.Current;
                        new_mesh.SetVertex(i, pt);
                    }
                    // Only the sd = -1 surface is flipped, giving it the opposite orientation to
                    // the sd = 1 surface.
                    if (sd == -1)
                        new_mesh.Flip(true, true, true);
                    _meshes.Add(new_mesh);
                }
            }

            System.Drawing.Color? elemClr;
            switch (_model.dp.basic.structureColor)
            {
                case StructureColorType.ColorElements:      elemClr = shell.color;                  break;
                case StructureColorType.ColorCrossSection:  elemClr = shell.crosec.color;           break;
                case StructureColorType.ColorMaterials:     elemClr = shell.crosec.material.color;  break;
                // An unlisted color type leaves both surfaces uncolored.
                default:                                    elemClr = null;                         break;
            }
            if (elemClr.HasValue)
                for (int m = first_new; m < _meshes.Count; m++)
                    for (int i = 0; i < _meshes[m].Vertices.Count; i++) { 
                        _meshes[m].AddVertexColor(elemClr.Value); }
        }
    }
}
