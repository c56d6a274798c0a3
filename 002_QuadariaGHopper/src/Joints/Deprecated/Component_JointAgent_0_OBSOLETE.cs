/*
 * A Grasshopper component that builds a JointAgent. The agent is a joint at beams given by
 * identifier that connects them to other beams, node indices or geometric items. Released DOFs
 * come from six menu toggles plus an optional integer list on input 6. The translational and
 * rotational stiffness vectors are unit-converted into a six-entry array, and entries for fixed
 * DOFs are nulled. Setup creates the toggle group and the initial _joint flags, and the toggle
 * handler refreshes _joint and re-solves. SolveInstance sorts the target geometry by type into a
 * Vicinity before outputting a GH_Joint.
 */
using Grasshopper.Kernel;
using Quadaria.GHopper.Utilities.UIWidgets;
using Rhino.Geometry;
using RhinoGeom = Rhino.Geometry;
using Mesh = Rhino.Geometry.Mesh;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using System;
using System.Collections.Generic;
using feb;
using Quadaria.GHopper.Utilities;
using Grasshopper.Kernel.Types;
using Quadaria.Utilities;
using Quadaria.GHopper.Geometry;
using Quadaria.Geometry;
using Quadaria.CrossSections;
using Quadaria.Joints;

// version 0
namespace Quadaria.GHopper.Joints.Deprecated
{
    public class Component_JointAgent_0_OBSOLETE : GH_ExtendableComponent
    {
        #region fields
        /// <summary>
        /// Six released flags in Tx, Ty, Tz, Rx, Ry, Rz order. SolveInstance copies them before
        /// adding releases from input 6.
        /// </summary>
        List<bool> _joint = new List<bool>();
        /// <summary>
        /// Placeholder with id -1, replaced by the real toggle group in Setup.
        /// </summary>
        MenuRadioButtonGroup _group = new MenuRadioButtonGroup(-1, String.Empty);
        #endregion
        #region private members
        /// <summary>
        /// Defaults for the identifier input and the two stiffness vectors, the latter being
        /// (0,0,0).
        /// </summary>
        private static string default_beamId = string.Empty;
        private static Vector3d default_cvec = new Vector3d(0.0, 0.0, 0.0);
        #endregion


        public Component_JointAgent_0_OBSOLETE() : base("Beam-Joint-Agent (CyveBex)", "Joint-Agent",
           "Sets a hinge at the connection of a beam to another element or node.",
           CategoryName.name(), SubCategoryName.crosec())
        {
            // Hides the component's geometry preview in the viewport.
            this.Hidden = true;
        }

        /// <summary>
        /// Saved definitions find this component by its GUID, so the value must not change.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{465643A3-8BDC-4786-8D3E-1A7ACA0EF160}"); }
        }
        /// <summary>
        /// Hidden exposure keeps the component out of the toolbar, while existing instances on a
        /// canvas still load and run.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override System.Drawing.Bitmap Icon =>
            Properties.Resources.BeamJointAgent;

        /// <summary>
        /// The registration order fixes the indices 0 to 6 read in SolveInstance. Only the At
        /// element identifiers input is required.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            UnitsConversionFactory convFactory = UnitsConversionFactory.Conv();
            // kN_m and kNm_rad supply the unit labels here. SolveInstance uses the same
            // conversions to bring values into base units.
            UnitConversion convStiffness = convFactory.kN_m();
            UnitConversion convTorsion = convFactory.kNm_rad();
            string idbeams = "List of identifiers of beams at which a joint shall be placed.";
            string idto = "List of identifiers of beams to which the joint shall connect.";
            string ntoind = "List of indexes of nodes to which the joint shall connect.";
            string togeo = "List of geometric items (points, curves, lines, planes, " +
                        "breps or meshes) to which the joint shall connect.";
            string translational_stiffness = "Translational spring stiffness " + convStiffness.unitB + " of the joint." +
                "Values take effect if corresponding DOF is set to hinge.";
            string rotational_stiffness = "Rotational spring stiffness " + convTorsion.unitB + " of the joint." +
                 "Values take effect if corresponding DOF is set to hinge.";

