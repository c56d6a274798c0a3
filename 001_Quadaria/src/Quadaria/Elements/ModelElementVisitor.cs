using Quadaria.Models;
using System.Collections.Generic;

namespace Quadaria.Elements
{
    /// <summary>
    /// This is the base visitor with empty methods, so subclasses override only the element kinds
    /// they handle.
    /// </summary>
    public class ModelElementVisitor
    {
        protected readonly Quadaria.Models.Model _model;

        protected ModelElementVisitor(Quadaria.Models.Model model)
        {
            _model = model;
        }

        public virtual void VisitBeam( ModelBeam beam) { }
        public virtual void VisitTruss( ModelTruss truss) { }
        public virtual void VisitSpring( ModelSpring spring) { }
        public virtual void VisitShell( ModelShell shell) { }
        public virtual void VisitMembrane( ModelMembrane membrane) { }

        /// <summary> Visit a number of model elements.
        /// <param name="ids">
        /// Specified by group_ids and/or elem_ids that choose a selection.
        /// If the string list is empty, all elements are meant.
        /// </param>
        /// </summary>
        public virtual void VisitElements( List<string> ids = null)
        {
            // A null or empty id list visits every element in the model.
            if (ids == null || ids.Count == 0)
                foreach (var element in _model.elems)
                    element.Accept(this);
            else
            {
                var elemList = _model.element_selector.Select( ids);
                foreach (int elemKey in elemList)
                    _model.elems[elemKey].Accept(this);
            }
        }

        /// <summary> Visit a list of model elements.
        /// </summary>
        public virtual void VisitElements( IEnumerable<ModelElement> elems)
        {
            foreach (var element in elems)
                element.Accept(this);
        }

    }
}
