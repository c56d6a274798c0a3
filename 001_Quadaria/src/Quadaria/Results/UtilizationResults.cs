/*
 * Groups utilization numbers in public lists: one overall, and one each for Mt, My, Mz, N, Vy and
 * Vz, plus a list of detail strings.
 */
using System.Collections.Generic;

namespace Quadaria.Results
{
    public class UtilizationResults
    {
        public List<string> details = new List<string>();
        public List<double> util = new List<double>(), 
                            util_Mt = new List<double>(), util_My = new List<double>(), 
                            util_Mz = new List<double>(), util_N = new List<double>(), 
                            util_Vy = new List<double>(), util_Vz = new List<double>();
    }
}
