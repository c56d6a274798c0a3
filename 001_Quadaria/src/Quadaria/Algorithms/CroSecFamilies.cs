/*
 * Sorts cross-sections into beam and shell families keyed by family ID and creates their FE
 * counterparts. build validates each input and dispatches it through accept to the matching Visit
 * method. That method converts it with FECroSecDefault, appends it to crosecs_, and adds it to its
 * family together with its position in that list.
 */
using System.Collections.Generic;
using System.Linq;
using feb;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Models;
using Model = Quadaria.Models.Model;
using CroSecVisitor = Quadaria.CrossSections.CroSecVisitor;

namespace Quadaria.Algorithms
{
    public class CroSecFamilies : CroSecVisitor
    {
        public CroSecFamilies(Model model)
        {
            model_ = model;
        }

        public void build(IReadOnlyList<CroSec> in_crosecs, bool bisection_search)
        {
            bisection_search_ = bisection_search;

            crosecs_ = new List<feb.ElementCroSec>(in_crosecs.Count);
            
            foreach (var crosec in in_crosecs)
            {
                string msg;
                // The first cross-section without resistance aborts the build with its message;
                // later ones are not visited.
                if (crosec.crossSectionHasNoResistance(out msg))
                {
                    throw new System.Exception(msg);
                }

                crosec.accept(this);
            }
        }
        
        public override void VisitCroSecBeam(CroSec_Beam crosec_beam)
        {
            // The index is the position the new FE cross-section will take in crosecs_, which
            // beams and shells share; e.g. a beam visited after two shells gets index 2.
            int ind = crosecs_.Count;
            ElementCroSec cs_beam = crosec_beam.FECroSecDefault(model_, model_.febmodel, ind);

            if (!beam_crosec_families.TryGetValue(crosec_beam.familyID, out Beam3D_CSFamily beam_fam))
            {
                beam_fam = new Beam3D_CSFamily();

                // The bisection flag is applied only when a family is first created.
                if (bisection_search_)
                    beam_fam.setBisectionSearchIterator();

                beam_crosec_families[crosec_beam.familyID] = beam_fam;
            }

            beam_fam.add(cs_beam, ind);
            crosecs_.Add(cs_beam);

            // The wrapper is made owner of the native cross-section, so disposing it frees the
            // native object.
            cs_beam.swigCMemOwn = true;
        }

        public override void VisitCroSecShell(CroSec_Shell crosec_shell)
        {
            int ind = crosecs_.Count;
            ElementCroSec cs_shell = crosec_shell.FECroSecDefault(model_, model_.febmodel, ind);

            if (!shell_crosec_families.TryGetValue(crosec_shell.familyID, out TriShell3D_CSFamily shell_fam))
            {
                shell_fam = new TriShell3D_CSFamily();

                if (bisection_search_)
                    shell_fam.setBisectionSearchIterator();

                shell_crosec_families[crosec_shell.familyID] = shell_fam;
            }

            shell_fam.add(cs_shell, ind);
            crosecs_.Add(cs_shell);
            cs_shell.swigCMemOwn = true;
        }

        public Dictionary<string, Beam3D_CSFamily> beam_crosec_families = new Dictionary<string, Beam3D_CSFamily>();
        public Dictionary<string, TriShell3D_CSFamily> shell_crosec_families = new Dictionary<string, TriShell3D_CSFamily>();

        protected bool bisection_search_;
        protected List<feb.ElementCroSec> crosecs_;
        protected Model model_;
    }
}
