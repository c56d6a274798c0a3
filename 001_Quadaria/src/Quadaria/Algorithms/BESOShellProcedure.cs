using System;
using System.Collections.Generic;
using System.Linq;
using feb;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
    /// <summary>
    /// BESO of shells: the faces of a shell mesh as design variables (soft-killed or not) and the sensitivity filter.
    /// </summary>
    public static class BESOShellProcedure
    {
        // Activation, volume, area and centre of each face, and the sensitivities and compliance of the last analysis.
        public class MeshFebBeso
        {
            public readonly ShellMesh mesh;
            public readonly double soft_kill_factor;
            public readonly double[] volume, area, sensitivity;
            public readonly double[][] center;
            public bool[] active;
            public double compliance;
            private readonly List<TriMembrane3D> elems_;

            public MeshFebBeso(feb.Model febmodel, ShellMesh mesh, double soft_kill_factor)
            {
                this.mesh = mesh;
                this.soft_kill_factor = soft_kill_factor;
                elems_ = Enumerable.Range(0, mesh.numberOfElems()).Select(i => mesh.elem(i)).ToList();
                volume = elems_.Select(e => e.volume()).ToArray();
                area = elems_.Select(e => e.characteristicLength() * e.characteristicLength()).ToArray();
                center = elems_.Select(e => { Vec3d c = e.centerPoint(); return new[] { c.x(), c.y(), c.z() }; }).ToArray();
                active = elems_.Select(e => !e.softKilled()).ToArray();
                sensitivity = new double[elems_.Count];
            }

            // Strain energy density of each face (killed faces with their soft-kill stiffness, so they come back only
            // through the filter), and the compliance f.u of the model, summed over the load cases.
            public void syncElementSensitivity(feb.Model febmodel, IEnumerable<int> lc_inds)
            {
                compliance = 0;
                Array.Clear(sensitivity, 0, sensitivity.Length);
                foreach (int lc in lc_inds)
                {
                    for (int i = 0; i < elems_.Count; i++)
                        sensitivity[i] += elems_[i].work(febmodel, lc) * (active[i] ? 1 : soft_kill_factor) / volume[i];
                    for (int i = 0; i < febmodel.numberOfElements(); i++)
                    {
                        feb.Element e = febmodel.element(i);
                        if (e.isActive())
                            compliance += 2 * e.work(febmodel, lc) * (e.softKilled() ? febmodel.softKillFactor() : 1);
                    }
                }
            }

            public void syncElementActivation()
            {
                for (int i = 0; i < elems_.Count; i++)
                    elems_[i].softKilled(!active[i]);
            }

            // The shells (model element indices in mesh order) get sections whose killed faces have their layers thinned
            // by the soft-kill factor.
            public void syncQuadariaModel(Model model, List<int> mapped_inds)
            {
                model.elems = new List<ModelElement>(model.elems);
                int k = 0;
                foreach (int ind in mapped_inds)
                {
                    ModelElement elem = model.elems[ind].Clone();
                    var orig = (CroSec_Shell)elem.crosec;
                    var crosec = (CroSec_Shell)orig.Clone();
                    int n_faces = ((ModelMembrane)elem).mesh.Faces.Count;
                    for (int f = 0; f < n_faces; f++, k++)
                    {
                        CroSec_Shell_ElemData data = orig.elem_crosecs[f].deepClone();
                        if (!active[k])
                            foreach (ShellLayer layer in data.layers)
                                layer.height *= soft_kill_factor;
                        crosec.setCroSecElementData(f, data);
                    }
                    elem.crosec = crosec;
                    model.elems[ind] = elem;
                }
                model.initMaterialCroSecLists();
            }
        }

        // Face sensitivities are averaged onto the mesh nodes; a face then gets the mean of the nodes within rmin of its
        // centre, weighted by (rmin - r)^rexp (its own value if no node is that close).
        public class FilterScheme
        {
            public double rmin;
            private readonly double rexp_;
            private List<KeyValuePair<int, double>>[] weights_;
            private List<int>[] faces_of_vertex_;

            public FilterScheme(double rmin, double rexp)
            {
                this.rmin = rmin;
                rexp_ = rexp;
            }

            public double[] apply(MeshFebBeso pr, double[] s)
            {
                if (weights_ == null)
                    init(pr);
                double[] nodal = faces_of_vertex_.Select(fs => fs.Count == 0 ? 0 : fs.Average(f => s[f])).ToArray();
                return weights_.Select((w, e) => w.Count == 0 ? s[e] : w.Sum(p => p.Value * nodal[p.Key]) / w.Sum(p => p.Value)).ToArray();
            }

            private void init(MeshFebBeso pr)
            {
                int n = pr.mesh.numberOfVertexes();
                var pos = Enumerable.Range(0, n).Select(v => { Vertex x = pr.mesh.vertex(v); return new[] { x.x(), x.y(), x.z() }; }).ToList();
                faces_of_vertex_ = Enumerable.Range(0, n).Select(v => pr.mesh.facesOfVertex(v).ToList()).ToArray();
                weights_ = pr.center.Select(c => Enumerable.Range(0, n)
                    .Select(v => new KeyValuePair<int, double>(v, rmin - Math.Sqrt(pos[v].Select((x, i) => (x - c[i]) * (x - c[i])).Sum())))
                    .Where(p => p.Value > 0)
                    .Select(p => new KeyValuePair<int, double>(p.Key, Math.Pow(p.Value, rexp_))).ToList()).ToArray();
            }
        }
    }
}
