/*
 * Provides the two shell choices of the cross-section component, one per value of is_constant. The
 * constant unit takes one material and one height as items, while the variable unit takes lists of
 * both, to be mapped on faces. registerEvaluationUnits puts material at input 0 and height at
 * input 1, both with the same access. SolveInstance passes the constant flag, the default height
 * and the default steel to Component_CroSec.readCroSecDataFromComponent. It then builds a
 * CroSec_Shell from the lists that call returns.
 */
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Materials;
using Quadaria.Utilities;

namespace Quadaria.GHopper.CrossSections
{
    /// <summary>
    /// Evaluation unit of the Cross Section component for shells: one height and material, or lists of them mapped on the faces.
    /// </summary>
    public class SubComponent_CroSec_Shell : SubComponent
    {
        private static readonly double default_height = 1.0;

        /// <summary>
        /// Set once in the constructor; it decides the unit name, the labels, the item or list
        /// access and how the reader treats the inputs.
        /// </summary>
        private readonly bool is_constant_;

        public SubComponent_CroSec_Shell(bool is_constant)
        {
            is_constant_ = is_constant;
        }

        /// <summary>
        /// The two names keep the constant and variable units apart when both are registered.
        /// </summary>
        public override string name() => is_constant_ ? "Shell - Const." : "Shell - Variable";

        public override string display_name() => is_constant_ ? "Shell Const" : "Shell Var";

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            UnitsConversionFactory convf = UnitsConversionFactory.Conv();
            UnitConversion cm = convf.cm();
            // One access mode serves both inputs, so in the variable unit materials and heights
            // are both lists.
            GH_ParamAccess access = is_constant_ ? GH_ParamAccess.item : GH_ParamAccess.list;
            var eu = new EvaluationUnit(name(), display_name(), "Creates shell cross sections.", null) { Icon = Properties.Resources.ShellCrossSection };
            mngr.RegisterUnit(eu);
            eu.RegisterInputParam(new Param_FemMaterial(), is_constant_ ? "Material" : "Materials", is_constant_ ? "Material" : "Materials",
                "Material of the shell, or list of materials mapped on the list of faces. If nothing is given the default steel is used.", access, null);
            eu.Inputs[0].Parameter.Optional = true;
            eu.RegisterInputParam(new Param_Number(), (is_constant_ ? "Height " : "Heights ") + cm.unitB, is_constant_ ? "Height" : "Heights",
                "Height " + cm.unitB + " of the shell, or list of heights mapped on the list of faces.", access,
                new GH_Number(cm.toUnit(convf["cm"].toBase(default_height))));
            eu.Inputs[1].Parameter.Optional = true;
        }

        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            // Even in the constant case the results arrive as lists, and CroSec_Shell takes them
            // as given; elem_ids are attached one by one afterwards.
            Component_CroSec.readCroSecDataFromComponent(DA, 0.0, default_height, Material_Default.Instance().steel, is_constant_,
                out msg, out level, out string family, out string name, out List<string> elem_ids, out Color? color,
                out List<FemMaterial> materials, out List<double> ecce_z, out List<double> heights);
            var cs = new CroSec_Shell(family, name, string.Empty, color, materials, ecce_z, heights);
            foreach (string id in elem_ids)
                cs.AddElemId(id);
            DA.SetData(0, new GH_CrossSection(cs));
        }
    }
}
