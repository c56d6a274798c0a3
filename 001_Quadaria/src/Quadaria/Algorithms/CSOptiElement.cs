using System.Collections.Generic;
using System.Linq;
using feb;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
    /// <summary>
    /// Cross-section optimisation entries: groups of model elements handed to the kernel's CSOptiElements, and the write-back of the chosen sections.
    /// </summary>
    public abstract class CSOptiElement
    {
        protected readonly List<feb.CSOptiElement> feb_elems_ = new List<feb.CSOptiElement>();

        public IEnumerable<feb.CSOptiElement> feb_cs_opti_elems => feb_elems_;

        // Gives the model elements the sections chosen by the kernel (crosecs indexed by the family uids);
        // N maps the replaced model element indices to their section uid, so an element is replaced once per pass.
        public abstract void update(Model model, IReadOnlyList<CroSec> crosecs, Dictionary<int, int> N);

        protected static void replace(Model model, ModelElement elem, CroSec crosec, int uid, Dictionary<int, int> N)
        {
            if (N.ContainsKey(elem.ind))
                return;
            ModelElement e = elem.Clone();
            e.crosec = crosec;
            model.elems[elem.ind] = e;
            N[elem.ind] = uid;
        }
    }

    // Beams and trusses of a group share one section of a beam family.
    public class CSOptiBeam : CSOptiElement
    {
        private readonly List<ModelElementStraightLine> elems_;

        public CSOptiBeam(feb.Model febmodel, List<ModelElementStraightLine> elems, Beam3D_CSFamily cs_family,
            Dictionary<string, UtilChecker> util_checkers, double util_target)
        {
            elems_ = elems;
            var fe_elems = new VectElemStraightLine(elems.SelectMany(e =>
                Enumerable.Range(e.fe_ind_begin, e.fe_ind_end - e.fe_ind_begin).Select(i => febmodel.element(i).asElementStraightLine())));
            feb_elems_.Add(new CSOptiElementBeam(fe_elems, cs_family, util_checkers.Values.First(), util_target));
        }

        public override void update(Model model, IReadOnlyList<CroSec> crosecs, Dictionary<int, int> N)
        {
            int uid = feb_elems_[0].optiUid();
            if (uid < 0)
                return;
            foreach (var elem in elems_)
                replace(model, elem, crosecs[uid], uid, N);
        }
    }

    // Shells of a group share one section of a shell family; a single shell gets a section per face.
    public class CSOptiShell : CSOptiElement
    {
        private readonly List<ModelMembrane> elems_;
        private readonly bool grouped_;

        public CSOptiShell(feb.Model febmodel, List<ModelMembrane> elems, bool grouped, TriShell3D_CSFamily cs_family,
            Dictionary<string, UtilChecker> util_checkers, double util_target)
        {
            elems_ = elems;
            grouped_ = grouped;
            UtilChecker checker = util_checkers.Values.First();
            var faces = elems.SelectMany(m =>
            {
                ShellMesh mesh = m.feMesh(febmodel);
                return Enumerable.Range(0, mesh.numberOfElems()).Select(f => mesh.elem(f)).ToList();
            }).ToList();
            if (grouped)
                feb_elems_.Add(new CSOptiElementShell(new VectTriMembrane3D(faces), cs_family, checker, util_target));
            else
                foreach (var face in faces)
                    feb_elems_.Add(new CSOptiElementShell(new VectTriMembrane3D(new[] { face }), cs_family, checker, util_target));
        }

        public override void update(Model model, IReadOnlyList<CroSec> crosecs, Dictionary<int, int> N)
        {
            if (grouped_)
            {
                int uid = feb_elems_[0].optiUid();
                if (uid >= 0)
                    foreach (var elem in elems_)
                        replace(model, elem, crosecs[uid], uid, N);
                return;
            }

            int k = 0;
            foreach (var elem in elems_)
            {
                var crosec = (CroSec_Shell)elem.crosec.Clone();
                int n_faces = elem.mesh.Faces.Count, last = -1;
                for (int f = 0; f < n_faces; f++, k++)
                {
                    int uid = feb_elems_[k].optiUid();
                    if (uid < 0)
                        continue;
                    crosec.setCroSecElementData(f, ((CroSec_Shell)crosecs[uid]).elem_crosecs.DefaultItem.deepClone());
                    last = uid;
                }
                if (last >= 0)
                    replace(model, elem, crosec, last, N);
            }
        }
    }
}
