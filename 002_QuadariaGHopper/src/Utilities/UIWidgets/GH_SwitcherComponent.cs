/*
 * Adds a set of evaluation units to a component on top of its shared inputs and outputs. The
 * constructor registers the units and activates the default one, or else the first. Switching
 * unregisters the old unit's parameters and appends the new unit's after the shared ones, then
 * recomputes. Solving, pre-solve and viewport drawing are passed on to the active unit. Saving
 * keeps the active unit's name and each unit's menu values, and loading switches back before
 * reading them.
 */
using System.Linq;
using GH_IO.Serialization;
using Grasshopper.Kernel;

namespace Quadaria.GHopper.Utilities.UIWidgets
{
    /// <summary>
    /// A component with shared inputs/outputs and a choice of evaluation units; the active unit's plugs follow the shared ones.
    /// </summary>
    public abstract class GH_SwitcherComponent : GH_Component
    {
        /// <summary>
        /// RegisterEvaluationUnits is called from the base constructor, before the derived class's
        /// constructor body runs, so overrides must not rely on anything set up there.
        /// </summary>
        protected GH_SwitcherComponent(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
            RegisterEvaluationUnits(EvaluationUnits);
            // If no unit has the default name, the first unit is taken; with no units, ActiveUnit
            // stays null.
            Activate(EvaluationUnits.Units.FirstOrDefault(u => u.Name == DefaultEvaluationUnit) ?? EvaluationUnits.Units.FirstOrDefault());
        }

        /// <summary>
        /// Initialised before the constructor body runs, so it is ready for
        /// RegisterEvaluationUnits.
        /// </summary>
        public EvaluationUnitManager EvaluationUnits { get; } = new EvaluationUnitManager();

        public EvaluationUnit ActiveUnit { get; private set; }

        public virtual string UnitMenuName => "Evaluation Units";

        protected virtual string DefaultEvaluationUnit => null;

        protected abstract void RegisterEvaluationUnits(EvaluationUnitManager mngr);

        protected abstract void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit);

        protected virtual void BeforeSolveInstance(EvaluationUnit unit) { }

        protected virtual void DrawViewportWires(IGH_PreviewArgs args, EvaluationUnit unit) { }

        protected virtual void OnComponentLoaded() { }

        // Selects the unit by its name, as the unit menu does, and recomputes.
        public void SwitchUnit(string unitName)
        {
            // An unknown name throws; choosing the unit that is already active does nothing and
            // does not recompute.
            EvaluationUnit unit = EvaluationUnits.Units.First(u => u.Name == unitName);
            if (unit == ActiveUnit)
                return;
            Activate(unit);
            ExpireSolution(true);
        }

        // The menu control with this id, looked up in the active unit first.
        public GH_Attr_Widget FindWidget(string id)
            => EvaluationUnits.Units.OrderBy(u => u != ActiveUnit).SelectMany(u => u.Menus).SelectMany(m => m.Descendants()).FirstOrDefault(w => w.ID == id);

        /// <summary>
        /// The old unit's parameters are removed first, so only one unit's plugs are on the
        /// component at any time; the new ones are appended after the shared parameters.
        /// </summary>
        void Activate(EvaluationUnit unit)
        {
            if (ActiveUnit != null)
            {
                foreach (ExtendedPlug plug in ActiveUnit.Inputs)
                    Params.UnregisterInputParameter(plug.Parameter);
                foreach (ExtendedPlug plug in ActiveUnit.Outputs)
                    Params.UnregisterOutputParameter(plug.Parameter);
            }
            ActiveUnit = unit;
            if (unit != null)
            {
                foreach (ExtendedPlug plug in unit.Inputs)
                    Params.RegisterInputParam(plug.Parameter);
                foreach (ExtendedPlug plug in unit.Outputs)
                    Params.RegisterOutputParam(plug.Parameter);
            }
            // Tells the component that its parameter layout has changed.
            Params.OnParametersChanged();
        }

        /// <summary>
        /// The active unit may be null when no units were registered; derived solvers receive it as
        /// it is.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA) => SolveInstance(DA, ActiveUnit);

        protected override void BeforeSolveInstance()
        {
            if (ActiveUnit != null)
                BeforeSolveInstance(ActiveUnit);
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            // Called even when no unit is active.
            DrawViewportWires(args, ActiveUnit);
        }

        // The active unit's name and every unit's menu state are kept with the component.
        public override bool Write(GH_IWriter writer)
        {
            // Each unit's menus go into a chunk named "Unit_" plus the unit name, so unit names
            // must be unique and must match between saving and loading.
            if (ActiveUnit != null)
                writer.SetString("ActiveUnit", ActiveUnit.Name);
            foreach (EvaluationUnit unit in EvaluationUnits.Units)
                GH_ExtendableMenu.Write(writer.CreateChunk("Unit_" + unit.Name), unit.Menus);
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            string name = null;
            if (reader.TryGetString("ActiveUnit", ref name))
            {
                // An unknown saved name leaves the current unit active. Activating happens before
                // the menu values are read.
                EvaluationUnit unit = EvaluationUnits.Units.FirstOrDefault(u => u.Name == name);
                if (unit != null && unit != ActiveUnit)
                    Activate(unit);
            }
            foreach (EvaluationUnit unit in EvaluationUnits.Units)
                GH_ExtendableMenu.Read(reader.FindChunk("Unit_" + unit.Name), unit.Menus);
            bool result = base.Read(reader);
            // Runs after the unit, its menus and the base data have all been restored.
            OnComponentLoaded();
            return result;
        }
    }
}
