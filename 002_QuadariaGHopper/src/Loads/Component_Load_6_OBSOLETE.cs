/*
 * Hosts several load-building subcomponents behind one switcher component that has a single Load
 * output. RegisterEvaluationUnits fills the subcomponent list and lets each subcomponent add its
 * own evaluation unit. OnComponentLoaded forwards the load event to each of them. SolveInstance
 * finds the subcomponent whose name() equals the active unit's Name and lets it fill the output,
 * turning any message it returns into a runtime message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;

using Quadaria.GHopper.Geometry;
using Quadaria.Loads;
using Quadaria.Utilities;
using GH_IO.Serialization;
using Quadaria.Elements;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Utilities;
using Quadaria.Results;
using Rhino.Display;
using UIWidgets = Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.Loads {
    public class Component_Load_6_OBSOLETE : Quadaria.GHopper.Utilities.UIWidgets.GH_SwitcherComponent {

        public Component_Load_6_OBSOLETE()
          : base(" Loads (CyveBex)", 
                 "Loads",
                 "Creates all types of loads for a structural model.",
                 Quadaria.GHopper.Utilities.CategoryName.name(),
                 Quadaria.GHopper.Utilities.SubCategoryName.load()) {
            this.Hidden = true;
        }

        public override string UnitMenuName {
            get { return "Type of Load:"; }
        }

        public override Guid ComponentGuid => new Guid("{E68F8859-A7B6-42EE-AAB0-1BA14B455F6A}");

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar; the Hidden property set in the
        /// constructor is a separate flag.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Filled only by RegisterEvaluationUnits. DefaultEvaluationUnit reads index 0, so that
        /// method must have run first, and the first entry added names the default unit.
        /// </summary>
        readonly List<UIWidgets.SubComponent> subcomponents_ = new List<UIWidgets.SubComponent>();

        protected override string DefaultEvaluationUnit {
            get { return subcomponents_[0].name(); }
        }

        protected override Bitmap Icon => Quadaria.Properties.Resources.Force;

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
          => pManager.RegisterParam(new Param_Load(), "Load", "Load", "Load for a structural model.");

        protected override void RegisterEvaluationUnits(UIWidgets.EvaluationUnitManager mngr) {
            // The order here fixes index 0 for DefaultEvaluationUnit and the search order in
            // SolveInstance. The two MeshLoad entries differ only by their boolean argument.
            subcomponents_.Add(new SubComponent_Gravity());
            subcomponents_.Add(new SubComponent_PointLoad());
            subcomponents_.Add(new Quadaria.GHopper.Loads.Beam.SubComponent_Imperfection_4_OBSOLETE());
            subcomponents_.Add(new SubComponent_Strain());
            subcomponents_.Add(new SubComponent_Temperature());
            subcomponents_.Add(new Quadaria.GHopper.Loads.Deprecated.SubComponent_UniformLineLoad_0_OBSOLETE(this));
            subcomponents_.Add(new SubComponent_MeshLoad(this, true));
            subcomponents_.Add(new SubComponent_MeshLoad(this, false));

            foreach (UIWidgets.SubComponent subcomponent in subcomponents_)
                subcomponent.registerEvaluationUnits(mngr);
        }

        protected override void OnComponentLoaded() {
            base.OnComponentLoaded();
            foreach (UIWidgets.SubComponent subcomponent in subcomponents_)
                subcomponent.OnComponentLoaded();
        }

        protected override void SolveInstance(IGH_DataAccess DA, UIWidgets.EvaluationUnit unit) {
            if (unit == null)
                return;

            string msg;

            GH_RuntimeMessageLevel msg_level;

            // Linear search by name: if names are duplicated, only the first matching subcomponent
            // runs. A unit name with no match falls through to the exception below.
            foreach (UIWidgets.SubComponent subcomponent in subcomponents_)
                if (unit.Name.Equals(subcomponent.name())) {
                    subcomponent.SolveInstance(DA, out msg, out msg_level);
                    // An empty message means there is nothing to report. Otherwise a message "X"
                    // at level Warning becomes the warning "X May cause errors in exported
                    // models."
                    if (msg != string.Empty)
                        this.AddRuntimeMessage(msg_level, msg + " May cause errors in exported models.");
                    return;
                }

            throw new Exception("Invalid sub-component");
        }
    }
}
