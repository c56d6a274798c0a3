/*
 * Gathers the displaced shape of a model for drawing. Beams, trusses and springs become polylines
 * sampled along their length. Membranes and shells become copies of their meshes whose vertices
 * are moved to displaced node positions and optionally given one structure color. Visits fill the
 * protected lists, and result then passes the accumulated curves and meshes to the caller, so it
 * must come after the visits.
 */
using System.Collections.Generic;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.CrossSections;
using Quadaria.Loads.Combinations;

namespace Quadaria.Results
{
    public class ElementDisplacedGeometryVisitor : MeshResultsVisitor
    {
        /// <summary>
        /// Curves accumulate in visit order across all visits of this instance.
        /// </summary>
        protected List<PolyLine3> _curves = new List<PolyLine3>();
      
        public ElementDisplacedGeometryVisitor(Model model, LCSuperPosition lcSuperImp, int layer_ind = 0)
            : base(model, lcSuperImp, layer_ind)
        {
        }

        public virtual void result(
            List<PolyLine3> curves,
            List<IMesh> meshes)
        {
            foreach (IMesh mesh in _meshes)
            {
                // Null entries in _meshes are skipped and never reach the caller's list.
                if (mesh == null)
                    continue;

                // Normals are computed here, after the vertices were moved, so they follow the
                // displaced shape.
                mesh.ComputeNormals();
                meshes.Add(mesh);
            }
            curves.AddRange(_curves);
        }

        public override void VisitBeam(ModelBeam beam)
        {
            VisitElementStraightLine(beam);
        }

        public void VisitElementStraightLine(ModelElementStraightLine slElem)
        {
            // Hidden or inactive elements add no curve.
            if (!slElem.is_visible || !slElem.IsActive)
                return;
            List<Point3> crvPts = new List<Point3>();
            // With results present the element is sampled at nCroSec evenly spaced stations;
            // otherwise only its two end nodes are used.
            if (_model.displacementsReady())
            {
                // the displaced geometry of the beam is represented with a poly-line
                feb.Element febElem = _model.febmodel.element(slElem.fe_id);
                int nCroSec = slElem.nCroSec(_model, febElem);
                // Spacing puts the first station at 0 and the last at the full length, e.g. length
                // 6 with nCroSec 4 gives spacing 2 and stations 0, 2, 4, 6.
                double pt_spacing = slElem.elementLength(febElem) / (nCroSec - 1);
                double runn_par = 0.0;
                for (int cs_ind = 0; cs_ind < nCroSec; ++cs_ind)
                {
                    // get displaced cross section location
                    feb.PointState ps = slElem.scaledState(
                        febElem,
                        runn_par,
                        _lcSuperImp,
                        _model);
                    // The state's displacement is multiplied by the display scale before
                    // projection, so the curve shows exaggerated rather than true displacements.
                    ps.scaleDisp(_model.dp.basic.DisplacementScale);
                    // The display projector maps the scaled state to the 3D point that is drawn.
                    var p = ps.pos(_model.dp.basic.dispProjector.febProjector);
                    Point3 pt = new Point3(p.x(), p.y(), p.z());
                    crvPts.Add(pt);
                    runn_par += pt_spacing;
                }
            }
            else
            {
                // no displacements present, only draw beam axis
                crvPts.Add(_model.nodes[slElem.node_inds[0]].pos);
                crvPts.Add(_model.nodes[slElem.node_inds[1]].pos);
            }
            PolyLine3 crv = new PolyLine3(crvPts);
            _curves.Add(crv);
        }

        public override void VisitMembrane(ModelMembrane membrane)
        {
            VisitSurface(membrane);
        }

        public override void VisitShell(ModelShell shell)
        {
            VisitSurface(shell);
        }

        public override void VisitSpring(ModelSpring spring)
        {
            VisitElementStraightLine(spring);
        }

        public override void VisitTruss(ModelTruss truss)
        {
            VisitElementStraightLine(truss);
        }

        protected void VisitSurface(ModelMembrane shell)
        {
            if (!shell.is_visible || !shell.IsActive)
                return;
            // The copy is edited below, so the element's own mesh is left unchanged.
            IMesh new_mesh = shell.mesh.DuplicateMesh();

            System.Drawing.Color? elemClr;
            // Any structure color type not listed leaves the mesh without vertex colors.
            switch (_model.dp.basic.structureColor)
            {
                case StructureColorType.ColorElements:      elemClr = shell.color;                  break;
                case StructureColorType.ColorCrossSection:  elemClr = shell.crosec.color;           break;
                case StructureColorType.ColorMaterials:     elemClr = shell.crosec.material.color;  break;
                default:                                    elemClr = null;                         break;
            }
            if (elemClr.HasValue)
                for (int i = 0; i < new_mesh.Vertices.Count; i++) { 
                    new_mesh.AddVertexColor(elemClr.Value); }

            int cnt = 0;
            // Vertex i is set from the i-th entry of node_inds, so the mesh's vertex order must
            // match node_inds.
            foreach (int vrt in shell.node_inds)
                new_mesh.SetVertex(cnt++, _model.nodes[vrt].pos_disp);
            _meshes.Add(new_mesh);
        }
    }
}
