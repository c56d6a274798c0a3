using Grasshopper.Kernel;

namespace Quadaria.GHopper.Utilities.UIWidgets
{
    /// <summary>
    /// One evaluation unit of a switcher component: registers its unit, solves it and reacts to the host's calls.
    /// </summary>
    public abstract class SubComponent
    {
        public abstract string name();

        public abstract string display_name();

        public abstract void registerEvaluationUnits(EvaluationUnitManager mngr);

        public abstract void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level);

        public virtual void OnComponentLoaded() { }

        public virtual void BeforeSolveInstance(GH_Component component) { }

        public virtual void DrawViewportWires(IGH_PreviewArgs args) { }

        protected virtual void Setup(EvaluationUnit unit) { }
    }

    public abstract class SubComponent<T> : SubComponent where T : GH_Component
    {
        protected SubComponent(T baseComponent)
        {
            BaseComponent = baseComponent;
        }

        public T BaseComponent { get; }
    }
}
