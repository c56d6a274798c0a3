/*
 * Grasshopper sub-components that build cross sections: one for reinforced-concrete shells in a
 * constant or a variable variant, and two for springs. Each registers an evaluation unit with its
 * inputs. Its SolveInstance then reads the inputs by index, converts them from display units to
 * base units and builds a CroSec object. It writes that object as a GH_CrossSection to output 0.
 * The shell solver passes every input through a DataTreeStructure and Utils.blowUp, so lists of
 * different lengths line up per face before the layers are built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Materials;
using Quadaria.Utilities;
using Rhino.Geometry;
using Quadaria.Properties;

namespace Quadaria.GHopper.CrossSections.Deprecated
{
    #region SubComponent_CroSec_Shell_RCStandard_2_OBSOLETE   

    /// <summary>
    /// Builds a four-layer RC shell section; is_constant_ chooses item/list access (one section) or
    /// list/tree access (one section per face).
    /// </summary>
    public class SubComponent_CroSec_Shell_RCStandard_2_OBSOLETE : SubComponent
    {
        /// <summary>
        /// Set once in the constructor; it selects the input layout, the names and the read path in
        /// SolveInstance, so the same instance must use the same value for registration and
        /// solving.
        /// </summary>
        protected bool is_constant_;
        public SubComponent_CroSec_Shell_RCStandard_2_OBSOLETE(bool is_constant)
        {
            is_constant_ = is_constant;
        }
        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            UnitsConversionFactory unitConv = UnitsConversionFactory.Conv();
            UnitConversion _cm = unitConv.cm();
            UnitConversion _cm2 = unitConv.cm2();
            UnitConversion _m = unitConv.m();
            UnitConversion _kN_cm2 = unitConv.kN_cm2();
            // Per-length area conversion made from the ratio of the metre and square-centimetre
            // factors; its label joins the two unit names, e.g. "[cm2/m]" when those are the
            // display units.
            UnitConversion _cm2_m = new UnitConversion(_m.toUnit(1.0) / _cm2.toUnit(1.0), "[" + _cm2.unit + "/" + _m.unit + "]");

            // name() and display_name() depend on is_constant_, so the constant and variable
            // variants register as distinct units.
            EvaluationUnit EvU_ShellCrossSection = new EvaluationUnit(
                name(),
                display_name(),
                "Creates standard cross sections for reinforced concrete " +
                "shells with four orthogonal reinforcement layers."
                ) { Icon = Resources.ShellCrossSection };

            mngr.RegisterUnit(EvU_ShellCrossSection);

            // Both branches register the same six inputs in the same order (concrete material,
            // height, reinforcement material, areas, covers, direction); only the access type and
            // descriptions differ.
            if (is_constant_)
            {
                EvU_ShellCrossSection.RegisterInputParam
                (
                    new Param_GenericObject(),
                    "Material-Concrete",
                    "Material-Concr",
                    "Material to be used for the cross section. Overrules the material definition " +
                    "supplied at the Assemble-component. If nothing is given the default concrete " +
                    "(C30/37 according to EC2) will be used.",
                    GH_ParamAccess.item,
                    new GH_FemMaterial(Material_Default.Instance().concr)
                );
                // Every input is optional because SolveInstance falls back to the static defaults
                // when nothing is connected.
                EvU_ShellCrossSection.Inputs[0].Parameter.Optional = true;

                EvU_ShellCrossSection.RegisterInputParam
                (
                    new Param_Number(),
                    "Height " + _cm.unitB,
                    "Height",
                    "Height " + _cm.unitB + " of the cross section.",
                    GH_ParamAccess.item,
                    new GH_Number(default_height)
                );
                EvU_ShellCrossSection.Inputs[1].Parameter.Optional = true;

                EvU_ShellCrossSection.RegisterInputParam
                (
                    new Param_GenericObject(),
                    "Material-Reinforcement",
                    "Material-Reinf",
                    "Material of reinforcement to be used for the cross section. Overrules " +
                    "the material definition supplied at the Assemble-component. If nothing is " +
                    "given the default reinforcement steel (BSt500 according to EC2) will be used.",
                    GH_ParamAccess.item,
                    new GH_FemMaterial(Material_Default.Instance().reinf_steel)
                );
                EvU_ShellCrossSection.Inputs[2].Parameter.Optional = true;

                Param_Number param_reinf_areas = new Param_Number();
                // The default areas go through toBase then toUnit before they become persistent
                // data, so the stored values are expressed in the current display unit.
                param_reinf_areas.SetPersistentData(_cm2_m.toUnit(_cm2_m.toBase(default_as_list)));
                EvU_ShellCrossSection.RegisterInputParam
                (
                    param_reinf_areas,
                    "Reinforcement Areas " + _cm2_m.unitB,
                    "Areas",
                    "List of reinforcement areas " + _cm2_m.unitB + " of the cross section. Only the " +
                    "first four values per cross section will be considered.",
                    GH_ParamAccess.list
                );
                EvU_ShellCrossSection.Inputs[3].Parameter.Optional = true;

                Param_Number param_cover_thickness = new Param_Number();
                param_cover_thickness.SetPersistentData(_cm.toUnit(_cm.toBase(default_c_list)));
                EvU_ShellCrossSection.RegisterInputParam
                (
                    param_cover_thickness,
                    "Reinforcement Concrete Covers " + _cm.unitB,
                    "Covers",
                    "List of concrete covers " + _cm.unitB + " of the cross section. A positive value counts " +
                    "from the upper cross section boundary downwards, a negative value counts from the lower " +
                    "cross section boundary upwards. The layers are assumed to be ordered from top (c>0) to " +
                    "bottom (c<0). Only the first four values per cross section will be considered.",
                    GH_ParamAccess.list
                );
                EvU_ShellCrossSection.Inputs[4].Parameter.Optional = true;

                // The angle is stored in degrees and is only turned into radians when the layers
                // are built.
                EvU_ShellCrossSection.RegisterInputParam
                (
                    new Param_Number(),
                    "Principal Reinforcement Direction [deg]",
                    "Dir",
                    "Angle [deg] of the top reinforcement layer relative to the local x-axis. " +
                    "A positive rotation angle rotates counter clockwise if the local z-axis " +
                    "points towards the observer. The 2nd to 4th layer are assumed to have " +
                    "these angles relative to the 1st layer: 90[deg], 90[deg], 0[deg].",
                    GH_ParamAccess.item,
                    new GH_Number(default_alpha)
                );
                EvU_ShellCrossSection.Inputs[5].Parameter.Optional = true;
            }
            else
            {
                // Variable variant: list access for materials, heights and angles, tree access for
                // areas and covers, so each face can carry its own list of four layers.
                EvU_ShellCrossSection.RegisterInputParam
                (
                    new Param_GenericObject(),
                    "Materials-Concrete",
                    "Materials-Concr",
                    "Materials to be used for the cross section. Overrules " +
                    "the material definition supplied at the Assemble-component. If nothing is " +
                    "given the default concrete (C30/37 according to EC2) will be used. Materials " +
                    "are attached to the faces of the shell according to the longest list principle.",
                    GH_ParamAccess.list,
                    new GH_FemMaterial(Material_Default.Instance().concr)
                );
                EvU_ShellCrossSection.Inputs[0].Parameter.Optional = true;

                EvU_ShellCrossSection.RegisterInputParam
                (
                    new Param_Number(),
                    "Heights " + _cm.unitB,
                    "Heights",
                    "List of heights" + _cm.unitB + " of the cross section. The list of heights is " +
                    "mapped on the list of faces according to the longest list principle.",
                    GH_ParamAccess.list,
                    new GH_Number(default_height)
                );
                EvU_ShellCrossSection.Inputs[1].Parameter.Optional = true;

                EvU_ShellCrossSection.RegisterInputParam
                (
                    new Param_GenericObject(),
                    "Materials-Reinforcement",
                    "Materials-Reinf",
                    "Materials of reinforcement to be used for the cross section. Overrules " +
                    "the material definition supplied at the Assemble-component. If nothing is " +
                    "given the default reinforcement steel (BSt500 according to EC2) will be used. " +
                    "Materials are attached to the faces of the shell according to the longest list principle.",
                    GH_ParamAccess.list,
                    new GH_FemMaterial(Material_Default.Instance().reinf_steel)
                );
                EvU_ShellCrossSection.Inputs[2].Parameter.Optional = true;

                Param_Number param_reinf_areas = new Param_Number();
                param_reinf_areas.SetPersistentData(_cm2_m.toUnit(_cm2_m.toBase(default_as_list)));
                // Tree access: each branch holds the areas of one cross section.
                EvU_ShellCrossSection.RegisterInputParam
                (
                    param_reinf_areas,
                    "Reinforcement Areas " + _cm2_m.unitB,
                    "Areas",
                    "List of list of reinforcement areas " + _cm2_m.unitB + " of the cross section. The list of " +
                    "list of reinforcement areas will be mapped on the list of faces according to the longest " +
                    "list principle. Only the first four values per cross section will be considered.",
                    GH_ParamAccess.tree
                );
                EvU_ShellCrossSection.Inputs[3].Parameter.Optional = true;

                Param_Number param_cover_thickness = new Param_Number();
                param_cover_thickness.SetPersistentData(_cm.toUnit(_cm.toBase(default_c_list)));
                EvU_ShellCrossSection.RegisterInputParam
                (
                    param_cover_thickness,
                    "Reinforcement Concrete Covers " + _cm.unitB,
                    "Covers",
                    "List of list of concrete covers " + _cm.unitB + " of the cross section. A positive value " +
                    "counts from the upper cross section boundary downwards, a negative value counts from " +
                    "the lower cross section boundary upwards. The list of list of cover thicknesses will be " +
                    "mapped on the list of faces according to the longest list principle. The layers are assumed " +
                    "to be ordered from top (c>0) to bottom (c<0). Only the first four values per cross section " +
                    "will be considered.",
                    GH_ParamAccess.tree
                );
                EvU_ShellCrossSection.Inputs[4].Parameter.Optional = true;

                EvU_ShellCrossSection.RegisterInputParam
                (
                    new Param_Number(),
                    "Principal Reinforcement Directions [deg]",
                    "Dirs",
                    "List of angles [deg] of the top reinforcement layer relative to the local x-axis. " +
                    "A positive rotation angle rotates counter clockwise if the local z-axis " +
                    "points towards the observer. The 2nd to 4th layer are assumed to have " +
                    "these angles relative to the 1st layer: 90[deg], 90[deg], 0[deg]. The list " +
                    "of angles is mapped on the list of faces according to the longest list principle.",
                    GH_ParamAccess.list,
                    new GH_Number(default_alpha)
                );
                EvU_ShellCrossSection.Inputs[5].Parameter.Optional = true;
            }
        }
        public override string name()
        {
            return is_constant_ ? "Shell RC Standard - Const." : "Shell RC Standard - Variable";
        }
        public override string display_name()
        {
            return is_constant_ ? "ShellRC Std Const" : "ShellRC Std Var";
        }
        /// <summary>
        /// Reads the shared section data first, then the shell-specific inputs at indices 6 to 9,
        /// converts units, aligns every list per section and adds one concrete layer plus one layer
        /// per reinforcement entry.
        /// </summary>
        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            // read generic cross section input data

            string label, id;
            List<string> elem_ids;
            List<FemMaterial> materials;
            List<double> widths, heights;
            // Returns per-section lists of materials, widths and heights together with label, id,
            // element ids and colour; default_ecce_z and default_height are passed in as
            // fallbacks.
            Component_CroSec_2_OBSOLETE.readCroSecDataFromComponent(DA, default_ecce_z, default_height, is_constant_, out msg, out level, out label, out id, out elem_ids, out var color, out materials, out widths, out heights);

            // read the specific inputs

            GH_Structure<GH_Number> d = new GH_Structure<GH_Number>();
            GH_Structure<GH_Number> c = new GH_Structure<GH_Number>();
            List<List<double>> d_values = new List<List<double>>();
            List<List<double>> c_values = new List<List<double>>();
            List<FemMaterial> as_mats = new List<FemMaterial>();
            List<double> rot_angles = new List<double>();

            //convert [cm2/m] and [cm] to [m2/m] and [m]
            UnitsConversionFactory unitConv = UnitsConversionFactory.Conv();
            UnitConversion _cm = unitConv.cm();
            UnitConversion _cm2 = unitConv.cm2();
            UnitConversion _kN_cm2 = unitConv.kN_cm2();
            UnitConversion _m = unitConv.m();
            UnitConversion _cm2_m = new UnitConversion(_m.toUnit(1.0) / _cm2.toUnit(1.0), "[" + _cm2.unit + "/" + _m.unit + "]");

            // Both branches fill the same locals: as_mats, the trees d and c, and rot_angles, so
            // the code after the branch does not depend on the variant.
            if (is_constant_)
            {
                GH_FemMaterial concr_in = null;
                // The material read at index 6 goes into as_mats, which later supplies the
                // material of the reinforcement layers; with no input a null entry keeps the list
                // at one item for the longest-list matching.
                if (DA.GetData(6, ref concr_in))
                    as_mats.Add(concr_in.Value);
                else
                    as_mats.Add(null);

                var as_in = new List<GH_Number>();
                // If the list is not connected, the four default areas are used; they are given in
                // display units and are converted with the user values below.
                if (!DA.GetDataList(7, as_in))
                    as_in.AddRange(ToGH.Values(default_as_list));
                d.AppendRange(as_in);

                var c_in = new List<GH_Number>();
                if (!DA.GetDataList(8, c_in))
                    c_in.AddRange(ToGH.Values(default_c_list));
                c.AppendRange(c_in);

                double alpha = default_alpha;
                // GetData leaves alpha unchanged when nothing is supplied, so default_alpha stays
                // in place.
                DA.GetData(9, ref alpha);
                rot_angles.Add(alpha);
            }
            else
            {
                // FromGH.Values unwraps each GH_FemMaterial into a FemMaterial list.
                List<GH_FemMaterial> concr_in = new List<GH_FemMaterial>();
                if (DA.GetDataList(6, concr_in))
                    as_mats = FromGH.Values(concr_in);
                else
                    as_mats.Add(null);

                // On failure the defaults are appended as one flat set of four values, which the
                // alignment step then repeats across the faces.
                if (!DA.GetDataTree(7, out d))
                    d.AppendRange(ToGH.Values(default_as_list));
                if (!DA.GetDataTree(8, out c))
                    c.AppendRange(ToGH.Values(default_c_list));

                // Angles stay in degrees here; Utils.ToRad is applied per layer.
                if (!DA.GetDataList(9, rot_angles))
                    rot_angles.Add(default_alpha);
            }

            // unit conversion from user input
            d = _cm2_m.ToBase(d);
            // Conversion must come before FromGH.Values below, otherwise d_values and c_values
            // would keep display units while heights are compared against them.
            c = _cm.ToBase(c);

            // sychronize lists with respect to the longest list principle

            var specific_input_objects = new DataTreeStructure();
            // Each update feeds one input's shape into the structure, so its final section count
            // follows the longest input (longest list principle).
            specific_input_objects.update(materials);
            specific_input_objects.update(as_mats);
            specific_input_objects.update(widths);
            specific_input_objects.update(heights);

            // Areas and covers are given together because they form the per-layer entries of each
            // section.
            specific_input_objects.Update(d, c);
            specific_input_objects.update(rot_angles);

            // Sets four as the per-section item count, matching the four entries of angles below;
            // the inner layer loop indexes angles[j], so Count(i) must not go above four.
            specific_input_objects.setItemCount(4);

            // Extracted after the conversion and the structure update so that the nested lists can
            // be blown up to the final shape.
            d_values = FromGH.Values(d);
            c_values = FromGH.Values(c);

            // blow up
            Utils.blowUp(materials, specific_input_objects);
            // Every list is expanded to specific_input_objects.Count() sections so that index i is
            // valid in all of them in the loop below.
            Utils.blowUp(as_mats, specific_input_objects);
            Utils.blowUp(widths, specific_input_objects);
            Utils.blowUp(heights, specific_input_objects);

            // Nested lists are expanded per section and per layer, with 0.0 passed as the fill
            // value for missing entries.
            Utils.blowUp<double>(d_values, 0.0, specific_input_objects);
            Utils.blowUp<double>(c_values, 0.0, specific_input_objects);
            Utils.blowUp(rot_angles, specific_input_objects);

            // Layer angles are offsets from the principal direction. With alpha = 30 the four
            // layers get 30, 120, 120 and 30 degrees.
            double[] angles = new double[] { 0, 90, 90, 0 };

            // construct the cross section
            List<CroSec_Shell_ElemData> elemData = new List<CroSec_Shell_ElemData>(specific_input_objects.Count());
            // One CroSec_Shell_ElemData per aligned section; the concrete layer must come first in
            // layers, before the reinforcement layers.
            for (int i = 0; i < specific_input_objects.Count(); i++)
            {
                List<ShellLayer> layers = new List<ShellLayer>();
                // concrete layer is assumed to the first item in the layer list
                ShellLayer concrete = new ShellLayer(heights[i], widths[i], materials[i], 0.0, true);
                layers.Add(concrete);

                // j runs over the reinforcement entries of section i and indexes d_values,
                // c_values and angles together.
                for (int j = 0; j < specific_input_objects.Count(i); j++)
                {
                    double c_ = c_values[i][j];

                    // Converts a cover into a layer position measured from widths[i]. Positive c
                    // counts down from the top face and negative c counts up from the bottom face.
                    // With widths 0 and h = 20: c = 3.5 gives 10 - 3.5 = 6.5, and c = -4.5 gives
                    // -10 + 4.5 = -5.5. For c = 0 Math.Sign is 0, so z0_ equals widths[i].
                    double z0_ = widths[i] + Math.Sign(c_) * heights[i] * 0.5 - c_;
                    // The area d_values[i][j] is the layer thickness argument. The last flag is
                    // false here and true for the concrete layer.
                    ShellLayer layer = new ShellLayer(d_values[i][j], z0_, as_mats[i], Utils.ToRad(rot_angles[i] + angles[j]), false);
                    layers.Add(layer);
                }
                elemData.Add(new CroSec_Shell_ElemData(layers));
            }
            // The third argument is an empty string; colour comes from the shared section data.
            var cs = new CroSec_Shell(label, id, string.Empty, color, elemData);

            // add element ids
            foreach (var elemID in elem_ids)
                cs.AddElemId(elemID);

            // The section is always written to output 0, whatever the input combination.
            DA.SetData(0, new GH_CrossSection(cs));

            return;
        }

        /// <summary>
        /// Defaults are in display units (height and covers in cm, areas in cm2/m, angle in
        /// degrees) and are converted like user input.
        /// </summary>
        private static double default_height = 20.0;
        private static double default_ecce_z = 0.0;
        /// <summary>
        /// One value per reinforcement layer; four entries match the four offsets in angles.
        /// </summary>
        private static List<double> default_as_list = new List<double>() { 3.92, 3.92, 3.92, 3.92 };
        /// <summary>
        /// Ordered top to bottom: two positive covers for the upper layers and two negative ones
        /// for the lower layers, as the input description requires.
        /// </summary>
        private static List<double> default_c_list = new List<double>() { 3.5, 4.5, -4.5, -3.5 };
        private static double default_alpha = 0.0;
    }
    #endregion
    #region SubComponent_CroSec_Spring_0_Depr   

    /// <summary>
    /// Static spring-section builder that does not derive from SubComponent; its methods are called
    /// directly with an EvaluationUnitManager or an IGH_DataAccess.
    /// </summary>
    public class SubComponent_CroSec_Spring_0_Depr
    {
        /// <summary>
        /// Registers only the two stiffness vectors; the inputs at indices 0 to 2 read by
        /// SolveInstance are not registered here.
        /// </summary>
        public static void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            UnitsConversionFactory unitConv = UnitsConversionFactory.Conv();
            UnitConversion _kN_m = unitConv.kN_m();
            UnitConversion _kNm_rad = unitConv.kNm_rad();

            EvaluationUnit EvU_SpringSet = new EvaluationUnit("Spring",
                                                               "Spring Section",
                                                               "Directly defines the spring stiffness of an element.")
            { Icon = Resources.SpringProfile };

            mngr.RegisterUnit(EvU_SpringSet);

            EvU_SpringSet.RegisterInputParam
            (
                new Param_Vector(),
                "C-translation " + _kN_m.unitB,
                "Ct",
                "Vector of translational spring stiffnesses " + _kN_m.unitB + " in local directions.",
                GH_ParamAccess.item
            );
            EvU_SpringSet.Inputs[0].Parameter.Optional = true;
            EvU_SpringSet.RegisterInputParam
            (
                new Param_Vector(),
                "C-rotation " + _kNm_rad.unitB,
                "Cr",
                "Vector of rotational spring stiffnesses " + _kNm_rad.unitB + " about local directions.",
                GH_ParamAccess.item
            );
            EvU_SpringSet.Inputs[1].Parameter.Optional = true;
        }

        /// <summary>
        /// Reads element ids (0), label (1), id (2), translational stiffness (3) and rotational
        /// stiffness (4), then builds a CroSec_Spring with no colour.
        /// </summary>
        public static void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            UnitsConversionFactory unitConv = UnitsConversionFactory.Conv();
            UnitConversion _kN_m = unitConv.kN_m();
            UnitConversion _kNm_rad = unitConv.kNm_rad();

            // Both out parameters must be assigned before return; they are never changed
            // afterwards, so the caller always receives an empty message with Warning level.
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Warning;

            List<GH_String> beam_ids_ =
              new List<GH_String>();

            // Fills beam_ids_ with a single empty id when input 0 is not connected.
            if (!DA.GetDataList(0, beam_ids_))
                beam_ids_.Add(new GH_String(default_beamId));

            List<string> beam_ids;
            List<IGH_Goo> elem_ids = new List<IGH_Goo>();
            // Input 0 is read again as generic goo, and GHUtils.readElementIDs produces the ids
            // that are actually attached to the section.
            DA.GetDataList(0, elem_ids);
            GHUtils.readElementIDs(elem_ids, out beam_ids, true);

            GH_String swLabel = new GH_String(string.Empty);
            DA.GetData(1, ref swLabel);

            GH_String id = new GH_String(string.Empty);
            DA.GetData(2, ref id);

            // A zero vector is the default, so a missing input gives zero stiffness in all three
            // directions.
            GH_Vector Ct_i = new GH_Vector(new Vector3d(0, 0, 0));
            DA.GetData(3, ref Ct_i);
            // Converted from the Rhino vector type via ToSynoRo, then from kN/m display units to
            // base units.
            Vector3 Ct = _kN_m.toBase(ToSynoRo.Convert(Ct_i.Value));

            GH_Vector Cr_i = new GH_Vector(new Vector3d(0, 0, 0));
            DA.GetData(4, ref Cr_i);
            Vector3 Cr = _kNm_rad.toBase(ToSynoRo.Convert(Cr_i.Value));

            // Stiffness order: the three translational components first, then the three rotational
            // ones, all in local directions.
            double[] c = new double[] { Ct.X, Ct.Y, Ct.Z, Cr.X, Cr.Y, Cr.Z };

            CroSec_Spring cs = new CroSec_Spring(swLabel.Value, id.Value, string.Empty, null, c);
            foreach (string beamid in beam_ids)
                cs.AddElemId(beamid);

            DA.SetData(0, new GH_CrossSection(cs));

            return;
        }

        private static string default_beamId = string.Empty;
    }
    #endregion
    #region SubComponent_CroSec_Spring_2_OBSOLETE   

    /// <summary>
    /// Spring section with its own name, and with label, id, element ids and colour read at fixed
    /// indices before the two stiffness vectors.
    /// </summary>
    public class SubComponent_CroSec_Spring_2_OBSOLETE : SubComponent
    {
        /// <summary>
        /// Registers only the two stiffness vectors; indices 0 to 3 in SolveInstance are read ahead
        /// of them.
        /// </summary>
        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            UnitsConversionFactory unitConv = UnitsConversionFactory.Conv();
            UnitConversion _kN_m = unitConv.kN_m();
            UnitConversion _kNm_rad = unitConv.kNm_rad();

            EvaluationUnit EvU_SpringSet = new EvaluationUnit(name(),
                                                              display_name(),
                                                              "Directly defines the spring stiffness of an element.") { Icon = Resources.SpringProfile };

            mngr.RegisterUnit(EvU_SpringSet);

            EvU_SpringSet.RegisterInputParam
            (
              new Param_Vector(),
              "C-translation " + _kN_m.unitB,
              "Ct",
              "Vector of translational spring stiffness " + _kN_m.unitB + " in local directions.",
              GH_ParamAccess.item
            );
            EvU_SpringSet.Inputs[0].Parameter.Optional = true;
            EvU_SpringSet.RegisterInputParam
            (
              new Param_Vector(),
              "C-rotation " + _kNm_rad.unitB,
              "Cr",
              "Vector of rotational spring stiffness " + _kNm_rad.unitB + " about local directions.",
              GH_ParamAccess.item
            );
            EvU_SpringSet.Inputs[1].Parameter.Optional = true;
        }

        public override string name()
        {
            return "Spring";
        }

        public override string display_name()
        {
            return "Spring";
        }

        /// <summary>
        /// Same build as SubComponent_CroSec_Spring_0_Depr, but element ids come from one goo item
        /// and an optional colour is passed to the section.
        /// </summary>
        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            UnitsConversionFactory unitConv = UnitsConversionFactory.Conv();
            UnitConversion _kN_m = unitConv.kN_m();
            UnitConversion _kNm_rad = unitConv.kNm_rad();

            // Both out parameters are assigned up front and left unchanged, so the result is
            // always an empty message with Warning level.
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Warning;

            GH_String swLabel = new GH_String(string.Empty);
            DA.GetData(0, ref swLabel);

            GH_String id = new GH_String(string.Empty);
            DA.GetData(1, ref id);

            List<string> beam_ids;
            // A single item, defaulting to an empty GH_String, is passed to readElementIDs instead
            // of a list.
            IGH_Goo elem_ids = new GH_String(string.Empty);
            DA.GetData(2, ref elem_ids);
            GHUtils.readElementIDs(elem_ids, out beam_ids, true);

            // color stays null unless input 3 supplies a colour, so the section's colour is null
            // when none is given.
            Color? color = null;
            GH_Colour colour = new GH_Colour();
            if (DA.GetData(3, ref colour))
                color = colour.Value;

            GH_Vector Ct_i = new GH_Vector(new Vector3d(0, 0, 0));
            DA.GetData(4, ref Ct_i);
            // Input 4 holds translational and input 5 rotational stiffness; both default to zero
            // vectors before the unit conversion.
            Vector3 Ct = _kN_m.toBase(ToSynoRo.Convert(Ct_i.Value));

            GH_Vector Cr_i = new GH_Vector(new Vector3d(0, 0, 0));
            DA.GetData(5, ref Cr_i);
            Vector3 Cr = _kNm_rad.toBase(ToSynoRo.Convert(Cr_i.Value));

            // Same six-component layout as the deprecated spring: translations first, then
            // rotations.
            double[] c = new double[] { Ct.X, Ct.Y, Ct.Z, Cr.X, Cr.Y, Cr.Z };

            CroSec_Spring cs = new CroSec_Spring(swLabel.Value, id.Value, string.Empty, color, c);
            foreach (string beamid in beam_ids)
                cs.AddElemId(beamid);

            DA.SetData(0, new GH_CrossSection(cs));

            return;
        }
    }

    #endregion
}
