/*
 * Builds a line joint for shell elements and outputs it wrapped in GH_Joint. SolveInstance checks
 * the license and reads inputs by index. It then converts the stiffness vectors to base units,
 * merges the six button flags with the DOF index list, drops the stiffness of every DOF that is
 * not released and creates the JointLine. The flags live in _joint: Setup initializes it,
 * OnComponentLoaded restores it from the button group, and the button event updates it and forces
 * a recompute.
 */
namespace Quadaria.GHopper.Joints.Deprecated
{
  using System;
  using System.Collections.Generic;
  using feb;
  using Grasshopper.Kernel;
  using Grasshopper.Kernel.Types;
  using GHopper.Geometry;
  using Quadaria.GHopper.Utilities;
  using Quadaria.GHopper.Utilities.UIWidgets;
  using Quadaria.Geometry;
  using Quadaria.Joints;
  using Quadaria.Licenses;
  using Quadaria.src._Grasshopper.Geometry;
  using Quadaria.Utilities;
  using Rhino.Geometry;

  // ReSharper disable once InconsistentNaming
  public class Component_CroSec_JointLine_0_OBSOLETE : GH_ExtendableComponent
  {
    private static string default_beamId = string.Empty;
    /// <summary>
    /// Default for both stiffness inputs, so an unconnected plug gives zero in all three
    /// components.
    /// </summary>
    private static Vector3d default_cvec = new Vector3d(0, 0, 0);

    /// <summary>
    /// One flag per DOF in the order Tx, Ty, Tz, Rx, Ry, Rz; true means released.
    /// </summary>
    private List<bool> _joint = new List<bool>();
    /// <summary>
    /// Placeholder that Setup replaces with the real button group.
    /// </summary>
    private MenuRadioButtonGroup _group = new MenuRadioButtonGroup(-1, string.Empty);

    public Component_CroSec_JointLine_0_OBSOLETE(): 
      base("Line-Joint (CyveBex)",
           "Line-Joint",
           "Add line hinges at shells.",
           CategoryName.name(),
           SubCategoryName.joint())
    {
      // Switches off the viewport preview of this component.
      Hidden = true;
    }

    public override Guid ComponentGuid { get { return new Guid("CC48B082-F66B-4DB5-BB1A-9863FF989EF9"); } }

    /// <summary>
    /// Keeps the component off the toolbar, so it cannot be picked from the ribbon.
    /// </summary>
    public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

    protected override System.Drawing.Bitmap Icon { get { return Quadaria.Properties.Resources.LineJoint; } }

    /// <summary>
    /// The registration order fixes input indices 0 to 6, which SolveInstance reads and the
    /// Optional lines address, so reordering inputs requires changing both. The stiffness labels
    /// show the user units of the kN/m/m and kNm/m/rad conversions.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      UnitsConversionFactory conv = UnitsConversionFactory.Conv();
      UnitConversion kN_m_m_cnv = conv.kN_m_m();
      UnitConversion kNm_m_rad_cnv = conv.kNm_m_rad();

