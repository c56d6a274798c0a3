/*
 * Provides principal stress directions and values at a position through shell layer 0 in two
 * forms: a hidden standalone Grasshopper component and a SubComponent that registers an
 * EvaluationUnit for a host component. Both follow the same path. They read the layer position and
 * the model, clone the model and call fe2model on the clone. They then call
 * PrincipalStressDirs.solve with layer index 0 and copy its parallel point, vector and value lists
 * into a single branch at the iteration's target path. The standalone form reports errors with
 * AddRuntimeMessage, while the SubComponent hands the message and its level back through out
 * parameters.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Models;
using Quadaria.Properties;
using Quadaria.Results;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;

namespace Quadaria.GHopper.Results.Deprecated
{
    public class Component_PrincipalStressDirs_GUI_0_OBSOLETE : GH_Component
    {
        /// <summary>
        /// Default layer position; it is stored as an int and widened to double when it is used for
        /// the number input and for layrPos.
        /// </summary>
        static int default_layer_pos = 0;
        public Component_PrincipalStressDirs_GUI_0_OBSOLETE()
            : base("Principal Stress Directions on Shells (CyveBex)",
                    "PStressDir",
                    "Calculates principal stress directions at given layer for each shell. The considered loadcase is that set at the nearest upstream ModelView-component. " +
                       "The setting of 'Result Threshold' limits the generated strains according to their size. Load-cases get superimposed as defined in the nearest upstream ModelView-component.",
                    CategoryName.name(),
                    SubCategoryName.results())
        { }

        /// <summary>
        /// Saved definitions find the component by this GUID, so it has to stay stable.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{23B85AD7-6365-46C2-9121-5894AB13F2DB}");

        public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.ShellVecResults_Stress;
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_Model(), "Analyzed model", "Model", "Model with calculated displacements", GH_ParamAccess.item);
            pManager.AddNumberParameter("Layer", "Layer", "Layer for which stresses shall be calculated. -1 designates the lower, +1 the upper side of the shell.", GH_ParamAccess.item, default_layer_pos);
            // Input 1 is the Layer parameter; making it optional lets the component run without a
            // connected layer value.
            Params.Input[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_Model(), "Analyzed model", "Model", "Model with calculated displacements");
            pManager.Register_PointParam("Points", "P", "List of the anchor points of the principal stress vector field.");
            pManager.Register_VectorParam("First principal stress direction", "V1", "First principal stress direction in global coordinates on the deformed structure. Path-structure: Layer/Element/{cx, cy, cz}[kN/cm2].");
            pManager.Register_VectorParam("Second principal stress direction", "V2", "Second principal stress direction in global coordinates on the deformed structure. Path-structure: Layer/Element/{cx, cy, cz}[kN/cm2].");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double layrPos = default_layer_pos;
            // If no layer value arrives, layrPos keeps the default set on the line above.
            DA.GetData(1, ref layrPos); 

            GH_Model ghmodel = null;
            DA.GetData(0, ref ghmodel);
            // With no model connected the iteration ends before any tree is filled or output is
            // set.
            if (ghmodel == null)
                return;

            // deformed model
            DataTree<GH_Point> pts = new DataTree<GH_Point>();
            DataTree<GH_Vector> v1s = new DataTree<GH_Vector>();
            DataTree<GH_Vector> v2s = new DataTree<GH_Vector>();
            DataTree<GH_Number> sig1_vals = new DataTree<GH_Number>();
            DataTree<GH_Number> sig2_vals = new DataTree<GH_Number>();

            Quadaria.Models.Model model = ghmodel.Value;
            // fe2model runs on the object returned by Clone, not on ghmodel.Value, and that clone
            // is also the model sent to output 0.
            model = model.Clone();
            model.fe2model(); // if the current loadcase has changed, then re-calculate model stiffness 

            // analyse the deformed structure
            IList<Quadaria.Geometry.Point3> ipts;
            IList<Quadaria.Geometry.Vector3> iv1s, iv2s;
            IList<double> iSig1, iSig2;
            try
            {
                // The layer index is fixed at 0; only the position within that layer comes from
                // the input.
                int iLayr = 0;
                PrincipalStressDirs.solve(
                                            model, 
                                            model.lc_super_model_results, 
                                            iLayr, layrPos, 
                                            out ipts, 
                                            out iv1s, out iv2s, 
                                            out iSig1, out iSig2);
            }
            catch (Exception e)
            {
                string msg = "Model of iteration #" + DA.Iteration.ToString() + ": " + e.Message;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, msg);
                return;
            }

            // All results go into one branch at the target path, with no per-element sub-path.
            GH_Path myPath = DA.ParameterTargetPath(0);

            // ipts, iv1s, iv2s, iSig1 and iSig2 are read in parallel with i, so solve must return
            // them at least as long as ipts.
            for (int i = 0; i < ipts.Count; ++i)
            {
                pts.Add(new GH_Point(ipts[i].Convert()), myPath);
                v1s.Add(new GH_Vector(iv1s[i].Convert()), myPath);
                v2s.Add(new GH_Vector(iv2s[i].Convert()), myPath);
                sig1_vals.Add(new GH_Number(iSig1[i]), myPath);
                sig2_vals.Add(new GH_Number(iSig2[i]), myPath);
            }
            
            // Outputs 0 to 3 follow the registration order: model, points, V1 and V2.
            DA.SetData(0, new GH_Model(model));
            DA.SetDataTree(1, pts);
            DA.SetDataTree(2, v1s);
            DA.SetDataTree(3, v2s);
        }

    }

    /// <summary>
    /// The public principal stress field sub-component for shell elements.
    /// </summary>
    public class SubComponent_PrincipalStressDirs_1_OBSOLETE : SubComponent
    {
        private static readonly int default_layer_pos = 0;
        /// <summary>
        /// The same string is used as the unit's name and as its display name when the
        /// EvaluationUnit is created.
        /// </summary>
        public override string name()
        {
            return "PrincStress";
        }

        public override string display_name()
        {
            return "PrincStress";
        }

        public override void registerEvaluationUnits(EvaluationUnitManager mngr)
        {
            // Used only to build the unit labels that appear in the output names and descriptions.
            UnitConversion cnvStress = UnitsConversionFactory.Conv().kN_cm2();

            EvaluationUnit mainE = new EvaluationUnit(name(), display_name(),
                "Calculates principal stress directions at given layer for each shell. " +
                "The considered loadcase is that set at the nearest upstream ModelView-component. " +
                "The setting of 'Result Threshold' limits the generated strains according to their size. " +
                "Load-cases get superimposed as defined in the nearest upstream ModelView-component.", null);

            mainE.Icon = Resources.ShellVecResults_Stress;
            // The unit is registered with the manager before its parameters are added to mainE.
            mngr.RegisterUnit(mainE);

            // inputs
            mainE.RegisterInputParam(new Param_Number(), "Layer Position", "LayerPos", "Position on layer '0' for which stresses/strains shall be calculated. -1 designates the lower, +1 the upper side of the shell.",  GH_ParamAccess.item, new GH_Number(default_layer_pos));
            // Inputs[0] is the Layer Position parameter registered just above; it is optional and
            // falls back to its default number.
            mainE.Inputs[0].Parameter.Optional = true;

            // outputs
            mainE.RegisterOutputParam(new Param_Vector(), "First principal stress vector " + cnvStress.unitB, "Sig1-Vec", "First principal stress direction in global coordinates on the deformed structure. Path-structure: Layer/Element/{cx, cy, cz} " + cnvStress.unitB + ".");
            mainE.RegisterOutputParam(new Param_Vector(), "Second principal stress vector " + cnvStress.unitB, "Sig2-Vec", "Second principal stress direction in global coordinates on the deformed structure. Path-structure: Layer/Element/{cx, cy, cz} " + cnvStress.unitB + ".");
            mainE.RegisterOutputParam(new Param_Number(), "First principal stress value " + cnvStress.unitB, "Sig1-Val", "First principal stress value. Path-structure: Layer/Element/Sig1 " + cnvStress.unitB + ".");
            mainE.RegisterOutputParam(new Param_Number(), "Second principal stress value " + cnvStress.unitB, "Sig2-Val", "Second principal stress value. Path-structure: Layer/Element/Sig2 " + cnvStress.unitB + ".");
        }

        /// <summary>
        /// Results are reported back through msg and level instead of AddRuntimeMessage; on success
        /// msg stays empty and level stays Warning.
        /// </summary>
        public override void SolveInstance(IGH_DataAccess DA, out string msg, out GH_RuntimeMessageLevel level)
        {
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Warning;

            double layrPos = default_layer_pos;
            // If no value arrives, layrPos keeps the default position.
            DA.GetData(1, ref layrPos);

            GH_Model ghmodel = null;
            DA.GetData(0, ref ghmodel);
            if (ghmodel == null)
                return;

            // deformed model
            DataTree<GH_Point> pts = new DataTree<GH_Point>();
            DataTree<GH_Vector> v1s = new DataTree<GH_Vector>();
            DataTree<GH_Vector> v2s = new DataTree<GH_Vector>();
            DataTree<GH_Number> sig1_vals = new DataTree<GH_Number>();
            DataTree<GH_Number> sig2_vals = new DataTree<GH_Number>();

            Quadaria.Models.Model model = ghmodel.Value;
            model = model.Clone();
            // As in the standalone component, fe2model acts on the clone, and the clone is what
            // gets passed downstream.
            model.fe2model(); // if the current loadcase has changed, then re-calculate model stiffness 

            // analyse the deformed structure
            IList<Quadaria.Geometry.Point3> ipts;
            IList<Quadaria.Geometry.Vector3> iv1s, iv2s;
            IList<double> iSig1, iSig2;
            try
            {
                // Fixed layer index 0, with layrPos giving the position within that layer.
                int iLayr = 0;
                PrincipalStressDirs.solve(
                                            model,
                                            model.lc_super_model_results,
                                            iLayr, layrPos,
                                            out ipts,
                                            out iv1s, out iv2s,
                                            out iSig1, out iSig2);
            }
            catch (Exception e)
            {
                msg = "Model of iteration #" + DA.Iteration.ToString() + ": " + e.Message;
                level = GH_RuntimeMessageLevel.Error;
                // The exception text goes to msg with Error level, and the method returns before
                // any output is set.
                return;
            }

            // Every result is added to one branch at the target path of output 0.
            GH_Path myPath = DA.ParameterTargetPath(0);

            for (int i = 0; i < ipts.Count; ++i)
            {
                pts.Add(new GH_Point(ipts[i].Convert()), myPath);
                v1s.Add(new GH_Vector(iv1s[i].Convert()), myPath);
                v2s.Add(new GH_Vector(iv2s[i].Convert()), myPath);
                sig1_vals.Add(new GH_Number(iSig1[i]), myPath);
                sig2_vals.Add(new GH_Number(iSig2[i]), myPath);
            }

            // Sets six outputs, adding the two stress value trees after the model, point and
            // vector trees.
            DA.SetData(0, new GH_Model(model));
            DA.SetDataTree(1, pts);
            DA.SetDataTree(2, v1s);
            DA.SetDataTree(3, v2s);
            DA.SetDataTree(4, sig1_vals);
            DA.SetDataTree(5, sig2_vals);
        }
    }
}
