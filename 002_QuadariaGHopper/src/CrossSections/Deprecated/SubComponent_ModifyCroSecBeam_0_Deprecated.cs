/*
 * Defines the "Beam" option of a cross-section modifier. It takes a beam cross section, or a blank
 * CroSec_BeamModifier when none is connected, works on a clone, and overwrites name, family,
 * element ids, eccentricity, height, thickness and section values wherever an input is given.
 * registerEvaluationUnits creates 24 optional inputs in a fixed order and puts inputs 4 to 23 into
 * three collapsed menus. SolveInstance reads them back by the same indices, so registration order,
 * menu plugs and reads must stay in step. Dimensioned values are entered in centimetre-based units
 * and converted to base units before they are stored.
 */
using Rhino.Geometry;
using Grasshopper.Kernel;
using Quadaria.Utilities;
using Grasshopper.Kernel.Parameters;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Grasshopper.Kernel.Types;
using System.Collections.Generic;
using Quadaria.GHopper.Utilities.UIWidgets;

namespace Quadaria.GHopper.CrossSections.Deprecated
{
    /// <summary>
    /// The class is a SubComponent that a host component drives through name,
    /// registerEvaluationUnits and SolveInstance.
    /// </summary>
    public class SubComponent_ModifyCroSecBeam_0_Deprecated : SubComponent
  {
    /// <summary>
    /// name() and display_name() also supply the first two arguments of the EvaluationUnit built
    /// below.
    /// </summary>
    public override string name() => "Beam";
    
    public override string display_name() => "Beam";

    public override void registerEvaluationUnits(EvaluationUnitManager mngr)
    {
      // The cm, cm², cm³, cm⁴ and cm⁶ converters are used here only for their unitB labels in
      // input names and descriptions. SolveInstance fetches them again to convert values.
      UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
      var cm = ucf.cm();
      var cm2 = ucf.cm2();
      var cm3 = ucf.cm3();
      var cm4 = ucf.cm4();
      var cm6 = ucf.cm6();

      EvaluationUnit unit = new EvaluationUnit(
        name(), display_name(), 
        "Modifies the properties of a given beam cross section on the fly. " +
        "If no cross section is given it modifies cross sections defined via cross section name " +
        "when the model is assembled. " +
        "Regular expressions (they start with '&') can be used to specify more than one cross " +
        "section to be modified.",
        null)
      {
        Icon = Properties.Resources.ModifyCrossSection
      };
      // The unit is registered before its inputs are added. The menus further down refer to
      // unit.Inputs by index, so they must be built after all inputs exist.
      mngr.RegisterUnit(unit);
      //======================================================================
      unit.RegisterInputParam(new Param_CrossSection(), "CroSec", "CroSec",
        "Cross section to modify on the fly or no input if modification shall take place in the model " +
        "based on the name of the cross section.", GH_ParamAccess.item);
      // Optional input 0: when nothing arrives, SolveInstance builds a blank CroSec_BeamModifier
      // to modify instead.
      unit.Inputs[0].Parameter.Optional = true;

      // Inputs 1 and 2 replace name and family only when a string arrives; otherwise the cloned
      // values stay.
      unit.RegisterInputParam(new Param_String(), "Type name of cross section", "Name",
        "The Type name serves to identify a cross section uniquely upon selection from a cross section table.",
        GH_ParamAccess.item);
      unit.Inputs[1].Parameter.Optional = true;
      
      unit.RegisterInputParam(new Param_String(), "Family name of cross section", "Family",
        "Family name of cross section: defines a group of cross sections for cross section optimization.", 
        GH_ParamAccess.item);
      unit.Inputs[2].Parameter.Optional = true;

      // Element ids arrive as a list of strings. When any are given in SolveInstance, they replace
      // the section's existing ids completely.
      unit.RegisterInputParam(new Param_String(), "Elem Ids", "Elem Ids",
        "List of identifier of elements to attach cross section to.", GH_ParamAccess.list);
      unit.Inputs[3].Parameter.Optional = true;

      // The vector is read in cm and converted to base units, after a conversion to the library's
      // vector type.
      unit.RegisterInputParam(new Param_Vector(), "local eccentricity " + cm.unitB, "Ecce-loc",
        "Vector of eccentricity in " + cm.unitB + " with respect to beam axis in local " +
        "beam coordinates.", GH_ParamAccess.item);
      unit.Inputs[4].Parameter.Optional = true;

      // In SolveInstance, the ">0" rule in these descriptions is checked only for inputs 7 to 23.
      // Height and thickness are passed to modifyHeight and modifyThickness without a sign check
      // there.
      unit.RegisterInputParam(new Param_Number(), "Height " + cm.unitB, "Height",
        "Height " + cm.unitB + " of the cross-section given in centimeter if >0. ", GH_ParamAccess.item);
      unit.Inputs[5].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "Thickness " + cm.unitB, "Thick",
        "Wall-thickness " + cm.unitB + " of the cross-section given in centimeter if >0. ", GH_ParamAccess.item);
      unit.Inputs[6].Parameter.Optional = true;