      {
        pManager.AddTextParameter("At element identifiers", "AtElemIds",
                  "List of identifiers of shells to attach line-joint to", GH_ParamAccess.list, default_beamId);
        Params.Input[0].Optional = true;
      }
      pManager.AddCurveParameter("Curve", "C",
                "Curve which connects the nodes that are part of the line joint. " +
                "Fixes the line-joint's X-direction.",
                            GH_ParamAccess.item);
      {
        pManager.AddVectorParameter("Z-Orientation", "Z-Ori",
                  "Z-orientation of the line-joint. " +
                  "Together with the X-direction it defines the Y-axis. The joint gets attached " +
                  "to those elements which lie on the negative side of the joints Y-axis.",
                              GH_ParamAccess.item, Vector3d.ZAxis);
        Params.Input[2].Optional = true;
      }
      {
        pManager.AddVectorParameter("Y-Orientation", "Y-Ori",
                  "In case the Z-direction is parallel to the joint-line direction, " +
                  "the joint's tripod gets created via the polyline's X-direction and the Y-orientation.",
                              GH_ParamAccess.item, Vector3d.YAxis);
        Params.Input[3].Optional = true;
      }
      {
        pManager.AddVectorParameter($"Ct {kN_m_m_cnv.unitB}", "Ct",
                  $"Translational spring stiffness {kN_m_m_cnv.unitB} of the line-joint." +
                  "Values take effect if corresponding DOF is set to hinge.",
                              GH_ParamAccess.item, default_cvec);
        Params.Input[4].Optional = true;
      }
      {
        pManager.AddVectorParameter($"Cr {kNm_m_rad_cnv.unitB}", "Cr",
                  $"Rotational spring stiffness {kNm_m_rad_cnv.unitB} of the line-joint." +
                  "Values take effect if corresponding DOF is set to hinge.",
                              GH_ParamAccess.item, default_cvec);
        Params.Input[5].Optional = true;
      }
      {
        pManager.AddIntegerParameter("Joint Dofs", "Dofs",
                  "List of degree of freedom indexes (0:tx, 1:ty, 2:tz, 3:rx, 4:ry, 5:rz) to be released " +
                  "in addition to those selected via check-boxes.",
                              GH_ParamAccess.list);
        Params.Input[6].Optional = true;
      }
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_Joint(),
                "Joint", "Joint",
                "Definition of a joint.");
    }

    /// <summary>
    /// Re-reads the button pattern so that _joint matches the group's state once the component is
    /// loaded.
    /// </summary>
    protected override void OnComponentLoaded()
    {
      _joint = _group.GetPattern();
    }

    /// <summary>
    /// Builds the joint menu with six buttons whose indices 0 to 5 match the DOF order of _joint
    /// and of the Dofs input. MinActive 0 and MaxActive 6 allow any combination, including none.
    /// _joint is reset to six false flags until the group reports a pattern.
    /// </summary>
    protected override void Setup(GH_ExtendableComponentAttributes attr)
    {
      _group = new MenuRadioButtonGroup(8, "radiogrp_group1")
      {
        Direction = MenuRadioButtonGroup.LayoutDirection.Horizontal,
        MaxActive = 6,
        MinActive = 0
      };
      _group.ValueChanged += _group__valueChanged;

      _joint = new List<bool>();
      for (int i = 0; i < 6; i++)
      {
        _joint.Add(false);
      }

      MenuPanel panel = new MenuPanel(0, "panel_condition")
      {
        Name = "JointSettings",
        Header = "Setup for joints"
      };

      GH_ExtendableMenu menu = new GH_ExtendableMenu(0, "menu_condition");
      menu.Name = "Joint definition";
      menu.Expand();

      string[] namesDof = { "Tx", "Ty", "Tz", "Rx", "Ry", "Rz" };
      for (int i = 0; i < 6; i++)
      {
        MenuRadioButton mb =
          new MenuRadioButton(i, "radio_" + i.ToString(), namesDof[i], MenuRadioButton.Alignment.Vertical)
          {
            Name = namesDof[i]
          };
        _group.AddButton(mb);
      }

      panel.AddControl(_group);
      menu.AddControl(panel);

      attr.AddMenu(menu);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      string warning = string.Empty;
      // License errors and an expired support period end the solve with an exception rather than a
      // runtime message.
      LicenseValidation lic = Quadaria.Licenses.License.getLicense("", "");
      if( lic.error_flg() ) throw new Exception(lic.error_msg());
      if( lic.supportHasExpired(2) ) {
        warning = "The 'Line-Joint (CyveBex)'-feature is not covered by your license's support period. "
                  + "For informationon how to extend or renew the support period please see www.vendor-support.example";
        throw new Exception(warning);
      }

      List<GH_String> anames = new List<GH_String>();
      // Stops without output when the id list cannot be read.
      if( !DA.GetDataList(0, anames) ) return;
      List<string> aids = FromGH.Values(anames);

      Curve cur = null;
      if( !DA.GetData(1, ref cur) ) return;

      List<Vector3?> vecs = new List<Vector3?>();

      // Reads the Z-orientation (input 2) into vecs[0] and the Y-orientation (input 3) into
      // vecs[1]. A missing or zero vector becomes null and any other is unitized, so (0, 0, 2)
      // becomes (0, 0, 1).
      for( int k = 2; k < 4; ++k )
      {
        GH_Vector gv = null;
        DA.GetData(k, ref gv);
        if( gv != null && !gv.Value.IsZero ) vecs.Add(gv.Value.Convert().Unitized);
        else vecs.Add(null);
      }

      UnitsConversionFactory factory = Quadaria.Utilities.UnitsConversionFactory.Conv();
      UnitConversion kN_m_m_cnv = factory.kN_m_m();
      UnitConversion kNm_m_rad_cnv = factory.kNm_m_rad();

      double?[] stiffness = new double?[6];
      GH_Vector vec = null;
      int i2 = 0;
      // Fills stiffness in DOF order: input 4 supplies entries 0 to 2 and input 5 entries 3 to 5.
      // i2 advances by three per input even when that input is missing, so Ct = (1, 2, 3) with no
      // Cr gives the three converted Ct values followed by three nulls.
      for( int i = 4; i < 6; ++i )
      {
        if( !DA.GetData(i, ref vec) ) for( int j = 0; j < 3; ++j ) stiffness[i2++] = null;
        else
        {
          Vector3 stiffnesses =
            i==4
            ? kN_m_m_cnv.toBase(vec.Value.Convert())
            : kNm_m_rad_cnv.toBase(vec.Value.Convert());

          for( int j = 0; j < 3; ++j )
            stiffness[i2++] = stiffnesses[j];
        }
      }

      // Works on a copy, so the index list adds releases without changing the button state stored
      // in _joint.
      List<bool> dofs = new List<bool>(_joint);
      List<int> dofInds = new List<int>();

      // Any index outside 0 to 5 reports an error and ends the solve without output. Repeated or
      // already-selected indices just set the same flag again.
      if( DA.GetDataList(6, dofInds) )
        foreach( int dofIndex in dofInds )
        {
          if( dofIndex<0 || dofIndex>5 )
          {
            AddRuntimeMessage(
              GH_RuntimeMessageLevel.Error,
              $"Input-plug Dofs: degree of freedom index is out of range. " +
              $"Should be >=0 and <=5. Found index to be {dofIndex}.");
            return;
          }
          dofs[dofIndex] = true;
        }

      // DOFs that stay fixed have their stiffness set to null and add a line to the warning text.
      for (int i = 0; i < 6; i++)
      {
        if (!dofs[i])
        {
          if (stiffness[i] != 0)
          {
            warning += "Stiffness without joint degree of freedom at DOF " +
              Nodes.Node.dofIndToString(i) + ".\n";
          }
          stiffness[i] = null;
        }
      }
      // Passes the negated Y-orientation first, then the negated Z-orientation; a null orientation
      // stays null through the negation.
      JointLine jl = new JointLine(
        aids, new VicinityPullPointsToCurve(cur), -vecs[1], -vecs[0], Math.PI * 0.25, stiffness);

      // All collected warnings are reported once, after the joint has been built.
      if( warning != string.Empty )
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, warning);

      DA.SetData(0, new GH_Joint(jl));
    }

    /// <summary>
    /// Any button change replaces _joint with the group's new pattern and expires the solution, so
    /// the joint is rebuilt.
    /// </summary>
    private void _group__valueChanged(object sender, EventArgs e)
    {
      MenuRadioButtonGroup mbg = (MenuRadioButtonGroup)sender;
      _joint = mbg.GetPattern();
      ExpireSolution(true);
    }
  }
}
