using System;
using System.Collections.Generic;
using System.Linq;

namespace Quadaria.Algorithms
{
    /// <summary>
    /// BESO update of shell faces: the volume moves by er towards the target, the faces of highest filtered sensitivity stay.
    /// </summary>
    public class BESOShell_Algorithm
    {
        private readonly BESOShellProcedure.MeshFebBeso pr_;
        private readonly BESOShellProcedure.FilterScheme ftr_;
        private readonly double er_, ar_max_, targ_a_;
        private readonly int n_hist_;
        private double[] alpha_;

        public List<double> CHistory { get; } = new List<double>();
        public List<double> VHistory { get; } = new List<double>();

        // A negative rmin of the filter becomes twice the characteristic face length sqrt(total area / number of faces).
        public BESOShell_Algorithm(BESOShellProcedure.MeshFebBeso pr, BESOShellProcedure.FilterScheme ftr,
            double er, double ar_max, double targ_a, int n_hist)
        {
            pr_ = pr;
            ftr_ = ftr;
            er_ = er;
            ar_max_ = ar_max;
            targ_a_ = targ_a;
            n_hist_ = n_hist;
            if (ftr.rmin < 0)
                ftr.rmin = 2 * Math.Sqrt(pr.area.Sum() / pr.area.Length);
        }

        // Records compliance and volume ratio of the analysed design, then selects the next one: sensitivities filtered and
        // averaged with the previous step; at most ar_max of all faces may be switched on in one step.
        public void step()
        {
            double v_tot = pr_.volume.Sum(), v = Enumerable.Range(0, pr_.active.Length).Where(i => pr_.active[i]).Sum(i => pr_.volume[i]) / v_tot;
            CHistory.Add(pr_.compliance);
            VHistory.Add(v);

            double[] a = ftr_.apply(pr_, pr_.sensitivity);
            if (alpha_ != null)
                for (int i = 0; i < a.Length; i++)
                    a[i] = 0.5 * (a[i] + alpha_[i]);
            alpha_ = a;

            double target = (v > targ_a_ ? Math.Max(v * (1 - er_), targ_a_) : Math.Min(v * (1 + er_), targ_a_)) * v_tot;
            var order = Enumerable.Range(0, a.Length).OrderByDescending(i => a[i]).ToList();
            bool[] next = fill(order, target, new bool[a.Length], 0);
            int max_add = Math.Max(1, (int)(ar_max_ * a.Length));
            if (Enumerable.Range(0, a.Length).Count(i => next[i] && !pr_.active[i]) > max_add)
            {
                next = new bool[a.Length];
                double acc = 0;
                foreach (int i in order.Where(i => !pr_.active[i]).Take(max_add))
                {
                    next[i] = true;
                    acc += pr_.volume[i];
                }
                next = fill(order.Where(i => pr_.active[i]), target, next, acc);
            }
            pr_.active = next;
        }

        // Relative change between the last n_hist iterations and the n_hist before: of the volume and of the summed objective.
        public double convergence_criteria()
        {
            int k = CHistory.Count, n = n_hist_;
            if (n < 1 || k < 2 * n)
                return double.MaxValue;
            double c1 = CHistory.Skip(k - n).Sum(), c0 = CHistory.Skip(k - 2 * n).Take(n).Sum();
            return Math.Max(Math.Abs(VHistory[k - 1] - VHistory[k - 1 - n]) / VHistory[k - 1], Math.Abs(c1 - c0) / Math.Abs(c1));
        }

        private bool[] fill(IEnumerable<int> order, double target, bool[] next, double acc)
        {
            foreach (int i in order)
            {
                if (acc + 0.5 * pr_.volume[i] > target)
                    break;
                next[i] = true;
                acc += pr_.volume[i];
            }
            return next;
        }
    }
}
