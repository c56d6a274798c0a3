/*
 * Gathers beam ids at which a joint goes, plus targets given as beam ids, node indexes and
 * geometry, and bundles them with six-slot stiffness data into a JointAgent output. Setup creates
 * a single check-box group. OnComponentLoaded and its ValueChanged handler copy the group's
 * pattern into _joint, and the handler triggers a recomputation. SolveInstance sorts the geometry
 * by kind into a Vicinity and converts the Ct and Cr vectors to base units. It then adds releases
 * from the Dofs input to a copy of the check-box flags and nulls the stiffness of each DOF left
 * stiff. Unlike Component_CroSec_Joint, it handles a single DOF set and gives no warning for
 * stiffness on stiff DOFs.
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
    public class Component_JointAgent : GH_ExtendableComponent
    {
        /// <summary>
        /// Six release flags in the order Tx, Ty, Tz, Rx, Ry, Rz, where true means released.
        /// </summary>
        private List<bool> _joint = new List<bool>();
        /// <summary>
        /// Placeholder group so the field is never null before Setup replaces it with the real
        /// group.
        /// </summary>
        private MenuRadioButtonGroup _group = new MenuRadioButtonGroup(-1, string.Empty);

        //----------------------------------------------------------------------------------------
        // Construct
        //----------------------------------------------------------------------------------------
        public Component_JointAgent()
            : base("Beam-Joint-Agent (CyveBex)", "Joint-Agent", 
                    "Sets a hinge at the connection of a beam to another element or node.",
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
            // Fixed id under which Grasshopper stores this component in saved documents; changing
            // it breaks the loading of existing definitions.
            get { return new Guid("E9E5199D-F1FC-412A-B683-AE25F137C07B"); }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.BeamJointAgent; }
        }

        //----------------------------------------------------------------------------------------
        // Inputs & outputs
        //----------------------------------------------------------------------------------------
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The converters supply only the unit labels shown in the stiffness parameter names
            // and descriptions.
            var conv = Quadaria.Utilities.UnitsConversionFactory.Conv();
            var springC_t = conv.kN_m();
            var springC_r = conv.kNm_rad();

            string f_rayEnd_123 = "At element identifiers";
            string fname_rayEnd_123 = "AtElemIds";
            string desc_rayEnd_123 =
                "List of identifiers of beams at which a joint shall be placed.";
            GH_ParamAccess acc_rayEnd_123 = GH_ParamAccess.list;
            // The at-ids input is the only one not marked optional, and it has a default.
            pManager.AddTextParameter(f_rayEnd_123, fname_rayEnd_123, desc_rayEnd_123, 
                acc_rayEnd_123, default_beamId);

            string f_toBeam = "To element identifiers";
            string fname_toBeam = "ToElemIds";
            string desc_toBeam =
                "List of identifiers of beams to which the joint shall connect.";
            GH_ParamAccess acc_toBeam = GH_ParamAccess.list;

            // Target inputs 1 to 3 have no defaults; any or all of them may stay empty.
            pManager.AddTextParameter(f_toBeam, fname_toBeam, desc_toBeam, acc_toBeam);
            Params.Input[1].Optional = true;

            string f_toNode = "To node index";
            string fname_toNode = "ToNodeInd";
            string desc_toNode =
                "List of indexes of nodes to which the joint shall connect.";
            GH_ParamAccess acc_toNode = GH_ParamAccess.list;
            pManager.AddIntegerParameter(f_toNode, fname_toNode, desc_toNode, acc_toNode);
            Params.Input[2].Optional = true;

            string f_toGeom = "To geometry";
            string fname_toGeom = "ToGeom";
            string desc_toGeom =
                "List of geometric items (points, curves, lines, planes, surfaces, breps " +
                "or meshes) to which the joint shall connect.";
            GH_ParamAccess acc_toGeom = GH_ParamAccess.list;
            // A generic parameter lets points, curves, lines, planes, breps and meshes arrive in
            // one list; SolveInstance sorts them by type.
            pManager.AddGenericParameter(f_toGeom, fname_toGeom, desc_toGeom, acc_toGeom);
            Params.Input[3].Optional = true;


            // The Ct and Cr vectors default to zero, so unconnected stiffness inputs still deliver
            // a zero vector.
            pManager.AddVectorParameter("Ct " + springC_t.unitB, "Ct",
                "Translational spring stiffness " + springC_t.unitB + " of the joint." +
                "Values take effect if corresponding DOF is set to hinge.",
                GH_ParamAccess.item, default_cvec);
            Params.Input[4].Optional = true;
            pManager.AddVectorParameter("Cr " + springC_r.unitB, "Cr",
                "Rotational spring stiffness " + springC_r.unitB + " of the joint." +
                "Values take effect if corresponding DOF is set to hinge.",
                GH_ParamAccess.item, default_cvec);
            Params.Input[5].Optional = true;

            string ip_startDofIndex = "Dofs";
            string desc_startDofIndex =
                "List of degree of freedom indexes (0:Tx, 1:Ty, 2:Tz, 3:Rx, 4:Ry, 5:Rz) to be " +
                "released at starting-node in addition to those selected via check-boxes. Add a " +
                "'ValueList'-component for easy selection or use 'Expand ValueLists' from the " +
                "component's context menu.";
            pManager.AddIntegerParameter(ip_startDofIndex, ip_startDofIndex, desc_startDofIndex,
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
            // Replaces the all-false list from Setup with the group's current pattern; this relies
            // on Setup having replaced the placeholder group.
            _joint = _group.GetPattern();
        }

        protected override void Setup(GH_ExtendableComponentAttributes attr)
        {
            // The starting state is all six DOFs stiff until the group reports its pattern.
            _joint = new List<bool>();
            for (int i = 0; i < 6; i += 1)
            {
                _joint.Add(false);
            }
            // The group allows anywhere from zero to all six of its buttons to be active.
            _group = new MenuRadioButtonGroup(7, "radiogrp_conditions")
            {
                Direction = MenuRadioButtonGroup.LayoutDirection.Horizontal,
                MaxActive = 6,
                MinActive = 0
            };
            _group.ValueChanged += _group__valueChanged;

            var m1Panel = new MenuPanel(0, "panel_condition")
            {
                Name = "JointSettings",
                Header = "Setup for joints"
            };
            GH_ExtendableMenu menu = new GH_ExtendableMenu(0, "menu_condition") { Name = "Joint definition" };
            menu.Expand();

            string[] radio_names = { "Tx", "Ty", "Tz", "Rx", "Ry", "Rz" };
            // Button i is named after DOF i, so pattern index i matches DOF index i as used by the
            // Dofs input.
            for (int i = 0; i < 6; i += 1)
            {
                var rb = new MenuRadioButton(i, "radio_" + i.ToString(), radio_names[i])
                {
                    Name = radio_names[i],
                };
                _group.AddButton(rb);
            }
            m1Panel.AddControl(_group);

            menu.AddControl(m1Panel);
            attr.AddMenu(menu);
        }
        protected override void BeforeSolveInstance()
        {
            List<string> vals = new List<string> { "Tx", "Ty", "Tz", "Rx", "Ry", "Rz" };
            // Only input 6 is a DOF list in this component.
            ValueListUtils.updateValueLists(this, 6, vals);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var atIds = new List<GH_String>();
            // Without at-ids the method returns early and no agent is output.
            if (!DA.GetDataList(0, atIds))
            {
                return;
            }
            var toIds = new List<GH_String>();
            // The success flags of the target lists are ignored, so an unconnected target input
            // leaves an empty list.
            DA.GetDataList(1, toIds);
            var toNodeInds = new List<int>();
            DA.GetDataList(2, toNodeInds);
            var toGeoms = new List<IGH_Goo>();
            DA.GetDataList(3, toGeoms);

            // The geometry is sorted by its kind; other kinds are ignored.
            var pts = new List<Point3d>();
            var crvs = new List<Curve>();
            var lines = new List<Line>();
            var planes = new List<Plane>();
            var breps = new List<Brep>();
            var meshes = new List<Mesh>();
            foreach (IGH_Goo goo in toGeoms)
            {
                if (goo is GH_Point pt) pts.Add(pt.Value);
                else if (goo is GH_Curve crv) crvs.Add(crv.Value);
                else if (goo is GH_Line line) lines.Add(line.Value);
                else if (goo is GH_Plane plane) planes.Add(plane.Value);
                else if (goo is GH_Brep brep) breps.Add(brep.Value);
                else if (goo is GH_Mesh mesh) meshes.Add(mesh.Value);
            }

            // Ct fills slots 0..2 and Cr slots 3..5, converted to base units; a missing vector leaves them null.
            var conv = Quadaria.Utilities.UnitsConversionFactory.Conv();
            var cs = new double?[6];
            GH_Vector gh_vec = null;
            for (int i = 0; i < 2; i += 1)
            {
                if (DA.GetData(4 + i, ref gh_vec))
                {
                    // i selects the converter: 0 uses kN_m for Ct into slots 0-2, and 1 uses
                    // kNm_rad for Cr into slots 3-5.
                    var vec = (i == 0 ? conv.kN_m() : conv.kNm_rad()).toBase(ToSynoRo.Convert(gh_vec.Value));
                    for (int j = 0; j < 3; j += 1)
                    {
                        cs[3 * i + j] = vec[j];
                    }
                }
            }

            // The Dofs input adds releases to the check-boxes; a degree of freedom left stiff gets null.
            var joint = new List<bool>(_joint);
            // joint is a copy, so indexes from the Dofs input do not stay in _joint for later
            // solutions.
            var dofInds = new List<int>();
            if (DA.GetDataList(6, dofInds))
            {
                foreach (int dofInd in dofInds)
                {
                    // An out-of-range index posts a warning, unlike the error posted by
                    // Component_CroSec_Joint, and returns without output.
                    if (dofInd < 0 || dofInd > 5)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format(
                            "Input-plug Dofs: degree of freedom index is out of range. " +
                            "Should be >=0 and <=5. Found index to be {0}.", dofInd));
                        return;
                    }
                    joint[dofInd] = true;
                }
            }
            // Example: with no boxes checked, Dofs [3] and Cr (5,0,0), slot 3 keeps the converted
            // 5 and slots 0-2, 4 and 5 become null, even though Ct defaulted to zero.
            for (int k = 0; k < 6; k += 1)
            {
                if (!joint[k])
                {
                    cs[k] = null;
                }
            }

            // The two id lists pass through FromGH.Values, the node indexes pass unchanged, and
            // the six sorted geometry lists form the Vicinity.
            var agent = new Quadaria.Joints.JointAgent(cs, FromGH.Values(atIds), FromGH.Values(toIds),
                toNodeInds, new Vicinity(pts, crvs, lines, planes, breps, meshes));
            DA.SetData(0, new GH_Joint(agent));
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            // Adds a context-menu entry that runs ExpandValueLists on the Dofs input.
            GH_DocumentObject.Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
        }


        //----------------------------------------------------------------------------------------
        // Functionality
        //----------------------------------------------------------------------------------------
        void _group__valueChanged(object sender, EventArgs e)
        {
            MenuRadioButtonGroup group = (MenuRadioButtonGroup)sender;
            _joint = group.GetPattern();
            // Recomputes so that the new pattern reaches SolveInstance.
            ExpireSolution(recompute: true);
        }

        private void ExpandValueLists(Object sender, EventArgs e)
        {
            // Expands only input 6, the Dofs list, and then recomputes.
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
