/*
 * Turns grouped model elements into a list of cross-section optimization entries and writes their
 * results back into a model. build walks the straight-line sets and then the shell sets from
 * ElementsGroupedByClass. Sets below the recorded group counts become one entry each, while later
 * sets get one entry per element. Sets whose family ID has no matching family in CroSecFamilies
 * are skipped. update lets every entry rewrite the model and then rebuilds the material lists and
 * the FE model.
 */
using feb;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Models;
using Quadaria.Utilities;
using System.Collections.Generic;
using Model = Quadaria.Models.Model;

namespace Quadaria.Algorithms
{
    public class CSOptiElements
    {
        public IReadOnlyList<CSOptiElement> elems
        {
            get
            {
                return elems_;
            }
        }

        public void build(
            feb.Model febmodel,
            ElementsGroupedByClass elem_grps,
            Dictionary<string, UtilChecker> util_checkers,
            CroSecFamilies cs_families,
            double util_target
        )
        {
            for (int grp_index = 0; grp_index < elem_grps.sline_sets.Count; grp_index++)
            {
                var grp = elem_grps.sline_sets[grp_index];
                // The family is taken from the first element only; the other elements' family IDs
                // are not checked, and indexing grp[0] relies on ElementsGroupedByClass keeping no
                // empty set.
                string cs_family_id = grp[0].crosec.familyID;
                if (cs_families.beam_crosec_families.TryGetValue(
                        cs_family_id,
                        out Beam3D_CSFamily cs_family
                    )
                )
                {
                    // Example: with 2 grouped sets followed by 3 single sets, indices 0 and 1 each
                    // give one CSOptiBeam, and indices 2 to 4 give one per element.
                    if (grp_index < elem_grps.number_of_sline_grps)
                    {
                        elems_.Add(
                            new CSOptiBeam(febmodel, grp, cs_family, util_checkers, util_target));
                    }
                    else
                    {
                        foreach (var elem in grp)
                        {
                            var grp_elem = new List<ModelElementStraightLine>(1);
                            grp_elem.Add(elem);
                            elems_.Add(
                                new CSOptiBeam(
                                    febmodel,
                                    grp_elem,
                                    cs_family,
                                    util_checkers,
                                    util_target
                                )
                            );
                        }
                    }
                }
            }

            for (int grp_index = 0; grp_index < elem_grps.shell_sets.Count; grp_index++)
            {
                var grp = elem_grps.shell_sets[grp_index];
                string cs_family_id = grp[0].crosec.familyID;
                if (!cs_families.shell_crosec_families.TryGetValue(
                        cs_family_id,
                        out TriShell3D_CSFamily cs_family
                    )
                )
                {
                    continue;
                }

                // true is passed for group sets and false for the per-element entries built below.
                if (grp_index < elem_grps.number_of_shell_grps)
                {
                    elems_.Add(
                        new CSOptiShell(febmodel, grp, true, cs_family, util_checkers, util_target));
                }
                else
                {
                    foreach (var elem in grp)
                    {
                        var grp_elem = new List<ModelMembrane>(1);
                        grp_elem.Add(elem);
                        elems_.Add(
                            new CSOptiShell(
                                febmodel,
                                grp_elem,
                                false,
                                cs_family,
                                util_checkers,
                                util_target
                            )
                        );
                    }
                }
            }
        }
        
        public void update(Model model, IReadOnlyList<CroSec> crosecs) 
        {
            // A new list is assigned, so entries can replace elements without altering the list
            // object the model held before.
            model.elems = new List<ModelElement>(model.elems);
            // N is shared by all entries during one update and starts empty on each call.
            var N = new Dictionary<int, int>();
            foreach (var elem in elems)
                elem.update(model, crosecs, N);
            // Material and cross-section lists are rebuilt before the FE model is built from them.
            model.initMaterialCroSecLists();
            model.buildFEModel(true);
        }

        private readonly List<CSOptiElement> elems_ = new List<CSOptiElement>();
    }
}
