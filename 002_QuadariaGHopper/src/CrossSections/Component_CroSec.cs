/*
 * Hosts a switchable Grasshopper component that builds beam and shell cross sections. Four shared
 * inputs (family, name, element id, color) are registered on the component itself, and each
 * sub-component registers its own evaluation unit with further inputs. When Grasshopper solves,
 * the selected unit's name is matched against the sub-components, and that sub-component's
 * SolveInstance runs. It usually calls one of the two static readCroSecDataFromComponent helpers
 * to pull the shared and unit-specific values by input index. The order in which sub-components
 * are added decides which unit is the default, and any message a sub-component returns is raised
 * on this component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Materials;
using Quadaria.Utilities;
using Rhino.Geometry;
using Color = System.Drawing.Color;
using KGOO = Grasshopper.Kernel.Types.IGH_Goo;
using KString = Grasshopper.Kernel.Types.GH_String;

namespace Quadaria.GHopper.CrossSections
{
    /// <summary>
    /// Create Beam Cross-Section
    /// </summary>
    public class Component_CroSec : GH_SwitcherComponent
    {
        #region input from GH

        /// <summary>
        /// Registered as the persistent default of input 0, so Family falls back to this text when
        /// left unconnected.
        /// </summary>
        private static string default_family = "DefaultCroSec";

        /// <summary>
        /// Registered as the default of the Name input at index 1.
        /// </summary>
        private static string default_name = string.Empty;

        #endregion

        /// <summary>
        /// Filled in RegisterEvaluationUnits; its order fixes the default unit (element 0) and the
        /// order in which names are searched in SolveInstance.
        /// </summary>
        private readonly List<SubComponent> subcomponents_ = new List<SubComponent>();

        /// <summary>
        /// Initializes a new instance of the Component_CroSec class.
        /// </summary>
        public Component_CroSec()
            : base("Cross Section (CyveBex)", "Cross Section", "Creates all types of cross sections.",
                CategoryName.name(), SubCategoryName.crosec())
        {
            // Hidden = true switches off the component's preview in the Rhino viewport.
            Hidden = true;
        }

        public override string UnitMenuName => "Cross Section:";

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{F201E873-4DF8-400F-9D75-92E1963AD371}");

        /// <summary>
        /// Gets the exposure of this component in the Rhino ribbon.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Indexes the list filled by RegisterEvaluationUnits, so it must not be read before that
        /// registration has run; with the current order it returns the name of
        /// SubComponent_CroSec_I.
        /// </summary>
        protected override string DefaultEvaluationUnit => subcomponents_[0].name();

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.CrossSections;

        /// <summary>
        /// Helper method to read all cross-section data inputs from GH DA.
        /// </summary>
        public static void readCroSecDataFromComponent(
            IGH_DataAccess DA, double[] default_values,
            out List<string> beam_ids, out double[] in_params,
            // common inputs
            out string family, out string name, out Color? color, out FemMaterial material, out Vector3d? locecc,
            out string msg, out GH_RuntimeMessageLevel level)
        {
            // Message and level start empty and blank; nothing below changes them, and callers
            // append the results of their own checks.
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Blank;

            // family name
            KString kFamilyName = new KString(string.Empty);
            // Indices 0 to 3 are the shared component inputs; the KString pre-built with an empty
            // string is what remains when GetData yields no value.
            DA.GetData(0, ref kFamilyName);
            family = kFamilyName.Value;

            // cross section name
            KString kCroSecName = new KString(string.Empty);
            DA.GetData(1, ref kCroSecName);
            name = kCroSecName.Value;

            // color
            color = null;
            GH_Colour colorInput = new GH_Colour();
            // Color stays null unless input 3 supplies one.
            if (DA.GetData(3, ref colorInput))
                color = colorInput.Value;

            // material
            GH_FemMaterial gMat = null;
            // Index 4 is the first input of the selected unit (Material in the Box and Circle
            // units); a missing input and a wrapper holding null both fall back to the default
            // steel of Material_Default.
            if (DA.GetData(4, ref gMat))
            {
                material = gMat.Value ?? Material_Default.Instance().steel;
            }
            else
            {
                material = Material_Default.Instance().steel;
            }

            // local eccentricity        
            GH_Vector localEccentricityInput = new GH_Vector();
            // Index 5 is the unit's eccentricity vector; null means none was given, and the
            // callers then leave the cross section's eccentricity as constructed.
            if (DA.GetData(5, ref localEccentricityInput))
                locecc = localEccentricityInput.Value;
            else
                locecc = null;

            // One number is read per default value, from input 6 onward, so default_values must
            // match the unit's numeric inputs in count and order; the Box unit's seven defaults
            // map to inputs 6 to 12, Height through Fillet Radius.
            int nIP = default_values.Length;
            in_params = new double[nIP];

            for (int i = 0; i < nIP; i++)
            {
                in_params[i] = default_values[i];
                // The default is written first so that it is the value left in place when input i
                // + 6 yields no data.
                DA.GetData(i + 6, ref in_params[i]);
            }

            // beam ids
            beam_ids = new List<string>();

            // Input 2 is generic because it takes either an identifier or an element with
            // identifier; the ids are read after all other inputs here.
            KGOO uis = new KString(string.Empty);
            DA.GetData(2, ref uis);
            GHUtils.readElementIDs(uis, out beam_ids, true);
        }

        /// <summary>
        /// Variant for units whose material and height inputs may come as one item or as lists:
        /// is_const picks GetData or GetDataList for inputs 4 and 5. Missing or null materials
        /// become default_material, input 5 values (default_height when absent) go through toBase
        /// of the cm conversion into heights, and ecce_z always comes back as a single 0.0.
        /// </summary>
        public static void readCroSecDataFromComponent(IGH_DataAccess DA,
            // default values
            double default_ecce_z, double default_height, FemMaterial default_material,
            // decides if bunit inputs are lists or trees
            bool is_const,
            // results
            out string msg, out GH_RuntimeMessageLevel level, out string family_name, out string crosec_name,
            out List<string> elem_ids, out Color? color, out List<FemMaterial> materials,
            out List<double> ecce_z, out List<double> heights)
        {
            family_name = string.Empty;
            crosec_name = string.Empty;
            msg = string.Empty;
            level = GH_RuntimeMessageLevel.Blank;

            // cm-type conversion used at the end to take the height values to base units.
            UnitConversion uConv = UnitsConversionFactory.Conv().cm();

            // family
            KString kFamily = new KString(string.Empty);
            DA.GetData(0, ref kFamily);
            family_name = kFamily.Value;

            // cross section
            KString kCroSec = new KString(string.Empty);
            DA.GetData(1, ref kCroSec);
            crosec_name = kCroSec.Value;

            // beam ids
            KGOO uiBeams = new KString(string.Empty);
            DA.GetData(2, ref uiBeams);
            GHUtils.readElementIDs(uiBeams, out elem_ids, true);

            // color
            color = null;
            GH_Colour colorInput = new GH_Colour();
            if (DA.GetData(3, ref colorInput))
                color = colorInput.Value;

            List<double> localEccentricityInput = new List<double>();
            materials = new List<FemMaterial>();
            // With is_const true, one material and one value are read; with false, whole lists are
            // read, giving one material per supplied item.
            if (is_const)
            {
                // const input

                // Material
                GH_FemMaterial input = null;
                if (DA.GetData(4, ref input))
                {
                    materials.Add(input.Value ?? default_material);
                }
                else
                {
                    materials.Add(default_material);
                }

                // Pre-set with default_height so that an unconnected input 5 still contributes
                // that value.
                GH_Number localEccentricityZInput = new GH_Number(default_height);
                DA.GetData(5, ref localEccentricityZInput);
                localEccentricityInput.Add(localEccentricityZInput.Value);
            }
            else
            {
                // tree input

                // material
                List<GH_FemMaterial> gMats = new List<GH_FemMaterial>();
                if (DA.GetDataList(4, gMats))
                {
                    // The Select replaces each null entry with default_material, so the list keeps
                    // one material per input item.
                    materials = FromGH.Values(gMats)
                        .Select(m => m ?? default_material)
                        .ToList();
                }
                else
                {
                    materials.Add(default_material);
                }

                // eccentricy z
                if (!DA.GetDataList(5, localEccentricityInput))
                    localEccentricityInput.Add(default_height);
            }

            // ecce_z ignores the inputs and holds one zero; heights holds the input-5 values after
            // toBase, e.g. a single value when is_const is true.
            ecce_z = new List<double>();
            ecce_z.Add(0.0);
            heights = uConv.toBase(localEccentricityInput);
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Each Optional flag is set right after its parameter is added, so Params.Input[k] is
            // the parameter just registered; these four occupy indices 0 to 3, which both read
            // helpers assume.
            pManager.AddTextParameter("Family name of cross section", "Family",
                "Family name of cross section: defines a group of cross sections for cross section optimization.",
                GH_ParamAccess.item, default_family);
            Params.Input[0].Optional = true;

            pManager.AddTextParameter("Name of cross section", "Name",
                "The name serves to identify a cross section uniquely upon selection from a list of cross sections.",
                GH_ParamAccess.item, default_name);
            Params.Input[1].Optional = true;

            pManager.AddGenericParameter("Element|Identifier", "Elem|Id",
                "Identifier of beam or beam with identifier to attach cross section to.", GH_ParamAccess.item);
            Params.Input[2].Optional = true;

            pManager.AddColourParameter("Color", "Color", "Colour of the cross section.",
                GH_ParamAccess.item);
            Params.Input[3].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.RegisterParam(new Param_CrossSection(), "Cross section", "CroSec",
                "Cross section");
        }

        /// <summary>
        /// Registration order fixes element 0 as the default unit and the search order in
        /// SolveInstance; the shell and reinforced-concrete shell sub-components are each added
        /// twice, once with true and once with false.
        /// </summary>
        protected override void RegisterEvaluationUnits(EvaluationUnitManager mngr)
        {
            subcomponents_.Add(new SubComponent_CroSec_I());
            subcomponents_.Add(new SubComponent_CroSec_Box());
            subcomponents_.Add(new SubComponent_CroSec_Circle());
            subcomponents_.Add(new SubComponent_CroSec_Shell(true));
            subcomponents_.Add(new SubComponent_CroSec_Shell(false));
            subcomponents_.Add(new SubComponent_CroSec_Shell_RCStandard(true));
            subcomponents_.Add(new SubComponent_CroSec_Shell_RCStandard(false));
            subcomponents_.Add(new SubComponent_CroSec_Spring());
            subcomponents_.Add(new SubComponent_CroSec_Trapezoid());

            foreach (SubComponent sc in subcomponents_)
                sc.registerEvaluationUnits(mngr);
        }

        protected override void OnComponentLoaded()
        {
            // The base class runs first, then every sub-component gets the same notification in
            // registration order.
            base.OnComponentLoaded();
            foreach (SubComponent sc in subcomponents_)
                sc.OnComponentLoaded();
        }

        protected override void SolveInstance(IGH_DataAccess DA, EvaluationUnit unit)
        {
            // With no selected unit the solve produces no output.
            if (unit == null)
                return;

            // The first sub-component whose name equals the unit name handles the solve; a message
            // it returns is raised at its own level with a downstream note appended.
            foreach (SubComponent sc in subcomponents_)
                if (unit.Name.Equals(sc.name()))
                {
                    sc.SolveInstance(DA, out string msg, out GH_RuntimeMessageLevel level);
                    if (msg != string.Empty)
                        AddRuntimeMessage(level, msg + " May cause errors further downstream.");
                    return;
                }

            // Reached only when no registered sub-component carries the unit's name.
            throw new Exception("Invalid sub-component");
        }
    }
}
