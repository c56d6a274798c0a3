/*
 * Sorts selected elements into sets of straight-line elements and sets of membranes or shells by
 * visiting each element. build first makes one set per group selection string and records how many
 * such sets exist. It then makes one set per further element. A shared index dictionary makes sure
 * an element already placed by a group gets no set of its own. Only active elements enter a set,
 * but every newly selected element is added to all_opti_elems.
 */
using Quadaria.Elements;
using Quadaria.Models;
using System.Collections.Generic;

namespace Quadaria.Algorithms
{
    public class ElementsGroupedByClass: ModelElementVisitor
    {
        public ElementsGroupedByClass(Model model):base(model)
        {
        }

        public int number_of_sline_grps
        {
            get
            {
                return number_of_sline_grps_;
            }
        }
        
        public int number_of_shell_grps
        {
            get
            {
                return number_of_shell_grps_;
            }
        }

        public void build
        (List<string> elem_grp_ids, // selected grouped shells and slines
            List<string> elem_ids) // selected shells and slines
        {
            // Tracks element indices across both passes, so each element is placed at most once.
            var add = new Dictionary<int, bool>();
            
            // Group selected slines/shells 
            sline_sets.Add(new List<ModelElementStraightLine>());
            shell_sets.Add(new List<ModelMembrane>());
            foreach (var elem_id in elem_grp_ids)
            {
                var inds = _model.element_selector.Select(elem_id);

                // A new set is opened only when the current last one is non-empty, so a group that
                // added nothing leaves its set for the next group. Example: group A holds two
                // trusses and group B one shell. sline_sets ends as [[a1,a2],[]] and shell_sets as
                // [[b1]], and the empty trailing set is removed below.
                if (sline_sets[sline_sets.Count - 1].Count != 0)
                {
                    sline_sets.Add(new List<ModelElementStraightLine>());
                }
                
                if (shell_sets[shell_sets.Count - 1].Count != 0)
                {
                    shell_sets.Add(new List<ModelMembrane>());
                }

                foreach (var ind in inds)
                {
                    if (!add.ContainsKey(ind))
                    {
                        add[ind] = true;
                        _model.elems[ind].Accept(this);
                        all_opti_elems.Add(_model.elems[ind]);
                    }
                }
            }

            if (sline_sets[sline_sets.Count - 1].Count == 0)
            {
                sline_sets.RemoveAt(sline_sets.Count - 1);
            }
            
            if (shell_sets[shell_sets.Count - 1].Count == 0)
            {
                shell_sets.RemoveAt(shell_sets.Count - 1);
            }
            
            // These counts mark where the group sets end; CSOptiElements treats lower indices as
            // groups and higher ones as single elements.
            number_of_shell_grps_ = shell_sets.Count;
            number_of_sline_grps_ = sline_sets.Count;
            
            // Create separated groups for each selected element in this list
            sline_sets.Add(new List<ModelElementStraightLine>());
            shell_sets.Add(new List<ModelMembrane>());
            foreach (var elem_id in elem_ids)
            {
                foreach (var ind in _model.element_selector.Select(elem_id))
                {
                    if (!add.ContainsKey(ind))
                    {
                        add[ind] = true;

                        // Because a set is opened only for an unseen index, each set in this pass
                        // holds at most one element.
                        if (sline_sets[sline_sets.Count - 1].Count != 0)
                        {
                            sline_sets.Add(new List<ModelElementStraightLine>());
                        }
                
                        if (shell_sets[shell_sets.Count - 1].Count != 0)
                        {
                            shell_sets.Add(new List<ModelMembrane>());
                        }
                        
                        _model.elems[ind].Accept(this);
                        all_opti_elems.Add(_model.elems[ind]);
                    }
                }
            }
            
            if (sline_sets[sline_sets.Count - 1].Count == 0)
            {
                sline_sets.RemoveAt(sline_sets.Count - 1);
            }
            
            if (shell_sets[shell_sets.Count - 1].Count == 0)
            {
                shell_sets.RemoveAt(shell_sets.Count - 1);
            }
        }
        
        public override void VisitBeam(ModelBeam beam)
        {
            // Beams are handled as trusses, so they join the straight-line sets.
            VisitTruss(beam);
        }

        public override void VisitMembrane(ModelMembrane membrane)
        {
            // Inactive elements are not added to any set.
            if (membrane.IsActive)
                shell_sets[shell_sets.Count - 1].Add(membrane);
        }

        public override void VisitShell(ModelShell shell)
        {
            if (shell.IsActive)
                shell_sets[shell_sets.Count - 1].Add(shell);
        }

        public override void VisitTruss(ModelTruss truss)
        {
            if (truss.IsActive)
                sline_sets[sline_sets.Count -1].Add(truss);
        }
        
        public List<ModelElement>               all_opti_elems = new List<ModelElement>();
        public List<List<ModelElementStraightLine>> sline_sets = new List<List<ModelElementStraightLine>>();
        public List<List<ModelMembrane>>    shell_sets = new List<List<ModelMembrane>>();

        private int number_of_shell_grps_;
        private int number_of_sline_grps_;
    }
}
