/*
 * Parallel form of the displaced-geometry visitor: straight-line elements become polylines and
 * membranes and shells become displaced copies of their meshes. Results are stored per element in
 * concurrent dictionaries, res_curves_ here and res_meshes_ from the base. VisitElements creates a
 * fresh curve dictionary before the base visits run, and result is only meaningful after that.
 * result computes normals in parallel and then assembles output element by element in the order of
 * res_elements_.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.CrossSections;
using System.Threading.Tasks;
using Quadaria.Loads.Combinations;

namespace Quadaria.Results
{
    public class ElementDisplacedGeometryVisitorParallel : MeshResultsVisitorParallel
    {
        /// <summary>
        /// Null until VisitElements runs; each call replaces it, so curves from an earlier pass are
        /// discarded.
        /// </summary>
        protected ConcurrentDictionary<ModelElement, PolyLine3> res_curves_;

        public ElementDisplacedGeometryVisitorParallel(Model model,
            LCSuperPosition lcSuperImp,
            int layer_ind = 0)
            : base(model, lcSuperImp, layer_ind)
        {
        }

        public virtual void result(
            List<PolyLine3> curves,
            List<IMesh> meshes)
        {
            // Normals for each element's mesh list are computed in parallel, with null meshes
            // skipped by the null-conditional call.
            Parallel.ForEach(res_meshes_.Values, res_item => 
            {
                foreach (IMesh mesh in res_item)
                    mesh?.ComputeNormals();
            });

            // Output order follows res_elements_, not the order in which the concurrent visits
            // finished.
            foreach (ModelElement elem in res_elements_)
            {
                // An element with a mesh entry contributes its meshes; its curve is only looked up
                // when it has no mesh entry.
                if (res_meshes_.TryGetValue(elem, out var meshes_res))
                    meshes.AddRange(meshes_res);
                else if (res_curves_.TryGetValue(elem, out _))
                    curves.Add(res_curves_[elem]);
            }
        }

        public override void VisitBeam(ModelBeam beam)
        {
            VisitElementStraightLine(beam);
        }

        public override void VisitElements(List<string> ids = null)
        {
            // Initialize containers before loops start
            res_curves_ = new ConcurrentDictionary<ModelElement, PolyLine3>();
            // The dictionary must exist before this call, because the base starts the element
            // visits that write into it.
            base.VisitElements(ids);
        }

        public void VisitElementStraightLine(ModelElementStraightLine sl_elem)
        {
            // Hidden or inactive elements get no entry, so result adds nothing for them.
            if (!sl_elem.is_visible || !sl_elem.IsActive)
                return;

            var crv_pts = new List<Point3>();   
            if (_model.displacementsReady()) 
            {
                // the displaced geometry of the beam is represented with a poly-line
                feb.Element fe_elem = _model.febmodel.element(sl_elem.fe_id);
                int nCroSec = sl_elem.nCroSec(_model, fe_elem);
                // Stations run from 0 to the full length, e.g. length 6 with nCroSec 4 gives
                // spacing 2 and stations 0, 2, 4, 6.
                double pt_spacing = sl_elem.elementLength(fe_elem) / (nCroSec - 1);
                double runn_par = 0.0;
                for (int cs_ind = 0; cs_ind < nCroSec; ++cs_ind) 
                {
                    // get displaced cross section location
                    feb.PointState ps = sl_elem.scaledState(
                        fe_elem,
                        runn_par,
                        _lcSuperImp,
                        _model);
                    // Scaled by the display factor before projection, so the curve shows
                    // exaggerated displacements.
                    ps.scaleDisp(_model.dp.basic.DisplacementScale);
                    feb.Vec3d p = ps.pos(_model.dp.basic.dispProjector.febProjector);
                    var pt = new Point3(p.x(), p.y(), p.z());
                    crv_pts.Add(pt);
                    runn_par += pt_spacing;
                }
            }
            else 
            {
                // no displacements present, only draw beam axis
                crv_pts.Add(_model.nodes[sl_elem.node_inds[0]].pos);
                crv_pts.Add(_model.nodes[sl_elem.node_inds[1]].pos);
            }

            PolyLine3 crv = new PolyLine3(crv_pts);
            // Keyed write, so a repeat visit of the same element replaces its curve.
            res_curves_[sl_elem] = crv;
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

            System.Drawing.Color? elemClr = null;
            switch (_model.dp.basic.structureColor)
            {
                case StructureColorType.ColorElements:      elemClr = shell.color;                  break;
                case StructureColorType.ColorCrossSection:  elemClr = shell.crosec.color;           break;
                case StructureColorType.ColorMaterials:     elemClr = shell.crosec.material.color;  break;
                case StructureColorType.ColorNone:                                                  break;
                // Unlike the serial visitor, an unlisted color type throws here; ColorNone is the
                // only case that leaves the mesh uncolored.
                default: throw new System.ArgumentOutOfRangeException();
            }
            if (elemClr.HasValue)
                for (int i = 0; i < new_mesh.Vertices.Count; i++)
                    new_mesh.AddVertexColor(elemClr.Value);

            int cnt = 0;
            foreach (int vrt in shell.node_inds)
                new_mesh.SetVertex(cnt++, _model.nodes[vrt].pos_disp);

            // Wrapped in a one-item list because res_meshes_ stores a list of meshes per element.
            var meshes = new List<IMesh> { new_mesh };
            res_meshes_[shell] = meshes;
        }
    }
}
