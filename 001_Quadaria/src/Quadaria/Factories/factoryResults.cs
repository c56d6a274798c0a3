/*
 * Exposes the local shell force computation as a virtual method. It fills in a default element
 * list and forwards to ShellForcesLocal.Solve, which fills the eight nested-list outputs.
 */
using Quadaria.Utilities;
using Quadaria.Models;
using Quadaria.Results;
using System.Collections.Generic;

namespace Quadaria.Factories
{
    public class FactoryResults
    {
        

        public virtual void ShellForcesLocal(Model model, List<string> elem_ids, string lc_id,
                                     out List<List<List<double>>> nxx,
                                     out List<List<List<double>>> nyy,
                                     out List<List<List<double>>> nxy,
                                     out List<List<List<double>>> mxx,
                                     out List<List<List<double>>> myy,
                                     out List<List<List<double>>> mxy,
                                     out List<List<List<double>>> vx,
                                     out List<List<List<double>>> vy)
        {
            // Null becomes a list with one empty-string entry, the same default used for beam ids
            // in the load factory.
            elem_ids = elem_ids ?? new List<string> { string.Empty };

            Results.ShellForcesLocal.Solve(model, elem_ids, lc_id,
                                    out nxx, out nyy, out nxy,
                                    out mxx, out myy, out mxy,
                                    out vx, out vy);
        }

    }
}