            pManager.AddTextParameter("At element identifiers", "AtElemIds",
                idbeams, GH_ParamAccess.list, default_beamId);

            pManager.AddTextParameter("To element identifiers", "ToElemIds",
                idto, GH_ParamAccess.list);
            pManager[1].Optional = true;

            pManager.AddIntegerParameter("To node index", "ToNodeInd",
                ntoind, GH_ParamAccess.list);
            pManager[2].Optional = true;

            pManager.AddGenericParameter("To geometry", "ToGeom",
                togeo, GH_ParamAccess.list);
            pManager[3].Optional = true;

            pManager.AddVectorParameter("Ct " + convStiffness.unitB, "Ct",
                translational_stiffness, GH_ParamAccess.item, default_cvec);
            pManager[4].Optional = true;

            pManager.AddVectorParameter("Cr " + convTorsion.unitB, "Cr",
                rotational_stiffness, GH_ParamAccess.item, default_cvec);
            pManager[5].Optional = true;

            pManager.AddIntegerParameter(
                "Dofs", "Dofs", "List of degree of freedom indexes (0:tx, 1:ty, 2:tz, 3:rx, 4:ry, 5:rz) to be released at starting-node in addition to those selected via check-boxes.", GH_ParamAccess.list);
            pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Joint(), "Joint", "Joint", "Definition of a joint.");
        }

        protected override void OnComponentLoaded()
        {
            _joint = _group.GetPattern();
        }

        protected override void Setup(GH_ExtendableComponentAttributes attr)
        {
            _joint = new List<bool>();
            for (int i = 0; i < 6; i++)
            {
                _joint.Add(false);
            }

            // Group id 7 holds six toggles, and any count between zero and six may be active.
            _group = new MenuRadioButtonGroup(7,
                 "radiogrp_conditions")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Horizontal,
                MaxActive = 6,
                MinActive = 0
            };

            // A toggle change refreshes _joint and re-solves through _group__valueChanged.
            _group.ValueChanged += _group__valueChanged;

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
            string [] dofNames = new string [] {"Tx","Ty","Tz","Rx","Ry","Rz"};
            // Button index j equals DOF index j, keeping the group pattern aligned with _joint and
            // springStiffness.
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
        /// Reads the beam identifiers and the optional targets, sorts the target geometry, builds
        /// the six stiffness entries, merges the DOF releases and outputs the agent.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_String> ghAtBeamIds = new List<GH_String>();
            // Without at least one identifier the solve ends and nothing is output.
            if (!DA.GetDataList(0, ghAtBeamIds)) return;

            List<GH_String> ghToBeamIds = new List<GH_String>();
            // The three target inputs are optional, and their lists simply stay empty when nothing
            // is connected.
            DA.GetDataList(1, ghToBeamIds);

            List<int> ghToNodeInds = new List<int>();
            DA.GetDataList(2, ghToNodeInds);

            List<IGH_Goo> ghToGeos = new List<IGH_Goo>();
            DA.GetDataList(3, ghToGeos);

            // splits the collection of input geometries
            // into lists containing only one sort of geometry item
            List<Point3d> toPts = new List<Point3d>();
            List<RhinoGeom.Curve> toCrv = new List<RhinoGeom.Curve>();
            List<Line> toLines = new List<Line>();
            List<Plane> toPlanes = new List<Plane>();
            List<Brep> toBreps = new List<Brep>();
            List<Mesh> toMeshes = new List<Mesh>();
            // Uses exact type matching with GetType(), so only GH_Point, GH_Curve, GH_Line,
            // GH_Plane, GH_Brep and GH_Mesh items are kept. Items of any other type are dropped
            // without a message.
            foreach (IGH_Goo ghGeo in ghToGeos)
            {

                if (ghGeo.GetType() == typeof(GH_Point))
                    toPts.Add(((GH_Point)ghGeo).Value);
                else if (ghGeo.GetType() == typeof(GH_Curve))
                    toCrv.Add(((GH_Curve)ghGeo).Value);
                else if (ghGeo.GetType() == typeof(GH_Line))
                    toLines.Add(((GH_Line)ghGeo).Value);
                else if (ghGeo.GetType() == typeof(GH_Plane))
                    toPlanes.Add(((GH_Plane)ghGeo).Value);
                else if (ghGeo.GetType() == typeof(GH_Brep))
                    toBreps.Add(((GH_Brep)ghGeo).Value);
                else if (ghGeo.GetType() == typeof(GH_Mesh))
                    toMeshes.Add(((GH_Mesh)ghGeo).Value);
            }


            var dummy = UnitsConversionFactory.Conv();
            var stiffnessUnitConvert = dummy.kN_m();
            var torsionalUnitConvert = dummy.kNm_rad();

            // initialise and declare variables to store user input data in
            double?[] springStiffness = new double?[6];
            GH_Vector usrStiffness = null;
            // join user input translational stiffness and rotational stiffness
            int j = 0;
            // j runs over both loops. Input 4 (Ct) fills slots 0 to 2 and input 5 (Cr) fills slots
            // 3 to 5. An input that cannot be read leaves its three slots null.
            for (int i = 4; i < 6; i++)
            {
                if (!DA.GetData(i, ref usrStiffness))
                {
                    for (int uni = 0; uni < 3; uni++)
                    {
                        springStiffness[j++] = null;
                    }
                }
                else
                {
                    // safely convert userunits into default Rhino/Quadaria units
                    Vector3 spStiffness;
                    // Translational values use the kN_m conversion and rotational values use
                    // kNm_rad.
                    if (i == 4)
                    { spStiffness = stiffnessUnitConvert.toBase(ToSynoRo.Convert(usrStiffness.Value)); }
                    else
                    { spStiffness = torsionalUnitConvert.toBase(ToSynoRo.Convert(usrStiffness.Value)); }

                    for (int uni = 0; uni < 3; uni++)
                    {
                        springStiffness[j++] = spStiffness[uni];
                    }
                }
            }
            // Copy, so releases from input 6 never alter the menu flags.
            List<bool> joint = new List<bool>(_joint);

            // joint dofs from input
            List<int> releaseDofs = new List<int>();
            // Indices 0 to 5 release the matching DOF. Any other index warns and ends the solve
            // with no output.
            if (DA.GetDataList(6, releaseDofs))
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

            // Stiffness on a fixed DOF is discarded without a message. For example, Cr (0,0,3)
            // with Rz not released leaves slot 5 null.
            for (int k = 0; k < 6; k++)
            {
                if (!joint[k])
                {
                    springStiffness[k] = null;
                }
            }

            // Bundles the six typed lists as the geometric targets of the joint.
            var toGeometries = new Vicinity(toPts, toCrv, toLines, toPlanes, 
                toBreps, toMeshes);

            // FromGH.Values turns the goo string lists into the identifier lists JointAgent takes,
            // with the node indices passed unchanged.
            var jntAgnt = new JointAgent(springStiffness,
                FromGH.Values(ghAtBeamIds), FromGH.Values(ghToBeamIds),
                ghToNodeInds, toGeometries);

            DA.SetData(0, new GH_Joint(jntAgnt));
        }

        /// <summary>
        /// Copies the group's pattern into _joint and schedules a new solve with
        /// ExpireSolution(true).
        /// </summary>
        private void _group__valueChanged(object sender, EventArgs e)
        {
            var group = (MenuRadioButtonGroup)sender;
            _joint = group.GetPattern();
            ExpireSolution(true);
        }
    }
}
