using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Elements;
using Quadaria.Utilities;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
    /// <summary>
    /// BESO of beams and trusses: groups of elements are soft-killed or revived by their weighted internal forces until the
    /// target mass ratio is reached and the set of active groups settles.
    /// </summary>
    public static class BESOBeam
    {
        private class Group
        {
            public readonly List<ModelTruss> elems = new List<ModelTruss>();
            public double mass, weight;
            public double[] center;
            public bool active, analysed, was_active;
        }

        /// <param name="group_ids">ids whose elements are switched on and off together (empty ids are skipped)</param>
        /// <param name="elem_ids">ids whose elements are switched one by one</param>
        /// <param name="n_mass_iter">iterations in which the mass goes down (or up) to the target in equal steps</param>
        /// <param name="n_max_iter">all iterations; after the mass iterations they stop when no group would change or the
        /// state repeats one of the two before</param>
        /// <param name="stepfac">pilgrim step: n*(1+stepfac) groups are removed in a half-step, n*stepfac come back in the
        /// next one (after a new analysis); exchanges of lighter active for heavier inactive groups go the same way</param>
        /// <param name="mindist">minimum distance between the centres of groups changed in one half-step</param>
        /// <param name="cutrate">after the last step active groups lighter than cutrate times the mean weight are removed</param>
        /// <param name="tol">relative weight by which an inactive group must exceed an active one to be exchanged</param>
        public static void solve(
            Model in_model, List<string> elem_ids, List<string> group_ids, List<string> load_case_ids,
            double mass_ratio, int n_mass_iter, int n_max_iter,
            double tenfac, double comfac, double shefac, double momfac,
            double stepfac, double mindist, double cutrate, double tol,
            ref List<List<bool>> history, ref List<bool> is_active, ref List<double> weights, ref double max_disp, ref Model model)
        {
            if (cutrate >= 1.0)
                throw new Exception("WLimit >= 1 means that all elements will be set inactive after last iteration.");

            model = in_model.Clone();
            model.cloneElements();
            model.deepCloneFEModel();
            Model m = model;
            List<int> lc_inds = m.lc_combinator.lc_inds(load_case_ids).ToList();
            foreach (int lc in lc_inds)
                m.check_loadcase_index(lc);
            double[] facs = { tenfac, comfac, shefac, momfac };

            var groups = new List<Group>();
            var seen = new HashSet<int>();
            Action<IEnumerable<int>> addGroup = inds =>
            {
                var g = new Group();
                foreach (int i in inds)
                    if (m.elems[i] is ModelTruss e && seen.Add(i))
                        g.elems.Add(e);
                if (g.elems.Count > 0)
                    groups.Add(g);
            };
            foreach (string id in group_ids.Where(id => id != string.Empty))
                addGroup(m.element_selector.Select(id));
            foreach (string id in elem_ids)
                foreach (int i in m.element_selector.Select(id))
                    addGroup(new[] { i });
            if (groups.Count == 0)
                throw new Exception("No beams or trusses are selected for the BESO procedure.");

            foreach (Group g in groups)
            {
                var fes = g.elems.Select(e => m.febmodel.element(e.fe_id)).ToList();
                var cs = fes.Select(e => e.centerPoint()).ToList();
                g.mass = fes.Sum(e => e.weight());
                g.center = new[] { cs.Average(c => c.x()), cs.Average(c => c.y()), cs.Average(c => c.z()) };
                setActive(m, g, g.elems.Any(e => e.IsActive));
            }
            double m_target = mass_ratio * groups.Sum(g => g.mass);

            var hist = new List<List<bool>>();
            history = hist;
            try
            {
                for (int iter = 0; iter < n_max_iter; iter++)
                {
                    analyse(m, groups, lc_inds, facs);
                    double m_cur = groups.Where(g => g.active).Sum(g => g.mass);
                    double m_next = iter < n_mass_iter ? m_cur - (m_cur - m_target) / (n_mass_iter - iter) : m_target;
                    var on = groups.Where(g => g.active).OrderBy(g => g.weight).ToList();
                    var off = groups.Where(g => !g.active).OrderByDescending(g => g.weight).ToList();

                    // groups to remove (or add) for the next mass, then the exchanges of a lighter active group for a
                    // heavier inactive one
                    int n_rem = 0, n_add = 0;
                    for (double acc = 0; n_rem < on.Count && m_cur - acc - 0.5 * on[n_rem].mass >= m_next; n_rem++)
                        acc += on[n_rem].mass;
                    for (double acc = 0; n_add < off.Count && m_cur + acc + 0.5 * off[n_add].mass <= m_next; n_add++)
                        acc += off[n_add].mass;
                    int n_swap = 0;
                    while (n_add + n_swap < off.Count && n_rem + n_swap < on.Count
                        && off[n_add + n_swap].weight > on[n_rem + n_swap].weight * (1 + tol))
                        n_swap++;
                    if (iter >= n_mass_iter - 1 && n_rem + n_add + n_swap == 0)
                        break;

                    // half-steps: remove (n_rem + n_swap) * (1 + stepfac), then after a new analysis add
                    // n_rem * stepfac + n_swap * (1 + stepfac)
                    int r = (int)Math.Round((n_rem + n_swap) * (1 + stepfac)), a = (int)Math.Round(n_rem * stepfac + n_swap * (1 + stepfac));
                    var changed = new List<Group>();
                    int removed = change(m, groups, true, r, mindist, changed);
                    change(m, groups, false, n_add, mindist, changed);
                    a = r == 0 ? 0 : (int)Math.Round((double)a * removed / r);
                    if (a > 0)
                    {
                        analyse(m, groups, lc_inds, facs);
                        change(m, groups, false, a, mindist, new List<Group>());
                    }
                    hist.Add(m.elems.Select(e => e.IsActive).ToList());
                    // an exchange that leaves the state as it was, or swaps back and forth, ends the iterations
                    int k = hist.Count;
                    if (iter >= n_mass_iter && Enumerable.Range(2, Math.Min(2, k - 1)).Any(j => hist[k - 1].SequenceEqual(hist[k - j])))
                        break;
                }

                analyse(m, groups, lc_inds, facs);
                var act = groups.Where(g => g.active).ToList();
                if (act.Count > 0)
                {
                    double limit = cutrate * act.Average(g => g.weight);
                    foreach (Group g in act.Where(g => g.weight < limit))
                        setActive(m, g, false);
                }
                max_disp = analyse(m, groups, lc_inds, facs);
            }
            catch
            {
                throw new Exception(@"Singular stiffness matrix: Can not solve static system. Make sure that boundary conditions are set so that the structure can not move in rigid body modes. It could also be a result of the ESO/BESO procedure.");
            }

            is_active = m.elems.Select(e => e.IsActive).ToList();
            weights = groups.Where(g => g.active).Select(g => g.weight).OrderByDescending(w => w).ToList();
            m.result_type = ResultType.LoadCase.ToString();
        }

        private static void setActive(Model model, Group g, bool flg)
        {
            g.active = flg;
            foreach (ModelTruss e in g.elems)
                e.set_is_active(model, flg);
        }

        // Switches up to n groups: removal takes the active ones of lowest weight, addition the inactive ones of highest
        // weight; a group closer than mindist to one already changed is passed over. Returns the number switched.
        private static int change(Model model, List<Group> groups, bool remove, int n, double mindist, List<Group> changed)
        {
            int done = 0;
            var cands = groups.Where(g => g.active == remove);
            foreach (Group g in (remove ? cands.OrderBy(g => g.weight) : cands.OrderByDescending(g => g.weight)).ToList())
            {
                if (done >= n)
                    break;
                if (changed.Any(c => Math.Sqrt(c.center.Select((x, i) => (x - g.center[i]) * (x - g.center[i])).Sum()) < mindist))
                    continue;
                setActive(model, g, !remove);
                changed.Add(g);
                done++;
            }
            return done;
        }

        // Linear analysis; a group's weight is the mean over its elements of the largest weighted internal force
        // (tension, compression, shear, moment) at the ends and the middle in the load cases, averaged with the weight of
        // the analysis before if the group's state is the same; killed elements have their forces scaled back by the soft-kill factor. Returns the largest
        // displacement.
        private static double analyse(Model model, List<Group> groups, List<int> lc_inds, double[] facs)
        {
            feb.Model fem = model.febmodel;
            fem.touch();
            var deform = new feb.Deform(fem);
            var response = new feb.Response(deform);
            Utils.handleError(response.updateNodalDisplacements(), deform);
            Utils.handleError(response.updateMemberForces(), deform);
            foreach (Group g in groups)
            {
                double weight = g.elems.Average(e =>
                {
                    feb.Element fe = fem.element(e.fe_id);
                    double w = 0, s = fe.softKilled() ? 1 / fem.softKillFactor() : 1;
                    foreach (int lc in lc_inds)
                        foreach (double pos in fe.interiorSamplingPoints(3))
                        {
                            var ps = new feb.PointState(pos, fe, fem.state(lc));
                            double n = ps.force(0) * s;
                            double v = Math.Sqrt(ps.force(1) * ps.force(1) + ps.force(2) * ps.force(2)) * s;
                            double mo = Math.Sqrt(ps.force(4) * ps.force(4) + ps.force(5) * ps.force(5)) * s;
                            w = Math.Max(w, (n > 0 ? facs[0] * n : -facs[1] * n) + facs[2] * v + facs[3] * mo);
                        }
                    return w;
                });
                g.weight = g.analysed && g.active == g.was_active ? 0.5 * (g.weight + weight) : weight;
                g.analysed = true;
                g.was_active = g.active;
            }
            double disp = lc_inds.Count == 0 ? 0 : lc_inds.Max(lc => response.maxDisplacement(lc));
            GC.KeepAlive(deform);
            GC.KeepAlive(response);
            return disp;
        }
    }
}