      // Inputs 7 to 23 must stay contiguous and in this order, because SolveInstance reads them as
      // offsets 0 to 16 from index 7.
      unit.RegisterInputParam(new Param_Number(), "Area " + cm2.unitB, "A",
        "Cross section area " + cm2.unitB + " if >0.", GH_ParamAccess.item);
      unit.Inputs[7].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "AreaY " + cm2.unitB, "Ay",
        "Equivalent shear area " + cm2.unitB + 
        " for shear in local Y-direction if >0.", GH_ParamAccess.item);
      unit.Inputs[8].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "AreaZ " + cm2.unitB, "Az",
        "Equivalent shear area " + cm2.unitB + " for shear in local Z-direction if >0.",
        GH_ParamAccess.item);
      unit.Inputs[9].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "Iyy " + cm4.unitB, "Iyy",
        "Moment of inertia " + cm4.unitB + " about the local Y-axis if >0.", GH_ParamAccess.item);
      unit.Inputs[10].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "Izz " + cm4.unitB, "Izz",
        "Moment of inertia " + cm4.unitB + " about the local Z-axis if >0.", GH_ParamAccess.item);
      unit.Inputs[11].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "Ipp " + cm4.unitB, "Ipp",
        "Primary or St. Venant torsional moment of inertia " + cm4.unitB + " about the local X-axis if >0.",
        GH_ParamAccess.item);
      unit.Inputs[12].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "Cw " + cm6.unitB, "Cw",
        "Warping torsional constant " + cm6.unitB + " if >0.", GH_ParamAccess.item);
      unit.Inputs[13].Parameter.Optional = true;

      // The "+" and "-" variants of Wel are separate inputs. SolveInstance stores the "-" ones
      // with a negative sign.
      unit.RegisterInputParam(new Param_Number(), "Wely+ " + cm3.unitB, "Wely+", "Elastic resistance moment " +
        cm3.unitB + " about the local Y-axis for the extreme point on the positive local Z-axis if >0.", GH_ParamAccess.item);
      unit.Inputs[14].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "Wely- " + cm3.unitB, "Wely-", "Elastic resistance moment " +
        cm3.unitB + " about the local Y-axis for the extreme point on the negative local Z-axis if >0.", GH_ParamAccess.item);
      unit.Inputs[15].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "Wply " + cm3.unitB, "Wply", "Plastic resistance moment " +
        cm3.unitB + " about the local Y-axis if >0.", GH_ParamAccess.item);
      unit.Inputs[16].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "Welz+ " + cm3.unitB, "Welz+", "Elastic resistance moment " +
        cm3.unitB + " about the local Z-axis for the extreme point on the positive local Y-axis if >0.", GH_ParamAccess.item);
      unit.Inputs[17].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "Welz- " + cm3.unitB, "Welz-", "Elastic resistance moment " +
        cm3.unitB + " about the local Z-axis for the extreme point on the negative local Y-axis if >0.", GH_ParamAccess.item);
      unit.Inputs[18].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "Wplz " + cm3.unitB, "Wplz", "Plastic resistance moment " +
        cm3.unitB + " about the local Z-axis if >0.", GH_ParamAccess.item);
      unit.Inputs[19].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "Wt " + cm3.unitB, "Wt",
        "Minimum torsional resistance moment " + cm3.unitB + " if >0.", GH_ParamAccess.item);
      unit.Inputs[20].Parameter.Optional = true;

      // The three alpha inputs have no unit and are stored without conversion.
      unit.RegisterInputParam(new Param_Number(), "alphaY", "alphaY",
        "Buckling coefficient about local Y-axis according to EC3 if >0.", GH_ParamAccess.item);
      unit.Inputs[21].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "alphaZ", "alphaZ",
        "Buckling coefficient about local Z-axis according to EC3 if >0.", GH_ParamAccess.item);
      unit.Inputs[22].Parameter.Optional = true;

      unit.RegisterInputParam(new Param_Number(), "alphaLT", "alphaLT",
        "Coefficient for lateral torsional buckling according to EC3 if >0.", GH_ParamAccess.item);
      unit.Inputs[23].Parameter.Optional = true;


      //=================================================================
      GH_ExtendableMenu menu_geometry = new GH_ExtendableMenu(0, "menu_geometry")
      {
        Name = "Geometry"
      };
      // All three menus start collapsed, so only the five inputs outside them are shown at first.
      menu_geometry.Collapse();
      unit.AddMenu(menu_geometry);

      // Inputs 0 to 3 get no plug and stay outside the menus. This menu holds inputs 4 to 6.
      menu_geometry.RegisterInputPlug(unit.Inputs[4]); // local ecce
      menu_geometry.RegisterInputPlug(unit.Inputs[5]); // Height of beam
      menu_geometry.RegisterInputPlug(unit.Inputs[6]); // wall-thickness

      //=================================================================
      GH_ExtendableMenu menu_deformation = new GH_ExtendableMenu(1, "menu_deformation")
      {
        Name = "Deformation"
      };
      menu_deformation.Collapse();
      unit.AddMenu(menu_deformation);

      // The Deformation menu holds inputs 7 to 13: areas, moments of inertia and the warping
      // constant.
      menu_deformation.RegisterInputPlug(unit.Inputs[7]); // A
      menu_deformation.RegisterInputPlug(unit.Inputs[8]); // Asy
      menu_deformation.RegisterInputPlug(unit.Inputs[9]); // Asz
      menu_deformation.RegisterInputPlug(unit.Inputs[10]); // Iyy
      menu_deformation.RegisterInputPlug(unit.Inputs[11]); // Izz
      menu_deformation.RegisterInputPlug(unit.Inputs[12]); // Ipp
      menu_deformation.RegisterInputPlug(unit.Inputs[13]); // Cw

      //=================================================================
      GH_ExtendableMenu menu_resistance = new GH_ExtendableMenu(2, "menu_resistance")
      {
        Name = "Resistance"
      };
      menu_resistance.Collapse();
      unit.AddMenu(menu_resistance);

      // The Resistance menu holds inputs 14 to 23: resistance moments followed by the three
      // buckling coefficients.
      menu_resistance.RegisterInputPlug(unit.Inputs[14]); // Wely+
      menu_resistance.RegisterInputPlug(unit.Inputs[15]); // Wely-
      menu_resistance.RegisterInputPlug(unit.Inputs[16]); // Wply
      menu_resistance.RegisterInputPlug(unit.Inputs[17]); // Welz+
      menu_resistance.RegisterInputPlug(unit.Inputs[18]); // Welz-
      menu_resistance.RegisterInputPlug(unit.Inputs[19]); // Wplz
      menu_resistance.RegisterInputPlug(unit.Inputs[20]); // Wt
      menu_resistance.RegisterInputPlug(unit.Inputs[21]); // AlphaY
      menu_resistance.RegisterInputPlug(unit.Inputs[22]); // AlphaZ
      menu_resistance.RegisterInputPlug(unit.Inputs[23]); // AlphaLT
    }


    /// <summary>
    /// msg stays empty and level stays Warning on every path, so the host receives no message from
    /// this method.
    /// </summary>
    public override void SolveInstance(IGH_DataAccess DA, out string msg, 
      out GH_RuntimeMessageLevel level)
    {
      msg = string.Empty;
      level = GH_RuntimeMessageLevel.Warning;
      UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
      var cm = ucf.cm();
      var cm2 = ucf.cm2();
      var cm3 = ucf.cm3();
      var cm4 = ucf.cm4();
      var cm6 = ucf.cm6();
      //================================================================
      GH_CrossSection gh_cs = null;
      // With no section connected, a new CroSec_BeamModifier is wrapped and modified, so the
      // output carries only the values given here.
      if (!DA.GetData(0, ref gh_cs))
        gh_cs = new GH_CrossSection(new Quadaria.CrossSections.CroSec_BeamModifier());
      Quadaria.CrossSections.CroSec_Beam beam_cs = 
          gh_cs.Value as Quadaria.CrossSections.CroSec_Beam;
      // A section that is not a CroSec_Beam ends the method without setting output 0.
      if (null == beam_cs) return;
      // Every change below is made on this clone, so the incoming section object is never altered.
      beam_cs = (Quadaria.CrossSections.CroSec_Beam)beam_cs.Clone();
      
      // The same variable is reused for inputs 1 and 2. Each assignment happens only when its own
      // GetData call returns true.
      GH_String gh_string = null;
      if (DA.GetData(1, ref gh_string))
        beam_cs.name = gh_string.Value;

      if (DA.GetData(2, ref gh_string))
        beam_cs.family = gh_string.Value;

      //-------------------------------------
      //  attach cross section to elements
      //-------------------------------------
      // In case there are more cross sections than elements
      // the last element will be copied according to the longest list principle. 
      // In case there are more elements than cross sections, the remaining elements
      // get attached to the the last cross section.
      List<GH_String> elIds_inGoo = new List<GH_String>();
      if (DA.GetDataList(3, elIds_inGoo))
      {
        // if elements are given the previously assigned elements
        // will be overwritten by the new elements
        beam_cs.cloneElemIds();
        // The id list is cleared before the new ids are added, so only the given ids remain. When
        // input 3 is empty, this block is skipped and the ids of the clone are kept.
        beam_cs.clearElemIds();
        foreach (GH_String elId in elIds_inGoo)
          beam_cs.AddElemId(elId.Value);
      }

      //-------------------------------------
      GH_Vector gh_e = null;
      // The Rhino vector is first converted by ToSynoRo.Convert, then scaled from cm to base
      // units.
      if ( DA.GetData(4, ref gh_e) )
        beam_cs.ecce_loc = cm.toBase(ToSynoRo.Convert(gh_e.Value));

      double h = 0;
      // Height and thickness go through the section's own modify methods, not through direct
      // property assignment, and are converted from cm first.
      if ( DA.GetData(5, ref h) )
        beam_cs.modifyHeight(cm.toBase(h));

      double t = 0;
      if ( DA.GetData(6, ref t) )
        beam_cs.modifyThickness(cm.toBase(t));

      //-------------------------------------
     
      if ( null != beam_cs)
      {
        Quadaria.CrossSections.CroSec_Beam beam_cs_ = beam_cs;

        GH_Number gh_n = null;
        // i = 7 is the index of the area input. The offsets 0 to 16 walk inputs 7 to 23 in
        // registration order; for example, i + 7 = 14 is Wely+ and i + 16 = 23 is alphaLT.
        int i = 7;

          // Each property is set only when a value arrives and is greater than zero, so 0 or a
          // negative number leaves the property as it was.
          if ( DA.GetData(i + 0, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.A = cm2.toBase(gh_n.Value);
          if ( DA.GetData(i + 1, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.Ay = cm2.toBase(gh_n.Value);
          if ( DA.GetData(i + 2, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.Az = cm2.toBase(gh_n.Value);
          if ( DA.GetData(i +3, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.Iyy = cm4.toBase(gh_n.Value);
          if ( DA.GetData(i + 4, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.Izz = cm4.toBase(gh_n.Value);
          if ( DA.GetData(i + 5, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.Ipp = cm4.toBase(gh_n.Value);
          if ( DA.GetData(i + 6, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.Cw = cm6.toBase(gh_n.Value);
          if ( DA.GetData(i + 7, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.Wely_z_pos = cm3.toBase(gh_n.Value);
          // Wely- is entered as a positive number and stored negated. An input of 150 becomes
          // -(150 cm³ in base units).
          if ( DA.GetData(i + 8, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.Wely_z_neg = -cm3.toBase(gh_n.Value);
          if ( DA.GetData(i + 9, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.Wply = cm3.toBase(gh_n.Value);
          if ( DA.GetData(i + 10, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.Welz_y_pos = cm3.toBase(gh_n.Value);
          // Welz- follows the same rule as Wely-: a positive input is stored as a negative
          // base-unit value.
          if ( DA.GetData(i + 11, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.Welz_y_neg = -cm3.toBase(gh_n.Value);
          if ( DA.GetData(i + 12, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.Wplz = cm3.toBase(gh_n.Value);
          if ( DA.GetData(i + 13, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.Wt = cm3.toBase(gh_n.Value);
          // The alpha coefficients are stored as given, with no unit conversion.
          if ( DA.GetData(i + 14, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.alpha_y = gh_n.Value;
          if ( DA.GetData(i + 15, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.alpha_z = gh_n.Value;
          if ( DA.GetData(i + 16, ref gh_n) && gh_n.Value > 0 )
            beam_cs_.alpha_lt = gh_n.Value;
        

        // calculate_iy_iz is called after all area and inertia inputs have been applied, so it
        // works with the final values, including any left unchanged.
        beam_cs_.calculate_iy_iz();
      }
      // Output 0 always receives the modified clone once the beam check at the start has passed.
      DA.SetData(0, new GH_CrossSection(beam_cs));
    }
  }
}
