/*
 * Defines a spring cross section directly from six stiffness values. registerEvaluationUnits adds
 * two optional vector inputs, one for translational and one for rotational stiffness.
 * SolveInstance reads the shared name, element list, element ids and colour. It then converts both
 * vectors to base units through the kN_m and kNm_rad conversions, packs them into one six-entry
 * array for CroSec_Spring, and writes the section to output 0.
 */
using System.Collections.Generic;
using System.Drawing;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Quadaria.CrossSections;
using Quadaria.Utilities;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.Geometry;

namespace Quadaria.GHopper.CrossSections {
  public class SubComponent_CroSec_Spring : SubComponent {

    public override void registerEvaluationUnits(EvaluationUnitManager mngr) {
      UnitsConversionFactory conv = UnitsConversionFactory.Conv();
      UnitConversion kN_m = conv.kN_m();
      UnitConversion kNm_rad = conv.kNm_rad();

      #region MakeEvaluationUnit
      EvaluationUnit euComponentNew = 
        new EvaluationUnit(
          name(), display_name(), 
          "Directly defines the spring stiffness of an element.", null) {
          Icon = Properties.Resources.SpringProfile } ;
      mngr.RegisterUnit(euComponentNew);            

      // The two vectors registered here are read by SolveInstance at DA indices 4 and 5, after the
      // four shared inputs.
      euComponentNew.RegisterInputParam(
        new Param_Vector(),
        "C-translation " + kN_m.unitB, "Ct", 
        "Vector of translational spring stiffness " + kN_m.unitB + 
        " in local directions.", GH_ParamAccess.item);
      euComponentNew.Inputs[0].Parameter.Optional = true; /* 0: CroSec_Spring::
                                                                   C_trans*/

      euComponentNew.RegisterInputParam(
        new Param_Vector(), 
        "C-rotation " + kNm_rad.unitB, "Cr",
        "Vector of rotational spring stiffness " + kNm_rad.unitB + 
        " about local directions.", GH_ParamAccess.item);
      euComponentNew.Inputs[1].Parameter.Optional = true; /* 1: CroSec_Spring::
                                                                   C_rot*/
      #endregion
    }

    public override string name() { return "Spring"; }
    public override string display_name() { return "Spring"; }

    #region SolveInstance
    public override void SolveInstance(IGH_DataAccess DA, out string msg, 
      out GH_RuntimeMessageLevel level) {
      UnitsConversionFactory fac = UnitsConversionFactory.Conv();
      UnitConversion kN_m = fac.kN_m();
      UnitConversion kNm_rad = fac.kNm_rad();

      msg = string.Empty;
      level = GH_RuntimeMessageLevel.Warning;

      #region Declare Variables
      GH_String gh_name = new GH_String(string.Empty);
      DA.GetData(0, ref gh_name);

      GH_String gh_elemlist = new GH_String(string.Empty);
      DA.GetData(1, ref gh_elemlist);

      List<string> element_list = new List<string>();
      IGH_Goo gh_elementlist = new GH_String(string.Empty);
      DA.GetData(2, ref gh_elementlist);
      // Input 2 is read as generic goo and parsed into element id strings by
      // GHUtils.readElementIDs.
      GHUtils.readElementIDs(gh_elementlist, out element_list, true);

      // The colour stays null unless input 3 delivers a value.
      Color? def_color = null;
      GH_Colour gh_color = new GH_Colour();
      if (DA.GetData(3, ref gh_color))
        def_color = gh_color.Value;

      // An unconnected stiffness input keeps this zero vector, giving zero stiffness in all three
      // directions. Each vector is converted to the library vector type and then to base units.
      GH_Vector gh_c_trans = new GH_Vector(new Vector3d(0, 0, 0));
      DA.GetData(4, ref gh_c_trans);
      Vector3 c_trans =
        kN_m.toBase(ToSynoRo.Convert(gh_c_trans.Value));

      GH_Vector gh_c_rot = new GH_Vector(new Vector3d(0, 0, 0));
      DA.GetData(5, ref gh_c_rot);
      Vector3 c_rot =
        kNm_rad.toBase(ToSynoRo.Convert(gh_c_rot.Value));

      // Array layout: indices 0 to 2 hold translation along local x, y and z, and indices 3 to 5
      // hold rotation about x, y and z.
      double[] c = new double[6] { c_trans.X,
                                   c_trans.Y,
                                   c_trans.Z,
                                   c_rot.X,
                                   c_rot.Y,
                                   c_rot.Z };
      #endregion

      CroSec_Spring croSec = new CroSec_Spring(gh_name.Value,
                                               gh_elemlist.Value,
                                               string.Empty,
                                               def_color,
                                               c);
      // Element ids are attached after the section is constructed.
      foreach (string elemid in element_list)
        croSec.AddElemId(elemid);

      DA.SetData(0, new GH_CrossSection(croSec));
    }
    #endregion
  }
}
