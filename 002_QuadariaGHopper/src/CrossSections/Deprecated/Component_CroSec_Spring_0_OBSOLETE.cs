/*
 * Builds a spring cross section from translational and rotational stiffness vectors and attaches
 * it to beam identifiers. The ports show unit labels from ucf.kN_m() and ucf.kNm_rad(), and
 * SolveInstance uses the same conversions to bring both vectors into base units before packing
 * them into a six-value stiffness array for CroSec_Spring. Unconnected inputs fall back to zero
 * vectors, empty strings and a single default identifier.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Quadaria.GHopper.Utilities;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.Geometry;
using Quadaria.Properties;
using Quadaria.Utilities;
using Rhino.Geometry;

namespace Quadaria.GHopper.CrossSections.Deprecated
{
  /// <summary>
  /// A hidden component that still produces a working CroSec_Spring output from its inputs.
  /// </summary>
  public class Component_CroSec_Spring_0_OBSOLETE : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_CroSec_Spring_0_OBSOLETE class.
    /// </summary>
    public Component_CroSec_Spring_0_OBSOLETE()
      : base("Spring-Cross section (CyveBex)",
             "Spring-CroSec",
             "Defines spring stiffness of an element.",
             CategoryName.name(),
             SubCategoryName.crosec())
    { }

    public override Guid ComponentGuid
    {
      // Saved definitions are matched to this class by this GUID, so it must stay unchanged.
      get { return new Guid("{6ACD1C34-7D4A-4482-AA35-CB7731A0CA69}"); }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    // Default beam Id is empty.
    private static string default_beamId = string.Empty;

    protected override Bitmap Icon {
        get { return Resources.SpringProfile; }
    }

    /// <summary>
    /// Registers the input ports of this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
      UnitConversion trU = ucf.kN_m();
      UnitConversion rotU = ucf.kNm_rad();

      pManager.AddTextParameter("Element Identifiers", "ElemIds", 
                                   "List of identifiers of beams to attach spring property to.", 
                                   GH_ParamAccess.list, default_beamId);
      Params.Input[0].Optional = true;

      // Ct and Cr have no registered default; SolveInstance uses zero vectors when they are
      // unconnected.
      pManager.AddVectorParameter("C-translation"+trU.unitB, "Ct", 
                                     "Vector of translational spring stiffness "+trU.unitB+
                                     " in local directions.",
                                     GH_ParamAccess.item);
      Params.Input[1].Optional = true;

      pManager.AddVectorParameter("C-rotation"+rotU.unitB, "Cr", 
                                     "Vector of rotational spring stiffness "+rotU.unitB+
                                     " about local directions.",
                                     GH_ParamAccess.item);
      Params.Input[2].Optional = true;

      pManager.AddTextParameter("Family name of the spring", "Family", 
                                   "Family name of spring.", 
                                   GH_ParamAccess.item, string.Empty);
      Params.Input[3].Optional = true;

      pManager.AddTextParameter("Name of the spring", "Name", 
                                   "The name of the spring can be displayed via ModelView.", 
                                   GH_ParamAccess.item, string.Empty);
      Params.Input[4].Optional = true;
    }

    /// <summary>
    /// Registers the output ports of this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.RegisterParam(new Param_CrossSection(), "Cross section", "CroSec", "Cross section");
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">Mapping to input ports.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // The same conversions as in RegisterInputParams, so values typed in the units shown on the
      // ports are turned into base units.
      UnitsConversionFactory ucf = UnitsConversionFactory.Conv(); 
      UnitConversion trU = ucf.kN_m();
      UnitConversion rotU = ucf.kNm_rad();

      List<GH_String> ghIds = new List<GH_String>();
      // With no identifiers the cross section gets one default_beamId entry, so the loop below
      // always adds at least one identifier.
      if (!DA.GetDataList<GH_String>(0, ghIds)) {
        ghIds.Add(new GH_String(default_beamId));
      }

      GH_Vector ghTranslation= new GH_Vector(new Vector3d(0,0,0));
      DA.GetData<GH_Vector>(1, ref ghTranslation);
      // Conversion to base units happens before packing, so the stiffness array holds base-unit
      // values.
      var t = trU.toBase(ToSynoRo.Convert(ghTranslation.Value));
      
      GH_Vector ghRotation = new GH_Vector(new Vector3d(0, 0, 0));
      DA.GetData<GH_Vector>(2, ref ghRotation);
      var r = rotU.toBase(ToSynoRo.Convert(ghRotation.Value));

      GH_String famName_c = new GH_String(string.Empty);
      DA.GetData<GH_String>(3, ref famName_c);
      GH_String typeName_c = new GH_String(string.Empty);
      DA.GetData<GH_String>(4, ref typeName_c);

      // The order is translation X, Y, Z followed by rotation X, Y, Z; for example, Ct (10,20,30)
      // and Cr (1,2,3), once converted, fill indices 0 to 5 in that order.
      double[] spring_stiffness = new double[]{t.X, t.Y, t.Z, r.X, r.Y, r.Z};
      var cs = new CroSec_Spring(famName_c.Value, typeName_c.Value, string.Empty, null, spring_stiffness);

      // Each identifier is attached through AddElemId in input order.
      foreach (var ghId in ghIds) {
          cs.AddElemId(ghId.Value);
      }

      //Output cross section is given to the output stream.
      var GH_CroSec = new GH_CrossSection(cs);
      // The single wrapped cross section is the only output.
      DA.SetData(0, GH_CroSec);
    }
  }
}
