/*
 * Builds a reinforced-concrete shell cross section from one concrete layer and up to four
 * reinforcement layers, as a sub-component of a cross-section component. registerEvaluationUnits
 * declares six optional inputs. In constant mode they are single items and give one section
 * definition; in variable mode they are lists and trees mapped onto faces. SolveInstance first
 * takes the shared section data from Component_CroSec.readCroSecDataFromComponent, then reads the
 * reinforcement material, areas, covers and direction, and converts areas and covers to base
 * units. It then expands every list to a common face count through a DataTreeStructure and
 * Utils.blowUp, and assembles one ShellLayer list per face into a CroSec_Shell.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Materials;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Component = Grasshopper.Kernel.GH_Component;

namespace Quadaria.GHopper.CrossSections
{
    /// <summary>
    /// The mode is set once in the constructor; registerEvaluationUnits and SolveInstance must both
    /// see the same value, because one fixes the access kind of each input and the other reads the
    /// inputs with matching calls.
    /// </summary>
    public class SubComponent_CroSec_Shell_RCStandard : SubComponent
    {
        /// <summary>
        /// True selects constant mode, where inputs are items or flat lists; false selects variable
        /// mode, where inputs are lists and trees applied per face.
        /// </summary>
        protected bool is_constant_;

        public SubComponent_CroSec_Shell_RCStandard(bool is_constant)
        {
            this.is_constant_ = is_constant;
        }

        /// <summary>
        /// Registers one evaluation unit and then its six inputs in a fixed order. The Inputs[0] to
        /// Inputs[5] indices used to mark them optional depend on that order, so inserting a
        /// parameter shifts every later index.
        /// </summary>
        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            UnitsConversionFactory fac = UnitsConversionFactory.Conv();
            UnitConversion cm = fac.cm();
            UnitConversion cm2 = fac.cm2();
            UnitConversion m = fac.m();
            // Conversion for reinforcement area per unit width. The factor is one metre in display
            // units divided by one square centimetre in display units, and the label is the area
            // unit over the length unit. SolveInstance rebuilds the same factor to convert user
            // values back.
            UnitConversion qmm = new UnitConversion(m.toUnit(1) / cm2.toUnit(1), "[" + cm2.unit + "/" + m.unit + "]");
            UnitConversion kN_cm2 = fac.kN_cm2();

            #region MakeEvaluationUnit
            EvaluationUnit eucomp =
              new EvaluationUnit(name(),
                                 display_name(),
                                 "Creates standard cross sections for reinforced concrete shells with four orthogonal reinforcement layers.", 
                                 null)
              {
                  Icon = Properties.Resources.OptimizeReinforcement
              };
            mngr.RegisterUnit(eucomp);

            // Constant mode: every input is a single item, and areas and covers are flat lists, so
            // one cross section definition is produced.
            if (this.is_constant_)
            {
                eucomp.RegisterInputParam(new Param_FemMaterial(),
                                          "Material-Concrete",
                                          "Material-Concr",
                                          "Material to be used for the cross section. Overrules the material definition supplied at the Assemble-component. If nothing is given the default concrete (C30/37 according to EC2) will be used.",
                                          GH_ParamAccess.item);
                eucomp.Inputs[0].Parameter.Optional = true; /* 0: CroSec_Shell::Material-Concrete */
                eucomp.RegisterInputParam(new Param_Number(),
                                          "Height " + cm.unitB,
                                          "Height",
                                          "Height " + cm.unitB + " of the cross section.",
                                          GH_ParamAccess.item,
                                          new GH_Number(default_height));
                eucomp.Inputs[1].Parameter.Optional = true; /* 1: CroSec_Shell::Height */
                eucomp.RegisterInputParam(new Param_FemMaterial(),
                                          "Material-Reinforcement",
                                          "Material-Reinf",
                                          "Material of reinforcement to be used for the cross section. Overrules the material definition supplied at the Assemble-component. If nothing is given the default reinforcement steel (BSt500 according to EC2) will be used.",
                                          GH_ParamAccess.item);
                eucomp.Inputs[2].Parameter.Optional = true; /* 2: CroSec_Shell::Material-Reinforcement */
                Param_Number param_asl = new Param_Number();
                param_asl.SetPersistentData(qmm.toUnit(qmm.toBase(default_as_list)).Select(i => new GH_Number(i)));
                eucomp.RegisterInputParam(param_asl,
                                          "Reinforcement Areas " + qmm.unitB,
                                          "Areas",
                                          "List of reinforcement areas " + qmm.unitB + " of the cross section. Only the first four values per cross section will be considered.",
                                          GH_ParamAccess.list); 
                eucomp.Inputs[3].Parameter.Optional = true; /* 3: CroSec_Shell::Reinforcement-Area */
                Param_Number param_cl = new Param_Number();
                // The default covers put two layers measured from the upper boundary and two from
                // the lower one, already in the top-to-bottom order that the description asks for.
                param_cl.SetPersistentData(cm.toUnit(cm.toBase(default_c_list)).Select(i => new GH_Number(i)));
                eucomp.RegisterInputParam(param_cl,
                                          "Reinforcement Concrete Covers " + cm.unitB,
                                          "Covers",
                                          "List of concrete covers " + cm.unitB + " " +
                                          "of the cross section. " +
                                          "A positive value counts from " +
                                          "the upper cross section boundary downwards, " +
                                          "a negative value counts from " +
                                          "the lower cross section boundary upwards. " +
                                          "The layers are assumed to be ordered from top (c>0) to bottom (c<0). " +
                                          "Only the first four values per cross section will be considered.",
                                          GH_ParamAccess.list);
                eucomp.Inputs[4].Parameter.Optional = true; /* 4: CroSec_Shell::Concrete-Cover */
                // Only the angle of the first layer is an input. SolveInstance adds the fixed
                // offsets 0, 90, 90 and 0 degrees for the four layers.
                eucomp.RegisterInputParam(new Param_Number(),
                                          "Principal Reinforcement Direction [deg]",
                                          "Dir",
                                          "Angle [deg] of the top reinforcement layer relative to the local x-axis. " +
                                          "A positive rotation angle rotates counter clockwise if the local z-axis points towards the observer. " + 
                                          "The 2nd to 4th layer are assumed to have these angles relative to the 1st layer: 90[deg], 90[deg], 0[deg].", 
                                          GH_ParamAccess.item, new GH_Number(default_alpha));
                eucomp.Inputs[5].Parameter.Optional = true; /* 5: CroSec_Shell::Dir. principal reinf. */
            }
            else
            {
                // Variable mode: materials, heights and directions are lists, and areas and covers
                // are trees with one branch of layer values per face.
                eucomp.RegisterInputParam(new Param_FemMaterial(),
                                          "Materials-Concrete",
                                          "Materials-Concr",
                                          "Materials to be used for the cross section. Overrules the material definition supplied at the Assemble-component. If nothing is given the default concrete (C30/37 according to EC2) will be used. Materials are attached to the faces of the shell according to the longest list principle.",
                                          GH_ParamAccess.list);
                eucomp.Inputs[0].Parameter.Optional = true; /* 0: CroSec_Shell::Materials-Concrete */
                eucomp.RegisterInputParam(new Param_Number(),
                                          "Heights " + cm.unitB,
                                          "Heights",
                                          "List of heights" + cm.unitB + " " +
                                          "of the cross section. The list of heights is mapped on the list of faces according to the longest list principle.",
                                          GH_ParamAccess.list,
                                          new GH_Number(default_height));
                eucomp.Inputs[1].Parameter.Optional = true; /* 1: CroSec_Shell::Heights */
                eucomp.RegisterInputParam(new Param_FemMaterial(),
                                          "Materials-Reinforcement",
                                          "Materials-Reinf",
                                          "Materials of reinforcement to be used for the cross section. Overrules the material definition supplied at the Assemble-component. If nothing is given the default reinforcement steel (BSt500 according to EC2) will be used. Materials are attached to the faces of the shell according to the longest list principle.",
                                          GH_ParamAccess.list);
                eucomp.Inputs[2].Parameter.Optional = true; /* 2: CroSec_Shell::Materials-Reinforcement */
                Param_Number param_asl = new Param_Number();
                param_asl.SetPersistentData(qmm.toUnit(qmm.toBase(default_as_list)).Select(i => new GH_Number(i)));                     
                eucomp.RegisterInputParam(param_asl,
                                          "Reinforcement Areas " + qmm.unitB,
                                          "Areas",
                                          "List of list of reinforcement areas " + qmm.unitB + " " +
                                          "of the cross section. " +
                                          "The list of list of reinforcement areas will be mapped on the list of faces according to the longest list principle. " +
                                          "Only the first four values per cross section will be considered.",
                                          GH_ParamAccess.tree);
                eucomp.Inputs[3].Parameter.Optional = true; /* 3: CroSec_Shell::Reinforcement-Areas */
                Param_Number param_cl = new Param_Number();
                param_cl.SetPersistentData(cm.toUnit(cm.toBase(default_c_list)).Select(i => new GH_Number(i)));
                eucomp.RegisterInputParam(param_cl,
                                          "Reinforcement Concrete Covers " + cm.unitB,
                                          "Covers",
                                          "List of list of concrete covers " + cm.unitB + " " +
                                          "of the cross section. " +
                                          "A positive value counts from " +
                                          "the upper cross section boundary downwards, " +
                                          "a negative value counts from " + 
                                          "the lower cross section boundary upwards. " +
                                          "The list of list of cover thicknesses will be mapped on the list of faces according to the longest list principle. " +
                                          "The layers are assumed to be ordered from top (c>0) to bottom (c<0). " +
                                          "Only the first four values per cross section will be considered.",
                                          GH_ParamAccess.tree);
                eucomp.Inputs[4].Parameter.Optional = true; /* 4: CroSec_Shell::Concrete-Covers */
                eucomp.RegisterInputParam(new Param_Number(),
                                          "Principal Reinforcement Directions [deg]",
                                          "Dirs",
                                          "List of angles [deg] of the top reinforcement layer relative to the local x-axis. " +
                                          "A positive rotation angle rotates counter clockwise if the local z-axis points towards the observer. " + 
                                          "The 2nd to 4th layer are assumed to have these angles relative to the 1st layer: 90[deg], 90[deg], 0[deg]. " +
                                          "The list of angles is mapped on the list of faces according to the longest list principle.", 
                                          GH_ParamAccess.list, 
                                          new GH_Number(default_alpha));
                eucomp.Inputs[5].Parameter.Optional = true; /* 5: CroSec_Shell::Directions-Principal-Reinf. */
            }
            #endregion
        }

        /// <summary>
        /// Returns a mode-specific name, which registerEvaluationUnits also passes to the
        /// EvaluationUnit.
        /// </summary>
        public override string name()
        {
            return this.is_constant_ ?
                   "Shell RC Standard - Const." :
                   "Shell RC Standard - Variable";
        }

        public override string display_name()
        {
            return this.is_constant_ ?
                   "ShellRC Std Const" :
                   "ShellRC Std Var";
        }

        /// <summary>
        /// Reads the inputs, checks the materials and the layer order, and writes one
        /// GH_CrossSection to output 0. Warnings accumulate in msg. level is raised to Warning only
        /// when it is not already Error, so an error set by the shared reader is never downgraded.
        /// </summary>
        public override void SolveInstance(IGH_DataAccess DA,
                                           out string msg,
                                           out GH_RuntimeMessageLevel level)
        {
            #region Constant inputs
            string name;
            string elemlist;
            List<string> elemIds;
            System.Drawing.Color? color;
            List<FemMaterial> materials_concrete;
            List<double> heights;
            List<double> eccents;

            // Reads the inputs common to cross-section kinds and assigns msg and level, since both
            // are out parameters of the call. Missing values fall back to zero eccentricity, the
            // default height and the default concrete.
            Component_CroSec.readCroSecDataFromComponent(DA,
                                                         default_ecce_z,
                                                         default_height,
                                                         Material_Default.Instance().concr,
                                                         this.is_constant_,
                                                         out msg,
                                                         out level,

                                                         /* Output Parameters */
                                                         out name,
                                                         out elemlist,
                                                         out elemIds,
                                                         out color,
                                                         out materials_concrete,
                                                         out eccents,
                                                         out heights);

            // An fc(0) within 1e-8 of zero counts as no compressive strength. Only a warning is
            // added and the section is still built.
            foreach (FemMaterial material_concrete in materials_concrete)
                if (Math.Abs(material_concrete.fc(0)) < 1e-8)
                {
                    msg += "Material '" + material_concrete.name + "' has no compressive strength.";
                    if (level != GH_RuntimeMessageLevel.Error)
                        level = GH_RuntimeMessageLevel.Warning;
                }
            #endregion

            #region Conversion Factors
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            UnitConversion cm = ucf.cm();
            UnitConversion cm2 = ucf.cm2();
            UnitConversion kN_cm2 = ucf.kN_cm2();
            UnitConversion m = ucf.m();
            UnitConversion qmm = new UnitConversion(m.toUnit(1) / cm2.toUnit(1), "[" + cm2.unit + "/" + m.unit + "]");
            #endregion

            #region Extract reinforcment-related inputs
            // Areas and covers are held as trees in both modes, so constant mode appends its flat
            // lists into a tree and the later steps need not distinguish the modes.
            GH_Structure<GH_Number> areas = new GH_Structure<GH_Number>();
            GH_Structure<GH_Number> covers = new GH_Structure<GH_Number>();
            List<FemMaterial> materials_reinf = new List<FemMaterial>();
            List<double> alphas = new List<double>();
            if (this.is_constant_)
            {
                // --> Constant inputs
                GH_FemMaterial gh_mat = null;
                // DA indices 6 to 9 are the reinforcement inputs, because the inputs before them
                // are consumed by readCroSecDataFromComponent. Without a material at index 6, the
                // default reinforcement steel is used.
                materials_reinf.Add(DA.GetData(6, ref gh_mat) ? gh_mat.Value : Material_Default.Instance().reinf_steel);                
                List<GH_Number> areas_list = new List<GH_Number>();
                DA.GetDataList(7, areas_list);
                // An empty areas list falls back to four zero areas. Conversion happens later, so
                // these defaults count as input units just like user values.
                if(areas_list.Count == 0)
                    areas_list.AddRange(ToGH.Values(default_as_list));
                areas.AppendRange(areas_list);
                List<GH_Number> covers_list = new List<GH_Number>();
                DA.GetDataList(8, covers_list);
                if (covers_list.Count == 0)
                    covers_list.AddRange(ToGH.Values(default_c_list));
                covers.AppendRange(covers_list);
                // alpha starts at the default of 0 degrees and is replaced only when input 9
                // supplies a value.
                double alpha = default_alpha;
                DA.GetData(9, ref alpha);
                alphas.Add(alpha);
            }
            else
            {
                // --> Variable inputs
                List<GH_FemMaterial> gh_mats = new List<GH_FemMaterial>();
                // Null entries are replaced one by one with the default reinforcement steel, so a
                // partly filled list keeps its length for the mapping onto faces.
                if(DA.GetDataList(6, gh_mats))
                    materials_reinf = FromGH.Values(gh_mats).Select(mat => mat ?? Material_Default.Instance().reinf_steel).ToList();
                else
                    materials_reinf.Add(Material_Default.Instance().reinf_steel);
                DA.GetDataTree(7, out areas);
                // An empty tree gets the default list as its only data; the covers tree below is
                // handled the same way.
                if (areas.IsEmpty) areas.AppendRange(ToGH.Values(default_as_list));
                DA.GetDataTree(8, out covers);
                if (covers.IsEmpty) covers.AppendRange(ToGH.Values(default_c_list));
                if(!DA.GetDataList(9, alphas))
                    alphas.Add(default_alpha);
            }

            // Applies the same check as for concrete, using tensile strength ft(0) of each
            // reinforcement material.
            foreach (FemMaterial material_reinf in materials_reinf)
                if (Math.Abs(material_reinf.ft(0)) < 1e-8)
                {
                    msg += "Material '" + material_reinf.name + "' has no tensile strength.";
                    if (level != GH_RuntimeMessageLevel.Error)
                        level = GH_RuntimeMessageLevel.Warning;
                }
            #endregion

            #region Conversion
            // The conversion to base units runs after the defaults were added, so the default
            // lists are interpreted in input units.
            areas = qmm.ToBase(areas);
            covers = cm.ToBase(covers);
            #endregion

            #region Update Data Tree
            // Every per-face input is fed in, including the branch layout of areas and covers.
            // Count() then gives the face count and Count(i) the layer count of face i used by the
            // loops below. setItemCount(4) is applied last, matching the four entries of
            // dir_principal_reinf.
            DataTreeStructure dts_materials = new DataTreeStructure();
            dts_materials.update(materials_concrete);
            dts_materials.update(materials_reinf);
            dts_materials.update(eccents);
            dts_materials.update(heights);
            dts_materials.Update(areas, covers);            
            dts_materials.update(alphas);            
            dts_materials.setItemCount(4);
            #endregion

            #region Blow up (make sure that all data structures have the same entry count)
            // The trees are turned into lists of lists, then each list is expanded against
            // dts_materials so that index i in the face loop is valid for all of them.
            List<List<double>> asl = FromGH.Values(areas);
            List<List<double>> cl = FromGH.Values(covers);
            Utils.blowUp(materials_concrete, dts_materials);
            Utils.blowUp(materials_reinf, dts_materials);
            Utils.blowUp(eccents, dts_materials);
            Utils.blowUp(heights, dts_materials);
            Utils.blowUp(asl, 0, dts_materials);
            Utils.blowUp(cl, 0, dts_materials);
            Utils.blowUp(alphas, dts_materials);
            #endregion

            // Fixed angle offsets in degrees for layers 1 to 4 relative to the input direction:
            // layers 2 and 3 are turned 90 degrees, and layer 4 runs parallel to layer 1.
            double[] dir_principal_reinf = new double[] { 0, 90.0, 90.0, 0 };

            #region Cross Section Data
            List<CroSec_Shell_ElemData> cs_data = new List<CroSec_Shell_ElemData>(dts_materials.Count());
            for (int i = 0; i < dts_materials.Count(); i++)
            {
                List<ShellLayer> layers = new List<ShellLayer>();

                // height and eccentricity of concrete layer
                ShellLayer concrete = new ShellLayer(heights[i], eccents[i], materials_concrete[i], 0, true);
                layers.Add(concrete);
                // Builds one reinforcement layer per area and cover entry of face i; j also
                // indexes dir_principal_reinf, which has four entries.
                for(int j = 0; j < dts_materials.Count(i); j++)
                {
                  double c = cl[i][j];
                  // A positive cover counts down from the top face and a negative cover counts up
                  // from the bottom. With eccentricity 0 and height 20, c = 3.5 gives 10 - 3.5 =
                  // 6.5 and c = -3.5 gives -10 + 3.5 = -6.5. A cover of exactly 0 has sign 0,
                  // which places the layer at the concrete eccentricity.
                  double comp_ecce = (eccents[i] + Math.Sign(c) * heights[i]  * 0.5 - c);
                  // The layer angle is the face direction plus the layer offset, converted from
                  // degrees to radians. For example, alpha = 30 gives 30, 120, 120 and 30 degrees
                  // for the four layers.
                  ShellLayer reinf = new ShellLayer(asl[i][j], comp_ecce, materials_reinf[i], Utils.ToRad(alphas[i] + dir_principal_reinf[j]), false);
                  layers.Add(reinf);
                }
                // Checked only when all four reinforcement layers exist: layer 1 must not lie
                // below layer 4, nor layer 2 below layer 3. With height 5 and the default covers,
                // c = 3.5 gives 2.5 - 3.5 = -1 while c = -3.5 gives 1, so the warning fires.
                if (layers.Count > 4 && (layers[1].eccent < layers[4].eccent | layers[2].eccent < layers[3].eccent))
                {
                    msg += "Face #" + i.ToString() +": Lower reinforcement lies above upper reinforcement. This will lead to crushed concrete zones when calculating reinforcement areas. \n";
                    if (level != GH_RuntimeMessageLevel.Error)
                        level = GH_RuntimeMessageLevel.Warning;
                }
                cs_data.Add(new CroSec_Shell_ElemData(layers));
            }
            #endregion

            #region CroSec
            // Element ids from the shared reader are attached one by one after the section is
            // constructed.
            CroSec_Shell cs = new CroSec_Shell(name, elemlist, string.Empty, color, cs_data);
            foreach (String id in elemIds)
                cs.AddElemId(id);
            #endregion

            DA.SetData(0, new GH_CrossSection(cs));
        }

        /// <summary>
        /// The area and cover defaults are in input units because they are converted after being
        /// added. The concrete defaults are handed to readCroSecDataFromComponent.
        /// </summary>
        private static double default_height = 20;
        private static double default_ecce_z = 0;
        private static List<double> default_as_list = new List<double>() { 0, 0, 0, 0 };
        private static List<double> default_c_list = new List<double>() { 3.5, 4.5, -4.5, -3.5 };
        private static double default_alpha = 0;
    }
}
