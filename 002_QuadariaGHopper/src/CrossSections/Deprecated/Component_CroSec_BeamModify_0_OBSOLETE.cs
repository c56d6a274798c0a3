/*
 * A Grasshopper component that takes a beam cross section, copies it and overwrites each property
 * supplied at an input, then outputs the copy. The inputs are registered in a fixed order, and
 * SolveInstance reads them back by index, so the two lists must stay aligned. Lengths, areas,
 * section moduli and moments of inertia arrive in the units named by the UnitConversion objects
 * and are converted with toBase before being stored. When no cross section is wired in, a new
 * CroSec_BeamModifier is used as the starting object instead.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.Geometry;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Models;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel.Special;
using Quadaria.GHopper.Utilities;
using Quadaria.Utilities;

namespace Quadaria.GHopper.CrossSections.Deprecated {
  /// <summary>
  /// Grasshopper component kept only so that existing definitions that contain it still load; its
  /// Exposure hides it from the toolbar.
  /// </summary>
  public class Component_CroSec_BeamModify_0_OBSOLETE : GH_Component {
    public Component_CroSec_BeamModify_0_OBSOLETE()
      : base("Modify Beam Cross Section (CyveBex)", 
          "ModifyBeamCroSec", 
          "Modifies the properties of a given beam cross section on the fly. " +
          "If no cross section is given it modifies cross sections defined via "+ 
          "cross section name when the model is assembled. Regular expressions " +
          "(they start with '&') can be used to specify more than one cross " +
          "section to be modified.", 
          CategoryName.name(), 
          SubCategoryName.crosec()) { }

    /// <summary>
    /// Grasshopper matches saved component instances by this Guid, so changing it stops existing
    /// definitions from finding this component.
    /// </summary>
    public override Guid ComponentGuid {
      get { return new Guid("{91039EC4-BA66-4940-AC2C-0C1DFAD5696C}"); }
    }
    
    public override GH_Exposure Exposure {
      get { return GH_Exposure.hidden; }
    }

    protected override Bitmap Icon {
      get { return Properties.Resources.ModifyCrossSection; }
    }

    protected override void RegisterInputParams(GH_InputParamManager 
      pManager) {
      // The unitB strings of these conversions are appended to parameter names and descriptions,
      // so the labels show the unit the user is expected to enter.
      UnitsConversionFactory ucFac = UnitsConversionFactory.Conv();
      UnitConversion cmC = ucFac.cm(), cm2C = ucFac.cm2(), cm3C = ucFac.cm3(), 
        cm4C = ucFac.cm4();
            
      // Each Params.Input[i] call below marks the parameter just added, so the index must follow
      // the AddParameter order.
      pManager.AddParameter(new Param_CrossSection(), "CroSec", "CroSec", 
        "Cross section of a beam to modify.", GH_ParamAccess.item);
      Params.Input[0].Optional = true;

      pManager.AddTextParameter("Type name of cross section", "Name",
       "The Type name serves to identify a cross section uniquely upon " +
       "selection from a cross section table.", GH_ParamAccess.item);
      Params.Input[1].Optional = true;

      pManager.AddTextParameter("Family name of cross section", "Family",
       "Family name of cross section: defines a group of cross sections for " +
       "cross section optimization.", GH_ParamAccess.item);
      Params.Input[2].Optional = true;

      // List access: several element ids may be given, and they are read with GetDataList in
      // SolveInstance.
      pManager.AddTextParameter("Elem Ids", "Elem Ids", 
        "List of identifier of elements to attach cross section to.", GH_ParamAccess.list);
      Params.Input[3].Optional = true;

      pManager.AddVectorParameter("local eccentricity " + cmC.unitB,
        "Ecce-loc", "Vector of eccentricity in " + cmC.unitB +
        " with respect to beam axis in local beam coordinates.",
        GH_ParamAccess.item);
      Params.Input[4].Optional = true;

      // Inputs 5 and 6 are applied through modifyHeight and modifyThickness, not by setting a
      // field directly.
      pManager.AddNumberParameter("Height" + cmC.unitB, "Height",
        "Height " + cmC.unitB + " of the cross-section given in " +
        "centimeter if >0. ", GH_ParamAccess.item);
      Params.Input[5].Optional = true;

      pManager.AddNumberParameter("Thickness" + cmC.unitB, "Thick",
        "Wall-thickness " + cmC.unitB + " of the cross-section given in " +
        "centimeter if >0. ", GH_ParamAccess.item);
      Params.Input[6].Optional = true;

      pManager.AddNumberParameter("Area"+ cm2C.unitB, "A",
        "Cross section area " + cm2C.unitB + " if >0.", GH_ParamAccess.item);
      Params.Input[7].Optional = true;

      pManager.AddNumberParameter("AreaY" + cm2C.unitB, "Ay", 
        "Equivalent shear area " + cm2C.unitB + " for shear in local Y-direction " +
        "if >0.", GH_ParamAccess.item);
      Params.Input[8].Optional = true;

      pManager.AddNumberParameter("AreaZ" + cm2C.unitB, "Az", 
        "Equivalent shear area " + cm2C.unitB + " for shear in local Z-direction " +
        "if >0.", GH_ParamAccess.item);
      Params.Input[9].Optional = true;

      pManager.AddNumberParameter("Iyy" + cm4C.unitB, "Iyy", 
        "Moment of inertia " + cm4C.unitB + " about the local Y-axis if >0.",
        GH_ParamAccess.item);
      Params.Input[10].Optional = true;

      pManager.AddNumberParameter("Izz" + cm4C.unitB, "Izz", 
        "Moment of inertia " + cm4C.unitB + " about the local Z-axis if >0.",
        GH_ParamAccess.item);
      Params.Input[11].Optional = true;

      pManager.AddNumberParameter("Ipp" + cm4C.unitB, "Ipp", 
        "Primary or St. Venant torsional moment of inertia " + cm4C.unitB +
        " about the local X-axis if >0.", GH_ParamAccess.item);
      Params.Input[12].Optional = true;

      pManager.AddNumberParameter("Wely+" + cm3C.unitB, "Wely+", 
        "Elastic resistance moment " + cm3C.unitB + " about the local Y-axis " +
        "for the extreme point on the positive local Z-axis (if >0).",
        GH_ParamAccess.item);
      Params.Input[13].Optional = true;

      pManager.AddNumberParameter("Wely-" + cm3C.unitB, "Wely-", 
        "Elastic resistance moment " + cm3C.unitB + " about the local Y-axis " +
        "for the extreme point on the negative local Z-axis (if >0).",
        GH_ParamAccess.item);
      Params.Input[14].Optional = true;

      pManager.AddNumberParameter("Wply" + cm3C.unitB, "Wply",
        "Plastic resistance moment " + cm3C.unitB + " about the local Y-axis.", 
        GH_ParamAccess.item);
      Params.Input[15].Optional = true;

      pManager.AddNumberParameter("Welz+" + cm3C.unitB, "Welz+", 
        "Elastic resistance moment " + cm3C.unitB + " about the local Z-axis " +
        "for the extreme point on the positive local Y-axis (if >0).",
        GH_ParamAccess.item);
      Params.Input[16].Optional = true;

      pManager.AddNumberParameter("Welz-" + cm3C.unitB, "Welz-", 
        "Elastic resistance moment " + cm3C.unitB + " about the local Z-axis " +
        "for the extreme point on the negative local Y-axis (if >0).",
        GH_ParamAccess.item);
      Params.Input[17].Optional = true;

      pManager.AddNumberParameter("Wplz" + cm3C.unitB, "Wplz", 
        "Plastic resistance moment " + cm3C.unitB + " about the local Z-axis.", 
        GH_ParamAccess.item);
      Params.Input[18].Optional = true;

      pManager.AddNumberParameter("Wt" + cm3C.unitB, "Wt", 
        "Minimum torsional resistance moment " + cm3C.unitB + " if >0.", 
        GH_ParamAccess.item);
      Params.Input[19].Optional = true;

      pManager.AddNumberParameter("alphaY", "alphaY", 
        "Buckling coefficient about local Y-axis according to EC3 if >0.", 
        GH_ParamAccess.item);
      Params.Input[20].Optional = true;
      
      pManager.AddNumberParameter("alphaZ", "alphaZ", 
        "Buckling coefficient about local Z-axis according to EC3 if >0.", 
        GH_ParamAccess.item);
      Params.Input[21].Optional = true;
    }
    
    protected override void RegisterOutputParams(GH_OutputParamManager 
      pManager) {
      pManager.RegisterParam(new Param_CrossSection(), "Cross section", 
        "CroSec", "Modified cross section or cross section modifier.");
    }
    
    protected override void SolveInstance(IGH_DataAccess DA) {
      // toBase turns a value in the displayed unit into the internal base unit that is stored on
      // the cross section.
      UnitsConversionFactory ucFac = UnitsConversionFactory.Conv();
      UnitConversion cmC = ucFac.cm(), cm2C = ucFac.cm2(), cm3C = ucFac.cm3(), 
        cm4C = ucFac.cm4();

      GH_CrossSection gh_crosec = null;
      // GetData returns false when the optional input has no data, which is when a fresh
      // CroSec_BeamModifier is wrapped instead.
      if (!DA.GetData(0, ref gh_crosec)) {
        gh_crosec = new GH_CrossSection(new CroSec_BeamModifier());
      }
      // Only CroSec_Beam values are handled; for any other cross section type the component
      // returns without setting its output.
      if (!(gh_crosec.Value is CroSec_Beam)) {
        return;
      }
      // All changes are made on the object returned by Clone, not on the incoming Value itself.
      CroSec_Beam cro_sec_beam = 
        (CroSec_Beam) (gh_crosec.Value as CroSec_Beam).Clone();

      // ms is reused for Name and Family; each assignment happens only when GetData reports data
      // for that input.
      GH_String ms = null;

      if (DA.GetData(1, ref ms)) {
        cro_sec_beam.name = ms.Value;
      }
      if (DA.GetData(2, ref ms)) {
        cro_sec_beam.family = ms.Value;
      }
      var ieids = new List<GH_String>();
      // Supplied ids replace the current ones rather than being appended: cloneElemIds, then
      // clearElemIds, then one AddElemId call per string.
      if (DA.GetDataList(3, ieids)) {
        cro_sec_beam.cloneElemIds();
        cro_sec_beam.clearElemIds();
        foreach (GH_String item in ieids)
          cro_sec_beam.AddElemId(item.Value);
      }
      GH_Vector el;
      el = null;
      // The Rhino vector is converted with ToSynoRo.Convert and then scaled from the displayed
      // length unit to base units.
      if (DA.GetData(4, ref el)) {
        cro_sec_beam.ecce_loc =
          cmC.toBase(ToSynoRo.Convert(el.Value));
      }

      double h = 0;
      // h is passed to modifyHeight only after conversion to base length units; an unconnected
      // input leaves the height unchanged.
      if (DA.GetData(5, ref h)) {
        cro_sec_beam.modifyHeight(cmC.toBase(h));
      }

      double w = 0;
      if (DA.GetData(6, ref w)) {
        cro_sec_beam.modifyThickness(cmC.toBase(w));
      }
      if (cro_sec_beam != null) {
        // gh_number is reused for every remaining input; each property is written only when its
        // own GetData call succeeds.
        GH_Number gh_number = null;
        // j is the index of the Area input, and j + k follows the registration order, e.g. j + 6 =
        // 13 is Wely+ and j + 14 = 21 is alphaZ.
        int j = 7;
        if (DA.GetData(j, ref gh_number))
          cro_sec_beam.A = cm2C.toBase(gh_number.Value);
        if (DA.GetData(j + 1, ref gh_number))
          cro_sec_beam.Ay = cm2C.toBase(gh_number.Value);
        if (DA.GetData(j + 2, ref gh_number))
          cro_sec_beam.Az = cm2C.toBase(gh_number.Value);
        if (DA.GetData(j + 3, ref gh_number))
          cro_sec_beam.Iyy = cm4C.toBase(gh_number.Value);
        if (DA.GetData(j + 4, ref gh_number))
          cro_sec_beam.Izz = cm4C.toBase(gh_number.Value);
        if (DA.GetData(j + 5, ref gh_number))
          cro_sec_beam.Ipp = cm4C.toBase(gh_number.Value);
        if (DA.GetData(j + 6, ref gh_number))
          cro_sec_beam.Wely_z_pos = 
            cm3C.toBase(gh_number.Value);
        // The entered value is stored negated: an input of 100 in the cm³ unit becomes the
        // negative of its base-unit value. The same applies to Welz- below.
        if (DA.GetData(j + 7, ref gh_number))
          cro_sec_beam.Wely_z_neg = 
            -cm3C.toBase(gh_number.Value);
        if (DA.GetData(j + 8, ref gh_number))
          cro_sec_beam.Wply = cm3C.toBase(gh_number.Value);
        if (DA.GetData(j + 9, ref gh_number))
          cro_sec_beam.Welz_y_pos = 
            cm3C.toBase(gh_number.Value);
        if (DA.GetData(j + 10, ref gh_number))
          cro_sec_beam.Welz_y_neg = 
            -cm3C.toBase(gh_number.Value);
        if (DA.GetData(j + 11, ref gh_number))
          cro_sec_beam.Wplz = cm3C.toBase(gh_number.Value);
        if (DA.GetData(j + 12, ref gh_number))
          cro_sec_beam.Wt = cm3C.toBase(gh_number.Value);
        // The buckling coefficients alphaY and alphaZ are dimensionless, so they are stored
        // without unit conversion.
        if (DA.GetData(j + 13, ref gh_number))
          cro_sec_beam.alpha_y = gh_number.Value;
        if (DA.GetData(j + 14, ref gh_number))
          cro_sec_beam.alpha_z = gh_number.Value;
        // It is called once, after all overrides, so that its calculation uses the final A, Iyy
        // and Izz values rather than the ones from before the changes.
        cro_sec_beam.calculate_iy_iz();
      }
      // The output wraps the modified copy; inputs that were left unconnected keep the values
      // taken from the starting cross section.
      DA.SetData(0, new GH_CrossSection(cro_sec_beam));
    }
  }
}
