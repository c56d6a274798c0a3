/*
 * Builds a joint definition for beams from two sets of six release check-boxes, one for the
 * starting node and one for the end node, plus optional integer DOF lists and four
 * spring-stiffness vectors. Setup creates the menu groups and all-stiff flag lists.
 * OnComponentLoaded and the ValueChanged handlers copy each group's pattern into _joints, and the
 * handlers trigger a recomputation. SolveInstance converts the stiffness vectors into twelve
 * base-unit slots, six per node, and merges the check-box flags with the DOF lists. It then drops
 * the stiffness of every DOF left stiff, warning when that stiffness was non-zero, and outputs a
 * Joint that carries the given element ids.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.Joints
{
    /// <summary>
    /// Grasshopper component with an extendable menu whose output is a single Joint covering both
    /// beam ends.
    /// </summary>
    public class Component_CroSec_Joint : GH_ExtendableComponent
    {
        /// <summary>
        /// Release flags per node: index 0 is the starting node and index 1 the end node. Each list
        /// holds six entries in the order Tx, Ty, Tz, Rx, Ry, Rz, and true means released.
        /// SolveInstance reads six entries from each list, so both must be filled before a solution
        /// runs.
        /// </summary>
        private List<bool>[] _joints = new List<bool>[2];
        /// <summary>
        /// Check-box groups matching _joints by index; the array slots stay null until Setup fills
        /// them.
        /// </summary>
        private MenuRadioButtonGroup[] _groups = new MenuRadioButtonGroup[2];

        //----------------------------------------------------------------------------------------
        // Construct
        //----------------------------------------------------------------------------------------
        public Component_CroSec_Joint()
            : base("Beam-Joints (CyveBex)", "Beam-Joints", "Add hinges at the end-points of beams.",
                    CategoryName.name(),
                    SubCategoryName.joint())
        {
            // Hidden switches off the viewport preview of this component.
            Hidden = true;
        }

        //----------------------------------------------------------------------------------------
        // Expose
        //----------------------------------------------------------------------------------------
        public override Guid ComponentGuid
        {
            // Fixed id under which Grasshopper stores and finds this component in saved documents;
            // changing it breaks the loading of existing definitions.
            get { return new Guid("{EB1B0750-C76F-4DD9-BD09-C4F86A50DA32}"); }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.BeamJoint; }
        }

        //----------------------------------------------------------------------------------------
        // Inputs & outputs
        //----------------------------------------------------------------------------------------
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The converters are used here only for their unit labels, which are written into the
            // parameter names and descriptions.
            var conv = Quadaria.Utilities.UnitsConversionFactory.Conv();
            var springC_t = conv.kN_m();
            var springC_r = conv.kNm_rad();

            string f_startNodes = "At element identifiers";
            string fname_startNodes = "AtElemIds";
            string desc_startNode = "List of identifiers of beams to attach joint to";
            GH_ParamAccess acc_startNode = GH_ParamAccess.list;
            pManager.AddTextParameter(f_startNodes, fname_startNodes, desc_startNode, 
                acc_startNode, default_beamId);
            // Optional flags are set by index right after each registration, so the indexes 0 to 6
            // must follow registration order; SolveInstance reads the inputs by the same indexes.
            Params.Input[0].Optional = true;
            // The four stiffness vectors default to zero, so an unconnected stiffness input still
            // delivers a zero vector.
            pManager.AddVectorParameter("Ct " + springC_t.unitB + " at starting-node", "Ct-start",
                "Translational spring stiffness " + springC_t.unitB + " at starting-node of beam." +
                "Values take effect if corresponding DOF is set to hinge.", 
                GH_ParamAccess.item, default_cvec);
            Params.Input[1].Optional = true;
            pManager.AddVectorParameter("Cr " + springC_r.unitB + " at starting-node", "Cr-start",
                "Rotational spring stiffness " + springC_r.unitB + " at starting-node of beam." +
                "Values take effect if corresponding DOF is set to hinge.",
                GH_ParamAccess.item, default_cvec);
            Params.Input[2].Optional = true;
            pManager.AddVectorParameter("Ct " + springC_t.unitB + " at end-node", "Ct-end",
                "Translational spring stiffness " + springC_t.unitB + " at end-node of beam." +
                "Values take effect if corresponding DOF is set to hinge.",
                GH_ParamAccess.item, default_cvec);
            Params.Input[3].Optional = true;
            pManager.AddVectorParameter("Cr " + springC_r.unitB + " at end-node", "Cr-end",
                "Rotational spring stiffness " + springC_r.unitB + " at end-node of beam." +
                "Values take effect if corresponding DOF is set to hinge.",
                GH_ParamAccess.item, default_cvec);
            Params.Input[4].Optional = true;

            // degree of freedom indexes
            string ip_startDofIndex = "Dofs-start";
            string desc_startDofIndex =
                "List of degree of freedom indexes (0:Tx, 1:Ty, 2:Tz, 3:Rx, 4:Ry, 5:Rz) to be " +
                "released at starting-node in addition to those selected via check-boxes. Add a " +
                "'ValueList'-component for easy selection or use 'Expand ValueLists' from the " +
                "component's context menu.";
            // The DOF lists have no default; their indexes add releases on top of the check-boxes.
            pManager.AddIntegerParameter(ip_startDofIndex, ip_startDofIndex, desc_startDofIndex,
                GH_ParamAccess.list);
            Params.Input[5].Optional = true;
            string ip_endDofIndex = "Dofs-end";
            string desc_endDofIndex =
                "List of degree of freedom indexes (0:Tx, 1:Ty, 2:Tz, 3:Rx, 4:Ry, 5:Rz) to be " +
                "released at starting-node in addition to those selected via check-boxes. Add a " +
                "'ValueList'-component for easy selection or use 'Expand ValueLists' from the " +
                "component's context menu.";
            pManager.AddIntegerParameter(ip_endDofIndex, ip_endDofIndex, desc_endDofIndex,
                GH_ParamAccess.list);
            Params.Input[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Joint(), "Joint", "Joint", "Definition of a joint.");
        }

        //----------------------------------------------------------------------------------------
        // User Interface
        //----------------------------------------------------------------------------------------
        protected override void OnComponentLoaded()
        {
            // Replaces the all-false lists from Setup with the groups' current patterns; this
            // relies on Setup having created both groups first.
            _joints[0] = _groups[0].GetPattern();
            _joints[1] = _groups[1].GetPattern();
        }
        protected override void Setup(GH_ExtendableComponentAttributes attr)
        {
            // Each group allows anywhere from zero to all six of its buttons to be active, so any
            // combination of releases can be chosen.
            var group1 = new MenuRadioButtonGroup(8, "radiogrp_group1")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Horizontal,
                MaxActive = 6,
                MinActive = 0
            };
            // Each group has its own handler, so a change updates only the matching entry of
            // _joints.
            group1.ValueChanged += _group_1__valueChanged;
            _groups[0] = group1;

            var group2 = new MenuRadioButtonGroup(16, "radiogrp_group2")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Horizontal,
                MaxActive = 6,
                MinActive = 0
            };
            group2.ValueChanged += _group_2__valueChanged;
            _groups[1] = group2;

            // The starting state is all six DOFs stiff at both nodes until a group reports its
            // pattern.
            _joints[0] = new List<bool>();
            for (int i = 0; i < 6; i += 1)
            {
                _joints[0].Add(false); //stiff
            }
            _joints[1] = new List<bool>();
            for (int i = 0; i < 6; i += 1)
            {
                _joints[1].Add(false);
            }
            var menuPanel = new MenuPanel(0, "panel_joints")
            {
                Name = "JointSettings",
                Header = "Setup for joints"
            };
            GH_ExtendableMenu menu = new GH_ExtendableMenu(8, "menu_joints") { Name = "Joint definitions" };
            menu.Expand();

            var radio_names = new string[] { "Tx", "Ty", "Tz", "Rx", "Ry", "Rz" };
            var group_names = new string[] { "Starting node", "End node" };
            // Adds a label and then one group per node; button i carries the DOF name at position
            // i, so pattern index i maps to the same DOF index used by the Dofs inputs.
            for (int j = 0; j < 2; j += 1)
            {
                var groupLabel = new MenuStaticText { Text = group_names[j] };
                menuPanel.AddControl(groupLabel);
                for (int i = 0; i < 6; i += 1)
                {
                    var rb = new MenuRadioButton(i, "radio_" + i.ToString() + "_loc", radio_names[i]);
                    _groups[j].AddButton(rb);
                }

                menuPanel.AddControl(_groups[j]);
            }

            menu.AddControl(menuPanel);
            attr.AddMenu(menu);
        }

        protected override void BeforeSolveInstance()
        {
            // The six names are listed in DOF-index order and passed for inputs 5 and 6, the two
            // DOF lists.
            List<string> vals = new List<string> { "Tx", "Ty", "Tz", "Rx", "Ry", "Rz" };
            ValueListUtils.updateValueLists(this, 5, vals);
            ValueListUtils.updateValueLists(this, 6, vals);
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            // Adds a context-menu entry that runs ExpandValueLists on the two DOF inputs.
            GH_DocumentObject.Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
        }

        //----------------------------------------------------------------------------------------
        // Functionality
        //----------------------------------------------------------------------------------------
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Collects one warning line per DOF that has stiffness but is not released; the lines
            // are posted together after the joint is built.
            var message = "";

            // get elem ids
            List<GH_String> elemIds = new List<GH_String>();
            // Without element ids the method returns early and no joint is output.
            if (!DA.GetDataList(0, elemIds))
            {
                return;
            }

            // get stiffness
            Double?[] cs = new Double?[12];
            GH_Vector gh_vec = null;
            // vid walks through the twelve slots. Inputs 1 to 4 fill slots 0-2, 3-5, 6-8 and 9-11,
            // that is Ct and Cr of the starting node followed by Ct and Cr of the end node. Slot k
            // therefore matches start-node DOF k for k below 6 and end-node DOF k-6 otherwise.
            int vid = 0;

            Quadaria.Utilities.UnitsConversionFactory ucf =
                Quadaria.Utilities.UnitsConversionFactory.Conv();
            var springC_t = ucf.kN_m();
            var springC_r = ucf.kNm_rad();

            for (int i = 1; i < 5; i += 1)
            {
                // When an input yields no vector, its three slots are skipped and stay null, which
                // keeps the later inputs aligned with their slots.
                if (!DA.GetData(i, ref gh_vec))
                {
                    for (int j = 0; j < 3; j += 1)
                    {
                        vid++;
                    }
                }
                else
                {
                    Quadaria.Geometry.Vector3 vec;
                    // Inputs 1 and 3 are translational and go through the kN_m converter; inputs 2
                    // and 4 are rotational and go through the kNm_rad converter, both into base
                    // units.
                    if (i == 1 || i == 3)
                    {
                        vec = springC_t.toBase(ToSynoRo.Convert(gh_vec.Value));
                    }
                    else
                    {
                        vec = springC_r.toBase(ToSynoRo.Convert(gh_vec.Value));
                    }
                    for (int j = 0; j < 3; j += 1)
                    {
                        cs[vid++] = vec[j];
                    }
                }
            }

            // joints
            var doflocks = new List<bool>();
            // Flattens the check-box flags into twelve entries in the same slot order as cs:
            // start-node DOFs in 0-5 and end-node DOFs in 6-11.
            for (int i = 0; i < 2; i += 1)
            {
                for (int j = 0; j < 6; j += 1)
                {
                    doflocks.Add(_joints[i][j]);
                }
            }

            // dof index list
            var cond_inds = new List<int>();
            // Indexes from the list only ever set a flag to released; they never turn a checked
            // box back to stiff. An index outside 0..5 posts an error and returns without any
            // output.
            if (DA.GetDataList(5, cond_inds))
            {
                foreach (var cond_ind in cond_inds)
                {
                    if (cond_ind < 0 || cond_ind > 5)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                            string.Format(
                                "Input-plug Dofs-start: degree of freedom index is out of range."
                                + " Should be >=0 and <=5. Found index to be {0}.",
                                cond_ind));
                        return;
                    }
                    doflocks[cond_ind] = true;
                }
            }
            cond_inds = new List<int>();
            if (DA.GetDataList(6, cond_inds))
            {
                foreach (var cond_ind in cond_inds)
                {
                    if (cond_ind < 0 || cond_ind > 5)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                            string.Format(
                                "Input-plug Dofs-end: degree of freedom index is out of range."
                                + " Should be >=0 and <=5. Found index to be {0}",
                        cond_ind));
                        return;
                    }
                    // End-node indexes are shifted by six; for example, index 4 (Ry) sets slot 10.
                    doflocks[cond_ind + 6] = true;
                }
            }


            // check for 'stiffness without joint'

            for (int i = 0; i < 6 * 2; i += 1)
            {
                // Example: with Ct-start (100,0,0) and Tx not released, slot 0 adds a warning line
                // and becomes null; with Tx released, slot 0 keeps its converted value. Every
                // unreleased slot ends up null, so the Joint receives stiffness only for released
                // DOFs.
                if (!doflocks[i])
                {
                    if (cs[i] != 0.0)
                    {
                        message += "Stiffness without joint degree of freedom at DOF "
                            + Quadaria.Nodes.Node.dofIndToString(i) + ".\n";
                    }
                    cs[i] = null;
                }
            }

            // At this point cs holds a value, possibly zero, for each released DOF and null for
            // each stiff one.
            var joint = new Quadaria.Joints.Joint(cs);

            // add elemIds
            foreach (var eid in elemIds)
            {
                joint.AddElemId(eid.Value);
            }
            // The warning is posted only after the joint is built, so the output is still set when
            // some stiffness was dropped.
            if (message != string.Empty)
            {
                AddRuntimeMessage(
                    GH_RuntimeMessageLevel.Warning,
                    message);
            }
            DA.SetData(0, new GH_Joint(joint));
        }



        void _group_1__valueChanged(object sender, EventArgs e)
        {
            MenuRadioButtonGroup group = (MenuRadioButtonGroup)sender;
            _joints[0] = group.GetPattern();
            // Recomputes so that the new start-node pattern reaches SolveInstance.
            ExpireSolution(recompute: true);
        }

        void _group_2__valueChanged(object sender, EventArgs e)
        {
            MenuRadioButtonGroup group = (MenuRadioButtonGroup)sender;
            _joints[1] = group.GetPattern();
            ExpireSolution(recompute: true);
        }

        private void ExpandValueLists(Object sender, EventArgs e)
        {
            // Acts on both DOF inputs, 5 and 6, and then recomputes.
            ValueListUtils.expandValueList(this, 5);
            ValueListUtils.expandValueList(this, 6);
            ExpireSolution(recompute: true);
        }

        //----------------------------------------------------------------------------------------
        // Member
        //----------------------------------------------------------------------------------------
        private static string default_beamId = String.Empty;
        /// <summary>
        /// Zero default stiffness: a released DOF without a given stiffness receives 0 rather than
        /// null.
        /// </summary>
        private static Vector3d default_cvec = new Vector3d(0.0, 0.0, 0.0);
    }
}
