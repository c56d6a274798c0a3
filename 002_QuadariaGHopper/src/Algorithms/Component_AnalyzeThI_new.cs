/*
 * Runs a first-order analysis component whose extendable menu lets the user choose a direct or an
 * iterative solver through a two-button radio group. The choice is kept in solver_type, a list of
 * booleans with one entry per button. Setup seeds it with direct selected, OnComponentLoaded
 * copies it from the group, and the ValueChanged handler refreshes it and triggers a new solve.
 * SolveInstance passes solver_type[0] to AnalyzeThI_new.solve and outputs the model, displacements
 * in the UCF.m() unit, gravity resultants and elastic energy per load case.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using SynoRo.Utilities;

using Quadaria.Utilities;
using Quadaria.Algorithms;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.Models;

using Quadaria.GHopper.Utilities.UIWidgets;
using Grasshopper.Kernel.Special;


namespace Quadaria.GHopper.Algorithms
{
    public class Component_AnalyzeThI_new : GH_ExtendableComponent
    {
        public Component_AnalyzeThI_new()
          : base("AnalyzeThI (CyveBex)", "AnalyzeThI",
              "Calculates the deflections of a given model using first order theory for small deflections.",
              CategoryName.name(), SubCategoryName.algorithms())
        {
            Hidden = true;
        }

        public override Guid ComponentGuid => new Guid("{0152D7E7-E3B4-45BA-A815-A7001BC0AE31}");

        /// <summary>
        /// The hidden exposure keeps this component off the toolbar, while it can still be found by
        /// search and loaded from files.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override System.Drawing.Bitmap Icon => Quadaria.Properties.Resources.AnalyseThI;

        /// <summary>
        /// Mirrors the radio group's pattern: the first entry belongs to the direct button and the
        /// second to the iterative one, and true marks the active button.
        /// </summary>
        List<bool> solver_type;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_Model(), "Model", "Model", "Model for which to calculate deflections", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            UnitsConversionFactory UCF = UnitsConversionFactory.Conv();
            pManager.RegisterParam(new Param_Model(), "Calculated model", "Model", "Model with displacements calculated");
            pManager.Register_DoubleParam("Maximum displacement " + UCF.m().unitB, "Disp", "Maximum displacement " + UCF.m().unitB + " of each load-case of the model at end-points and mid-points of elements");
            pManager.Register_DoubleParam("Resulting force of gravity " + UCF.kN().unitB, "G", "Resulting force of gravity " + UCF.kN().unitB + " of each load-case of the model");
            pManager.Register_DoubleParam("Elastic energy " + UCF.kNm().unitB, "Energy", "Internal elastic energy " + UCF.kNm().unitB + " of each load-cases of the model");
        }

        protected override void OnComponentLoaded()
        {
            // Copies the group's current pattern so that solver_type matches what the menu shows
            // once the component has been loaded.
            solver_type = _group.GetPattern();
        }

        private MenuRadioButtonGroup _group;

        protected override void Setup(GH_ExtendableComponentAttributes attr)
        {
            // The starting value true, false matches button1 being created active, so a solve that
            // runs before any click uses the direct solver.
            solver_type = new List<bool>();
            solver_type.Add(true);
            solver_type.Add(false);

            // create menu and add to attr
            GH_ExtendableMenu sectionMenu =
                new GH_ExtendableMenu(0, "solver")
                {
                    Name = "Solver"
                };

            // create panel and add to section
            MenuPanel solverPanel = new MenuPanel(0, "solver_panel")
            {
                Name = "TypeOfSolver",
                Header = "Type of solver to be used for calculating the results."
            };

            // create radio group and add to panel
            _group = new MenuRadioButtonGroup(2, "solver_radio_group");
            // Every selection change reaches _group__valueChanged, which re-reads the pattern and
            // re-solves, so the menu and solver_type stay in step.
            _group.ValueChanged += _group__valueChanged;
            // With both limits set to 1, the group keeps exactly one button on, which lets the
            // single flag solver_type[0] decide between the two solvers.
            _group.MaxActive = 1;
            _group.MinActive = 1;

            // This button is added to the group first, so it corresponds to the first pattern
            // entry that SolveInstance reads as solver_type[0].
            MenuRadioButton button1 = new MenuRadioButton(0, "rb_direct", "direct", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "direct",
                Active = true
            };
            MenuRadioButton button2 = new MenuRadioButton(1, "rb_iterative", "iterative", MenuRadioButton.Alignment.Horizontal)
            {
                Name = "iterative"
            };

            _group.AddButton(button1);
            _group.AddButton(button2);

            solverPanel.AddControl(_group);
            sectionMenu.AddControl(solverPanel);

            attr.AddMenu(sectionMenu);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Model ghmodel = null;

            if (!DA.GetData(0, ref ghmodel))
                return;

            Quadaria.Models.Model model = ghmodel.Value;

            string license_msg;
            if (!Quadaria.Licenses.License.license_is_valid(model, out license_msg))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, license_msg);
                return;
            }

            if (!model.fitForCalculation())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ghmodel.Value.fitForCalculationMsg());
                return;
            }

            List<double> disp;
            List<double> rfg;
            List<double> energy;

            try
            {
                // True selects the direct solver and false the iterative one. This solve returns
                // no message, so unlike the other analysis components there is no warning step
                // after it.
                AnalyzeThI_new.solve(model, solver_type[0], out disp, out rfg, out energy, out model);
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                return;
            }

            UnitsConversionFactory UCF = UnitsConversionFactory.Conv();

            DA.SetData(0, new GH_Model(model));
            // Displacements are converted with m() here, matching the label registered for output
            // 1.
            DA.SetDataList(1, UCF.m().toUnit(disp));
            DA.SetDataList(2, UCF.kN().toUnit(rfg));
            DA.SetDataList(3, UCF.kNm().toUnit(energy));
        }

        private void _group__valueChanged(object sender, EventArgs e)
        {
            var item = (MenuRadioButtonGroup)sender;
            solver_type = item.GetPattern();
            // ExpireSolution(true) marks the component's results as stale and schedules a
            // recompute, so the new solver choice takes effect at once.
            ExpireSolution(true);
        }
    }
}
