/*
 * Builds a shell line joint as a Grasshopper component. Released degrees of freedom come from two
 * sources: six toggles in an extendable menu, and an optional integer list on input 7. The other
 * inputs are a joint curve, a target shell identifier, Y and Z orientations, a maximum angle and
 * two spring stiffness vectors. Setup creates the toggle group and the _joint flags, the toggle
 * handler copies the group's pattern and re-solves, and BeforeSolveInstance keeps value lists on
 * input 7 in step with the six DOF names. SolveInstance converts units, merges both release
 * sources, drops stiffnesses on fixed DOFs and outputs a GH_Joint wrapping a JointLine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;

using Rhino;
using Rhino.Geometry;
using RhinoGeom = Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Loads;
using Grasshopper.Kernel.Types.Transforms;

using Quadaria.Utilities;
using Quadaria.Joints;
using Quadaria.Nodes;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Supports;
using Quadaria.CrossSections;

using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads;
using feb;
using Quadaria.Models;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper;
using Grasshopper.Kernel.Parameters;
using Quadaria.src._Grasshopper.Geometry;

namespace Quadaria.GHopper.Joints
{
    public class Component_CroSec_JointLine : GH_ExtendableComponent
    {
        #region fields
        /// <summary>
        /// Six flags in Tx, Ty, Tz, Rx, Ry, Rz order, where true means released. SolveInstance
        /// works on a copy, so releases coming from input 7 never change the menu state.
        /// </summary>
        List<bool> _joint = new List<bool>();
        /// <summary>
        /// Placeholder group with id -1; Setup replaces it with the real toggle group before it is
        /// used for input.
        /// </summary>
        MenuRadioButtonGroup _group = new MenuRadioButtonGroup(-1, String.Empty);
        #endregion


        public Component_CroSec_JointLine() : base("Line-Joint (CyveBex)", "Line-Joint",
     "Add line hinges at shells.", Utilities.CategoryName.name(), Utilities.SubCategoryName.joint())
        {
            // Hides the component's geometry preview in the Rhino viewport.
            this.Hidden = true;
        }

        /// <summary>
        /// Grasshopper identifies saved instances of this component by this GUID, so changing it
        /// stops existing definitions from loading it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("2AF09808-AAC0-473A-A44D-6EBADA2E21EB");

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.LineJoint;

        /// <summary>
        /// The registration order fixes the input indices 0 to 7 that SolveInstance reads. The Dofs
        /// list must stay at the index held in release_line_ind, or the value-list helpers will
        /// target the wrong input.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The two conversions are used here only for their unitB labels, which appear in the
            // stiffness input names and descriptions.
            UnitsConversionFactory convFactory = UnitsConversionFactory.Conv();
            UnitConversion convStiffness = convFactory.kN_m_m();
            UnitConversion convTorsion = convFactory.kNm_m_rad();
            string specifyJointCurve = "Curve which connects the nodes that are part of the line joint. Fixes the line-joint's tangential X-direction.";
            string beamId = "Identifiers of the shell to attach the line-joint to. Use regular expression '&\"id1\"|\"id2\"|...' to select multiple identifiers.";
            string yori = "In-plane direction of the line-joint. Points towards the shell where the joint shall be attached.";
            string zori = "In case the joint's Y-direction is (0,0,0) or parallel to the joint-line direction, the joint's tripod gets created via the joint-line's X-direction and the Z-orientation. The joint gets attached to those elements which the joints Y-axis points to.";
            string maxAngle = "Maximum angle [deg] between a mesh-face and the Y-Ori for adding a line-joint to it.";
            string translational_stiffness = "Translational spring stiffness " + convStiffness.unitB + " of the line-joint." +
                "Values take effect if corresponding DOF is set to hinged.";
            string rotational_stiffness = "Rotational spring stiffness " + convTorsion.unitB + " of the line-joint." +
                 "Values take effect if corresponding DOF is set to hinge.";
            string release_line = "List of degree of freedom indexes (0:Tx, 1:Ty, 2:Tz, 3:Rx, 4:Ry, 5:Rz) to be released " +
                "in addition to those selected via check-boxes. Add a 'ValueList'-component for easy selection " +
                "or use 'Expand ValueLists' from the component's context menu.";

            pManager.AddCurveParameter("Joint-Curve", "J-Curve", specifyJointCurve,
    GH_ParamAccess.item);
            // Defaults to default_beamId, an empty identifier text, so the input is optional.
            pManager.AddTextParameter("At element identifier", "AtElemId", beamId,
                GH_ParamAccess.item, default_beamId);
            pManager[1].Optional = true;
            // Defaults to the zero vector. SolveInstance turns a zero vector into Vector3.Zero, so
            // only Z-Ori and the curve then define the joint's axes.
            pManager.AddVectorParameter("Y-Orientation", "Y-Ori", yori, GH_ParamAccess.item, Vector3d.Zero);
            pManager[2].Optional = true;
            pManager.AddVectorParameter("Z-Orientation", "Z-Ori", zori, GH_ParamAccess.item, Vector3d.ZAxis);
            pManager[3].Optional = true;
            // Defaults to default_dalpha (45 degrees); SolveInstance converts the value to
            // radians.
            pManager.AddNumberParameter("DAlpha [deg]", "DAlpha", maxAngle, GH_ParamAccess.item, default_dalpha);
            pManager[4].Optional = true;
            // Both stiffness vectors default to default_cvec, i.e. (0,0,0), so a missing input
            // yields zero stiffness rather than null.
            pManager.AddVectorParameter("Ct " + convStiffness.unitB, "Ct",
                translational_stiffness, GH_ParamAccess.item, default_cvec);
            pManager[5].Optional = true;
            pManager.AddVectorParameter("Cr " + convTorsion.unitB, "Cr",
                rotational_stiffness, GH_ParamAccess.item, default_cvec);
            pManager[6].Optional = true;
            // No default is given. When the list is empty, only the toggles decide which DOFs are
            // released.
            pManager.AddIntegerParameter(
                "Joint Dofs", "Dofs", release_line, GH_ParamAccess.list);
            pManager[7].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Joint(), "Joint", "Joint", "Definition of a joint.");
        }

        /// <summary>
        /// Re-reads _joint from the toggle group once the component is loaded, so the flags match
        /// whatever toggles are set at that point.
        /// </summary>
        protected override void OnComponentLoaded()
        {
            _joint = _group.GetPattern();
        }

        protected override void Setup(GH_ExtendableComponentAttributes attr)
        {
            // Group id 8 holds six toggles. Any number between none and all six may be active, so
            // every release combination can be picked.
            _group = new MenuRadioButtonGroup(8,
                 "radiogrp_group1")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Horizontal,
                MaxActive = 6,
                MinActive = 0
            };
            // Every toggle change runs _group__valueChanged, which refreshes _joint and triggers a
            // new solve.
            _group.ValueChanged += _group__valueChanged;

            // Starts with all six DOFs fixed until the group's pattern is read.
            _joint = new List<bool>();
            for (int i = 0; i < 6; i++)
            {
                _joint.Add(false);
            }


            MenuPanel joint_panel = new MenuPanel(0, "panel_condition")
            {
                Name = "JointSettings",
                Header = "Setup for joints"

            };
            GH_ExtendableMenu jointSection = new GH_ExtendableMenu(0, "menu_condition")
            {
                Name = "Joint definition"
            };
            jointSection.Expand();
            string[] dofNames = new string[] { "Tx", "Ty", "Tz", "Rx", "Ry", "Rz" };
            // Button index j equals DOF index j, so the group's pattern lines up with _joint and
            // with the springStiffnesses array in SolveInstance.
            for (int j = 0; j < 6; j++)
            {
                MenuRadioButton radio_DOF = new MenuRadioButton(j, "radio_" + j.ToString(),
                                       dofNames[j],
                                       MenuRadioButton.Alignment.Vertical)
                {
                    Name = dofNames[j]
                };
                _group.AddButton(radio_DOF);
            }
            joint_panel.AddControl(_group);
            jointSection.AddControl(joint_panel);
            attr.AddMenu(jointSection);
        }
        /// <summary>
        /// Before each solve, passes the six DOF names in index order, 0 to 5, to
        /// ValueListUtils.updateValueLists for input release_line_ind in checklist mode.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            var optiosn = new List<string>() { "Tx", "Ty", "Tz", "Rx", "Ry", "Rz" };
            ValueListUtils.updateValueLists(this, release_line_ind, optiosn,
                 null, GH_ValueListMode.CheckList); ;
        }

        /// <summary>
        /// Adds an "Expand ValueLists" item to the component's context menu, wired to
        /// ExpandValueLists.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
        }

        /// <summary>
        /// Steps run in this order: license check, inputs 0 to 4, stiffness vectors 5 and 6,
        /// release list 7, removal of stiffness on fixed DOFs, and finally building the joint. Only
        /// a missing curve, a missing identifier or an out-of-range DOF index ends the solve
        /// without output; the license and orientation checks throw instead.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string errMsg = String.Empty;

            // An error flag or a failed support-period check throws. Grasshopper shows the
            // exception as a component error, and no joint is output.
            var license = Quadaria.Licenses.License.getLicense("", "");
            if (license.error_flg())
            {
                throw new Exception(license.error_msg());
            }
            if (license.supportHasExpired(2))
            {
                errMsg = "The 'Line-Joint (CyveBex)'-feature is not covered by your license's support period. " +
                    "For information" +
                    "on how to extend or renew the support period please see www.structural-plugin.example";
                throw new Exception(errMsg);
            }


            // input
            RhinoGeom.Curve jointCurve = null;
            // Without a curve the solve ends silently and the output stays empty.
            if (!DA.GetData(0, ref jointCurve)) { return; }


            GH_String joinedIds = new GH_String();
            if (!DA.GetData(1, ref joinedIds)) { return; }
            // The single identifier text becomes a one-element list, the form JointLine takes.
            List<string> shellIds = new List<string>() { joinedIds.Value };

            List<Vector3> ydirs = new List<Vector3>();

            // Index 2 is Y-Ori and index 3 is Z-Ori. A non-zero vector is converted and unitized,
            // while a null or zero vector becomes Vector3.Zero. So ydirs always holds exactly two
            // entries, with [0] for Y and [1] for Z.
            for (int i = 2; i < 4; i++)
            {
                GH_Vector geo = null;

                DA.GetData(i, ref geo);
                if (geo != null)
                {
                    if (!geo.Value.IsZero)
                    {
                        ydirs.Add(ToSynoRo.Convert(geo.Value).Unitized);
                        continue;
                    };
                }
                ydirs.Add(Vector3.Zero);
            }

            // Non-zero entries are unit length, so the sum is 0, 1 or 2. Only when both inputs are
            // zero, e.g. Y-Ori (0,0,0) and Z-Ori (0,0,0), does it fall below TOLERANCE and throw.
            if (ydirs[0].Length + ydirs[1].Length < TOLERANCE)
            {
                throw new Exception("At least one of the vectors 'Y-Ori' and " +
                    "'Z-Ori' must be non-zero.");
            }


            var dummy = UnitsConversionFactory.Conv();
            var stiffnessUnitConvert = dummy.kN_m_m();
            var torsionalUnitConvert = dummy.kNm_m_rad();

            double dalpha = default_dalpha;
            DA.GetData(4, ref dalpha);
            // For example, the default 45 degrees becomes about 0.785 rad.
            double dalpha_rad = Utils.ToRad(dalpha);

            // join user input translational and rotational stiffness
            double?[] springStiffnesses = new double?[6];
            GH_Vector usrStiffnesses = null;
            // j runs continuously over both loops. Input 5 (Ct) fills slots 0 to 2 (Tx, Ty, Tz)
            // and input 6 (Cr) fills slots 3 to 5 (Rx, Ry, Rz). If a vector cannot be read, its
            // three slots are set to null.
            int j = 0;
            for (int i = 5; i < 7; i++)
            {
                if (!DA.GetData(i, ref usrStiffnesses))
                {
                    for (int uni = 0; uni < 3; uni++)
                    {
                        springStiffnesses[j++] = null;
                    }
                }
                else
                {
                    // safely convert userunits into default Rhino/Quadaria units
                    Vector3 springStiffness;
                    // Ct is converted with the kN_m_m conversion and Cr with the kNm_m_rad
                    // conversion, bringing user units into the base units JointLine expects.
                    if (i == 5)
                    { springStiffness = stiffnessUnitConvert.toBase(ToSynoRo.Convert(usrStiffnesses.Value)); }
                    else
                    { springStiffness = torsionalUnitConvert.toBase(ToSynoRo.Convert(usrStiffnesses.Value)); }

                    for (int uni = 0; uni < 3; uni++)
                    {
                        springStiffnesses[j++] = springStiffness[uni];
                    }
                }
            }
            // A copy, so releases added from input 7 do not leak back into the menu-driven _joint.
            List<bool> joint = new List<bool>(_joint);

            // joint dofs from input
            List<int> releaseDofs = new List<int>();
            // Each valid index releases its DOF, and duplicates simply set the same flag twice. A
            // single index outside 0 to 5 warns and ends the solve with no joint output, even if
            // other indices were valid.
            if (DA.GetDataList(7, releaseDofs))
            {
                foreach (int dofIdx in releaseDofs)
                {
                    if (dofIdx < 0 || dofIdx > 5)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                            String.Format(
                            "Input-plug Dofs: degree of freedom index is out of range. " +
                            "Should be >=0 and <=5. Found index to be {0}.", dofIdx));
                        return;
                    }
                    joint[dofIdx] = true;
                }
            }

            // For each DOF left fixed, a stiffness differing from 0 adds a line to errMsg, and the
            // entry is then nulled. For example, Ct (0,0,5) with only Tx released adds remarks for
            // Ty and Tz. Then Ty, Tz and the three rotations all become null, and only Tx keeps
            // its value.
            for (int k = 0; k < 6; k++)
            {
                if (!joint[k])
                {
                    if (springStiffnesses[k] != 0)
                    {
                        errMsg += "Stiffness without joint degree of freedom at DOF " +
                            Quadaria.Nodes.Node.dofIndToString(k) + ".\n";
                    }
                    springStiffnesses[k] = null;
                }
            }


            // The curve is wrapped in a VicinityPullPointsToCurve. The joint receives Y-Ori,
            // Z-Ori, the angle in radians, and six stiffness entries in which null marks a fixed
            // DOF or missing input.
            var join_line = new Quadaria.Joints.JointLine(shellIds,
                new VicinityPullPointsToCurve(jointCurve),
                       ydirs[0],
                       ydirs[1],
                       dalpha_rad,
                       springStiffnesses);

            // The collected messages go out as a Remark, so the joint is still output.
            if (errMsg != String.Empty)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, errMsg);
            }
            DA.SetData(0, new GH_Joint(join_line));
    }
        #region private support methods
        /// <summary>
        /// Copies the group's current pattern into _joint. ExpireSolution(true) then schedules a
        /// new solve so the output reflects the change.
        /// </summary>
        private void _group__valueChanged(object sender, EventArgs e)
        {
            var group = (MenuRadioButtonGroup)sender;
            _joint = group.GetPattern();
            ExpireSolution(true);
        }

        /// <summary>
        /// Uses ValueListUtils.expandValueList on input release_line_ind in checklist mode, then
        /// re-solves.
        /// </summary>
        private void ExpandValueLists(object sender, EventArgs e)
        {
            ValueListUtils.expandValueList(this, release_line_ind, GH_ValueListMode.CheckList, null);
            ExpireSolution(true);
        }
        #endregion

        #region private members
        /// <summary>
        /// Defaults shared by RegisterInputParams and SolveInstance: angle in degrees, empty
        /// identifier and zero stiffness vector.
        /// </summary>
        private static double default_dalpha = 45.0;
        private static string default_beamId = string.Empty;
        private static Vector3d default_cvec = new Vector3d(0.0, 0.0, 0.0);
        /// <summary>
        /// Threshold on the summed lengths of the two orientation vectors.
        /// </summary>
        private static double TOLERANCE = 1.0e-10;
        /// <summary>
        /// Must equal the index at which the Dofs input is registered, which is 7.
        /// </summary>
        private static int release_line_ind = 7;

        #endregion
    }
}
