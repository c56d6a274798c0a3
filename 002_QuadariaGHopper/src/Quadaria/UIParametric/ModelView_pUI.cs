/*
 * Grasshopper component that takes a structural model and applies display settings from its 31
 * optional inputs. It outputs a model prepared for display, the deformed meshes and axes, and a
 * second model that keeps the unscaled displacements. RegisterInputParams fixes the input order,
 * and SolveInstance reads the same indices in the same order, so the two must change together.
 * SolveInstance copies the inputs into the instance field _preferences, which persists between
 * solves, and SetPreviewOptions then pushes those preferences onto the display settings of a
 * cloned model. Inputs 21 and 31 are integer codes that get labelled value lists in
 * BeforeSolveInstance, and a context menu item re-expands those lists.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Models;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Results;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Quadaria.UIParametric
{
    /// <summary>
    /// Derives from GH_Component, so Grasshopper calls BeforeSolveInstance once and then
    /// SolveInstance for each iteration over the inputs.
    /// </summary>
    public class ModelView_pUI : GH_Component
    {
        /// <summary>
        /// Instance state shared across solves. SolveInstance overwrites most of these preferences
        /// on every run, but StructureColorType and ResultsRange.AsPercentage only change when a
        /// valid code arrives, so their earlier values can carry over into later solves.
        /// </summary>
        public ComponentModelViewPreferences _preferences = new ComponentModelViewPreferences();

        /// <summary>
        /// Starts empty and is set to the bounds of the latest outputs at the end of each solve
        /// that reaches the outputs; any early return leaves the previous bounds in place.
        /// </summary>
        Rhino.Geometry.BoundingBox _boundingBox = Rhino.Geometry.BoundingBox.Empty;

        /// <summary>
        /// Initializes a new instance of the ModelView_pUI class.
        /// </summary>
        public ModelView_pUI()
          : base(" Model View (CyveBex_PUI)", "ModelView_pUI",
              "Lets you inspect the current state of the model.\n" +
              "Plug it into the data pipeline " +
              "in front of 'Beam View' or 'Shell View' to control the overall model display.",
              CategoryName.name(),
              SubCategoryName.uiparametric())
        {
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // The INI flag decides toolbar visibility; when it is missing it defaults to false
                // and the component is hidden.
                bool withParametricUserInterface =
                    INIReader.Instance().asBool("with_parametric_user_interface", default_value: false);
                return withParametricUserInterface ? GH_Exposure.secondary : GH_Exposure.hidden;
            }
        }

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID, so changing it
        /// would stop existing files from finding this component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("b5754d16-7f36-4b90-99dd-0e82fccbfe3c"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.ModelViewer_pUI; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // pos 0
            pManager.AddParameter(new Param_Model(), "Model", "Model", "Model to be viewed", GH_ParamAccess.item);
            // Holds the index of the parameter most recently added; the Model input at index 0 is
            // never marked optional, so it stays required.
            int iPAram = 0;

            // pos 1
            pManager.AddGenericParameter("Displacement Direction", "DispDir",
                        "Input a vector for specifying the direction " +
                        "of the displacement component to be displayed. " +
                        "Alternatively supply a plane to project the displacements on it. " +
                        "By default the resultant displacements are shown.",
                        GH_ParamAccess.item);
            // The pre-increment moves to the index of the parameter just added, here 1, before
            // marking it optional; the same step follows every later input.
            Params.Input[++iPAram].Optional = true;

            // pos 2
            pManager.AddNumberParameter("Result-Factors", "R-Factors",
                  "List of factors for scaling results of one or " +
                  "several result-cases.\n" +
                  "In case this is a list each factor is applied " +
                  "to the corresponding load-case. Select ---all--- " +
                  "in drop down list for load-cases to superimpose them.",
              GH_ParamAccess.list, 1.0);
            // Defaults to a single factor of 1.0; SolveInstance still supplies its own 1.0 when
            // the list read fails.
            Params.Input[++iPAram].Optional = true;

            // pos 3
            pManager.AddIntegerParameter("Result-Case", "ResCase",
                "This number is added to the visible result-case index " +
                "\nselected at the result-case drop-down-list of the " +
                "\nModelView-component. " +
                "\nDefault value '-1' displays '--all--'.",
                GH_ParamAccess.item, -1);
            // The default -1 reaches SolveInstance unchanged and is written to both the global
            // visible load case and the result visible load case.
            Params.Input[++iPAram].Optional = true;

            // pos 4
            pManager.AddColourParameter("Colors", "Colors",
              "This list of colors is used for rendering colored meshes. \n" +
              "The first color is used for values below the currently visible range. \n" +
              "The last color is used for values above the currently visible range. \n" +
              "All other colors are evenly distributed in the visible range. \n" +
              "The minimum number of colors to be supplied is four.",
              GH_ParamAccess.list);
            Params.Input[++iPAram].Optional = true;

            // pos 5
            pManager.AddGenericParameter("Element Identifiers/Breps", "Ids|Breps",
                "List of identifiers of elements which shall be " +
                "displayed and/or Breps which define visibility via the element nodes inside them. " +
                "By default all elements are displayed. " +
                "In case identifiers and Breps are given " +
                "only those elements are visible which fulfill both criteria.",
                GH_ParamAccess.list);
            Params.Input[++iPAram].Optional = true;

            // pos 6
            pManager.AddBooleanParameter("Deformation", "Deformation",
                "Activates/deactivates the display of deformed state.",
                GH_ParamAccess.item, true);
            Params.Input[++iPAram].Optional = true;

            // pos 7
            pManager.AddNumberParameter("Deformation Scale", "Deformation Scale",
                "Scales the deformation. '1' corresponds to the real displacements.",
                GH_ParamAccess.item, 50.0);
            Params.Input[++iPAram].Optional = true;

            // pos 8
            pManager.AddBooleanParameter("Reaction", "Reaction",
              "Activates/deactivates the display of reaction forces and moments at supports.\n" +
              "Green arrows stand for forces in the direction of the arrow. " +
              "Purple arrows for moments about the arrow axis.",
              GH_ParamAccess.item, false);
            Params.Input[++iPAram].Optional = true;

            // pos 9
            pManager.AddNumberParameter("Reaction Scale", "Reaction Scale",
              "Scales the symbols for reaction forces/moments at supports.\n" +
              "Green arrows stand for forces in the direction of the arrow. " +
              "Purple arrows for moments about the arrow axis.",
              GH_ParamAccess.item, 1.0);
            Params.Input[++iPAram].Optional = true;

            // pos 10
            pManager.AddBooleanParameter("Loads", "Loads",
                "Activates/deactivates the display of loads.",
                GH_ParamAccess.item, true);
            Params.Input[++iPAram].Optional = true;

            // pos 11
            pManager.AddNumberParameter("Loads Scale", "Loads Scale",
                "Scales load symbols.",
                GH_ParamAccess.item, 0.2);
            Params.Input[++iPAram].Optional = true;

            // pos 12
            pManager.AddBooleanParameter("Supports", "Supports",
                "Activates/deactivates the display of support conditions.",
                GH_ParamAccess.item, true);
            Params.Input[++iPAram].Optional = true;

            // pos 13
            pManager.AddNumberParameter("Supports Scale", "Supports Scale",
                "Scales support condition symbols.",
                GH_ParamAccess.item, 0.2);
            Params.Input[++iPAram].Optional = true;

            // pos 14
            pManager.AddBooleanParameter("Local Axes", "Local Axes",
              "Activates/deactivates the display of local element coordinate systems.\n" +
              "Red/Green/Blue corresponds to local X-, Y-, and Z-axis.",
              GH_ParamAccess.item, false);
            Params.Input[++iPAram].Optional = true;

            // pos 15
            pManager.AddNumberParameter("Local Axes Scale", "Local Axes Scale",
              "Scales the local element coordinate system symbols.\n" +
              "Red/Green/Blue corresponds to local X-, Y-, and Z-axis.",
              GH_ParamAccess.item, 1.0);
            Params.Input[++iPAram].Optional = true;

            // pos 16
            pManager.AddBooleanParameter("Joints", "Joints",
                "Activates/deactivates the display of joint symbols.\n" +
                "Pink circle stand for released rotations, light yellow " +
                "arrows for released translations.",
                GH_ParamAccess.item, true);
            Params.Input[++iPAram].Optional = true;

            // pos 17
            pManager.AddNumberParameter("Joints Scale", "Joints Scale",
                "Scales the joint symbols.\n" +
                "Pink circle stand for released rotations, light yellow " +
                "arrows for released translations.",
                GH_ParamAccess.item, 1.0);
            Params.Input[++iPAram].Optional = true;

            // pos 18
            pManager.AddNumberParameter("Length/Segment", "Length/Segment",
                "Scales the length [m] of segments of deformed beams.\n" +
                "Reduce this value to make the deformed shape of beams appear smoother. " +
                "'0' means no segmentation.",
                GH_ParamAccess.item, 1.0);

            // pos 19
            Params.Input[++iPAram].Optional = true;
            // From here on, the Optional line sits under the next position label but still targets
            // the parameter added just before it; this one marks input 18, and the pattern ends
            // with the line after input 31.
            pManager.AddNumberParameter("Upper Result Threshold", "Upper Result Threshold",
                "Scales the numerical range of displayed results.",
                GH_ParamAccess.item, ComponentModelViewPreferences.DefaultResultsRenderLimits.UpperLimit);

            // pos 20
            Params.Input[++iPAram].Optional = true;
            pManager.AddNumberParameter("Lower Result Threshold", "Lower Result Threshold",
                "Scales the numerical range of displayed results.",
                GH_ParamAccess.item, ComponentModelViewPreferences.DefaultResultsRenderLimits.LowerLimit);

            // pos 21
            Params.Input[++iPAram].Optional = true;
            pManager.AddIntegerParameter("Result Threshold as", "Result Threshold as",
                "Sets interpretation of results thresholds.\n" +
                "'0' - % of Range; '1' - absolute value",
                GH_ParamAccess.item,
                ComponentModelViewPreferences.DefaultResultsRenderLimits.AsPercentage ? 0 : 1);

            // pos 22
            Params.Input[++iPAram].Optional = true;
            pManager.AddBooleanParameter("Node tags", "Node tags",
              "Enables/disables the display of node numbers.\n" +
              "Nodes are numbered consecutively " +
              "starting from '0'.",
              GH_ParamAccess.item, false);

            // pos 23
            Params.Input[++iPAram].Optional = true;
            pManager.AddBooleanParameter("Element tags", "Element tags",
              "Enables/disables the display of element numbers.\n" +
              "Elements are numbered consecutively " +
              "starting from '0'. Meshes count as one element.",
              GH_ParamAccess.item, false);

            // pos 24
            Params.Input[++iPAram].Optional = true;
            pManager.AddBooleanParameter("Element IDs", "Element IDs",
              "Enables/disables the display of element IDs.\n" +
              "Elements can be given non-unique names on creation. " +
              "These can be used for reference single elements " +
              "and element sets.\n" +
              "Regular expressions as references " +
              "(they start with '&' and correspond to Perl syntax) " +
              "can be used to construct sets.",
              GH_ParamAccess.item, false);

            // pos 25
            Params.Input[++iPAram].Optional = true;
            pManager.AddBooleanParameter("CroSec Names", "CroSec Names",
              "Enables/disables the display of cross section names.",
              GH_ParamAccess.item, false);

            // pos 26
            Params.Input[++iPAram].Optional = true;
            pManager.AddBooleanParameter("Material Names", "Material Names",
              "Enables/disables the display of material names.",
              GH_ParamAccess.item, false);

            // pos 27 
            Params.Input[++iPAram].Optional = true;
            pManager.AddBooleanParameter("Eccentricities", "Eccentricities",
              "Enables/disables the display of eccentricity symbols.",
              GH_ParamAccess.item, true);

            // pos 28
            Params.Input[++iPAram].Optional = true;
            pManager.AddBooleanParameter("Load Values", "Load Values",
              "Enables/disables the numerical display of load magnitudes [kN] " +
              "and point masses [kg].",
              GH_ParamAccess.item, false);

            // pos 29
            Params.Input[++iPAram].Optional = true;
            pManager.AddBooleanParameter("Elements", "Elements",
              "Enables/disables " +
              "the output/display of deformed element axes " +
              "at the 'def.Curves' output-plug.",
              GH_ParamAccess.item, true);

            // pos 30
            Params.Input[++iPAram].Optional = true;
            pManager.AddBooleanParameter("NII", "NII",
              "Enables/disables the numerical display of NII [kN] " +
              "which is the normal forces used to calculate ThII effects.",
              GH_ParamAccess.item, false);

            // pos 31
            Params.Input[++iPAram].Optional = true;
            // Codes 0 to 3 are mapped by SetCroSecColor; SolveInstance rejects any other code with
            // a warning.
            pManager.AddIntegerParameter("Cross Section Color", "Cross Section Color",
                "Set here the display of cross section colors.\n'0' - None; '1' - Elements; '2' - Cross Sections; '3' - Materials",
                GH_ParamAccess.item, 0);

            // Marks input 31 optional; iPAram ends at 31, matching the last of the 32 registered
            // inputs.
            Params.Input[++iPAram].Optional = true;
        }

        /// <summary>
        /// The output order 0 to 3 must match the da.SetData indices at the end of SolveInstance.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Quadaria Model
            pManager.RegisterParam(new Param_Model(), "Model", "Model", "Model");

            // mesh of deformed structure
            pManager.Register_MeshParam("Deformed mesh", "defMesh",
              "Mesh of deformed structure");

            // axes of deformed structure
            pManager.Register_CurveParam("Deformed axes", "defAxes",
              "Axes of deformed structure " +
              "(if enabled - see 'Elements' check-box)");

            // Quadaria Model with node displacements as displayed
            pManager.RegisterParam(new Param_Model(), "Deformed model", "defModel",
              "deformed Model with nodal displacements as displayed");
        }

        protected override void BeforeSolveInstance()
        {
            // Each label's position in its list equals the integer code it stands for: 0 and 1 for
            // the threshold mode at input 21, and 0 to 3 for the colour mode at input 31.
            ValueListUtils.updateValueLists(this, 21,
                                            new List<string>() { "% of Range", "absolute value" });

            ValueListUtils.updateValueLists(this, 31,
                                            new List<string>() { "None", "Elements", "Cross Section", "Materials" });
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            // Adds a menu entry whose handler re-expands both value lists and recomputes.
            Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
        }

        /// <summary>
        /// Every early return below leaves all four outputs unset for this iteration.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess da)
        {
            // variables to hold input data

            // quadaria ki model
            GH_Model ghmodel = null;
            // The model is the only required input; without it nothing is computed.
            if (!da.GetData(0, ref ghmodel) || ghmodel == null) { return; }

            // vector or plane
            IGH_Goo dispProjection = null;

            // plot result factors
            List<double> resultFactors = new List<double>();

            // result case
            int visibleLoadCase = 0;

            // user describes colors - optional
            List<System.Drawing.Color> plotcolors = new List<System.Drawing.Color>();

            // list of topology info that limits display of mesh and line elements
            List<IGH_Goo> visibleEntities = new List<IGH_Goo>();

            // fetch 'off/on' display-options for deformation/displacement
            bool _displayDisplacements = false;            // 'displayVectors'
            // Locals get neutral starting values, but each optional input has a registered
            // default, so these are normally overwritten by the reads below.
            double _displayDisplacementsLength = 0.0;
            bool _displayReactions = false;                // 'displayReactions'
            double _displayReactionsScale = 0.0;
            bool _displayLoads = false;                    // 'displayLoads'
            double _displayLoadsScale = 0.0;
            bool _displaySupports = false;                 // 'displaySupports'
            double _displaySupportsScale = 0.0;
            bool _displayLocalAxes = false;                // 'displayLocalAxes'
            double _displayLocalAxesScale = 0.0;
            bool _displayJoints = false;                   // 'displayJoints'
            double _displayJointsScale = 0.0;
            double _segmentLength = 0.0;
            double _resultsRelativeToUpperThreshold = 0.0;
            double _resultsRelativeToLowerThreshold = 0.0;
            int _resultsRelativeToValue = 0;
            bool _tagNodes = false;                  // 'tagNodes'
            bool _tagElements = false;               // 'tagElements'
            bool _tagElementsIDs = false;            // 'tagElementsIDs'
            bool _tagCrossSectionsNames = false;     // 'tagCrossSectionsNames'
            bool _tagMaterialsNames = false;         // 'tagMaterialsNames'
            bool _displayEccentricities = false;     // 'displayEccentricities'
            bool _tagLoadValues = false;             // 'tagLoadValues'
            bool _displayElements = false;           // 'displayElements'
            bool _displayNII = false;                // 'displayNII'
            int _crossSectionColor = 0;

            // index for fetching data from DA
            int nInput = 1;

            // nInput starts at 1 because input 0 has already been read; each read post-increments
            // it, so it stands at 32 after the cross-section colour read.
            da.GetData(nInput++, ref dispProjection);

            // result factors
            bool resFacAssigned = da.GetDataList(nInput++, resultFactors);

            // visible result case
            da.GetData(nInput++, ref visibleLoadCase);

            // colors
            bool assignedPlotColors = da.GetDataList(nInput++, plotcolors);

            // allowed topology and geometry
            bool visibilityAssigned = da.GetDataList(nInput++, visibleEntities);

            // process mesh, beam preferences
            da.GetData(nInput++, ref _displayDisplacements);
            da.GetData(nInput++, ref _displayDisplacementsLength);
            da.GetData(nInput++, ref _displayReactions);
            da.GetData(nInput++, ref _displayReactionsScale);
            da.GetData(nInput++, ref _displayLoads);
            da.GetData(nInput++, ref _displayLoadsScale);
            da.GetData(nInput++, ref _displaySupports);
            da.GetData(nInput++, ref _displaySupportsScale);
            da.GetData(nInput++, ref _displayLocalAxes);
            da.GetData(nInput++, ref _displayLocalAxesScale);
            da.GetData(nInput++, ref _displayJoints);
            da.GetData(nInput++, ref _displayJointsScale);
            da.GetData(nInput++, ref _segmentLength);
            da.GetData(nInput++, ref _resultsRelativeToUpperThreshold);
            da.GetData(nInput++, ref _resultsRelativeToLowerThreshold);

            // process results preferences
            bool threshold_input = da.GetData(nInput++, ref _resultsRelativeToValue);
            da.GetData(nInput++, ref _tagNodes);
            da.GetData(nInput++, ref _tagElements);
            da.GetData(nInput++, ref _tagElementsIDs);
            da.GetData(nInput++, ref _tagCrossSectionsNames);
            da.GetData(nInput++, ref _tagMaterialsNames);
            da.GetData(nInput++, ref _displayEccentricities);
            da.GetData(nInput++, ref _tagLoadValues);
            da.GetData(nInput++, ref _displayElements);
            da.GetData(nInput++, ref _displayNII);
            // Only the two integer code inputs keep the success flag from GetData, so their
            // validation below runs only when a value was actually delivered.
            bool cross_section_input = da.GetData(nInput++, ref _crossSectionColor);

            //////////////////////////////////////
            // process the input data

            _preferences.DisplayDisplacements = _displayDisplacements;
            // These assignments run on every solve, so the persistent preferences always reflect
            // the current inputs for all plain flags and scales.
            _preferences.ScalingFactorDisplacements = _displayDisplacementsLength;
            _preferences.DisplayReactions = _displayReactions;
            _preferences.ScalingFactorReactions = _displayReactionsScale;
            _preferences.DisplayLoads = _displayLoads;
            _preferences.ScalingFactorLoads = _displayLoadsScale;
            _preferences.DisplaySupports = _displaySupports;
            _preferences.ScalingFactorSupports = _displaySupportsScale;
            _preferences.DisplayLocalAxes = _displayLocalAxes;
            _preferences.ScalingFactorLocalAxes = _displayLocalAxesScale;
            _preferences.DisplayJoints = _displayJoints;
            _preferences.ScalingFactorJoints = _displayJointsScale;
            _preferences.MaxEvaluationPointsDistance = _segmentLength;
            _preferences.ResultsRange.UpperLimit = _resultsRelativeToUpperThreshold;
            _preferences.ResultsRange.LowerLimit = _resultsRelativeToLowerThreshold;
            _preferences.DisplayNodeTags = _tagNodes;
            _preferences.DisplayElementsTags = _tagElements;
            _preferences.DisplayElementsIDs = _tagElementsIDs;
            _preferences.DisplayCrossSectionsNames = _tagCrossSectionsNames;
            _preferences.DisplayMaterialsNames = _tagMaterialsNames;
            _preferences.DisplayEccentricities = _displayEccentricities;
            _preferences.DisplayLoadsValues = _tagLoadValues;
            _preferences.DisplayElements = _displayElements;
            _preferences.DisplayNIIValues = _displayNII;

            // AsPercentage changes only for code 0 or 1; any other code raises a warning and keeps
            // the value from an earlier solve or the default.
            if (threshold_input)
            {
                if (_resultsRelativeToValue == 0)
                    _preferences.ResultsRange.AsPercentage = true;
                else if (_resultsRelativeToValue == 1)
                    _preferences.ResultsRange.AsPercentage = false;
                else
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                                           "Input for 'Result Threshold as...' must have a value between 0 or 1");
            }

            if (cross_section_input)
            {
                // An out-of-range code only warns and leaves the previous colour type in
                // _preferences, which then still reaches the model through SetPreviewOptions.
                if (_crossSectionColor >= 0 && _crossSectionColor <= 3)
                {
                    SetCroSecColor(_crossSectionColor);
                }
                else
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                                       "Input for 'Cross Section Color' must have a value between 0 - 3");
                }
            }

            // Later settings are applied to the object returned by Clone, not to ghmodel.Value
            // itself; the preview is disabled and fe2model runs before the FE-model check.
            Model model = ghmodel.Value;
            model = model.Clone();
            model.dp.DisablePreview();
            model.fe2model();

            // ensure that FE-model is present
            if (model.febmodel == null)
            {
                // Builds the FE-model only when none is present, so an existing one is reused.
                model.buildFEModel();
            }

            // set options for 'model preview' data inside 'model'
            SetPreviewOptions(model, _preferences);

            // checks whether input is a manually set projection plane is given
            Plane3 dispProjectionPlane = null;
            Vector3 dispProjectionVector = new Vector3();
            // A plane is tried before a vector. If neither conversion succeeds, a plain
            // Vector3Projector is used, which the input description says shows the resultant
            // displacements.
            if (GHUtils.convert(dispProjection, ref dispProjectionPlane))
            {
                model.dp.basic.dispProjector = new Vector3ProjectorOnPlane3(dispProjectionPlane);
            }
            else if (GHUtils.convert(dispProjection, ref dispProjectionVector))
            {
                model.dp.basic.dispProjector = new Vector3ProjectorOnVector3(dispProjectionVector);
            }
            else
            {
                model.dp.basic.dispProjector = new Vector3Projector();
            }

            // global visible load case
            model.dp.basic.visibleLoadCase = visibleLoadCase;

            // visible load case for results
            model.dp.setVisibleLoadCase(0, visibleLoadCase, model);

            // default value for load case factor
            if (!resFacAssigned)
            {
                // Without supplied factors a single 1.0 is used, so blowUp never receives an empty
                // list from this method.
                resultFactors.Add(1.0);
            }

            // dublicate factors for superposition of results
            Quadaria.Utilities.Utils.blowUp(resultFactors, model.lc_combinator.numberOfLoadCases);
            // The factors reach setLoadCaseFactors only after blowUp has been given the model's
            // load-case count, and they are paired with the visible load case set above.
            model.setLoadCaseFactors(model.dp.basic.visibleLoadCase, resultFactors);

            // The model's colour list is replaced only when colours are supplied; otherwise the
            // list that the cloned model already carries stays in effect.
            if (assignedPlotColors)
            {
                // needed for recreation of mesh
                model.dp.basic.plotColors = new List<System.Drawing.Color>();

                // store colors in this.model
                foreach (System.Drawing.Color col in plotcolors)
                {
                    model.dp.basic.plotColors.Add(col);
                }
            }

            //ID-list and brep-list for allowed topology must be reset every run 'SolveInstance'
            model.dp.basic.visible_elem_ids.Clear();
            // Both filters are emptied on the clone before being refilled, so filters carried in
            // from the incoming model do not combine with this run's.
            model.dp.basic.inside_brep = null;

            // process topo-filtering data
            if (visibilityAssigned)
            {
                List<Rhino.Geometry.Brep> brepList = new List<Rhino.Geometry.Brep>();
                string string_input = String.Empty;
                Rhino.Geometry.Brep brep_input = null;

                foreach (IGH_Goo item in visibleEntities)
                {
                    // Null entries in the list are skipped without a message.
                    if (item != null)
                    {
                        // String conversion is tried before the Brep cast. A string that is empty
                        // after removing non-visible characters is dropped, and any item that is
                        // neither a string nor a Brep aborts the whole solve with an error and no
                        // outputs, even when earlier items converted.
                        if (GHUtils.convert(item, ref string_input))
                        {
                            string_input = Quadaria.Utilities.Utils.removeNonVisibleCharacters(string_input);
                            if (string_input != String.Empty)
                            {
                                model.dp.basic.visible_elem_ids.Add(string_input);
                            }
                        }
                        else if (item.CastTo(out brep_input))
                        {
                            brepList.Add(brep_input);
                        }
                        else
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                                              $"ModelView {da.Iteration}: Input plug 'Ids|Breps': " +
                                              $"could not convert values to strings or breps.");
                            return;
                        }
                    }
                }
                if (brepList.Count > 0)
                {
                    // An InsideBrep is built only when at least one Brep was given; otherwise
                    // inside_brep stays null. According to the input description, when both ids
                    // and Breps are given, only elements meeting both criteria are shown.
                    model.dp.basic.inside_brep = new InsideBrep(brepList, model);
                }
            }

            try
            {
                // Runs after the id and Brep filters are set, because it applies them; a
                // ModelException becomes an error message and produces no outputs.
                model.dp.setVisibility(model);
            }
            catch (Quadaria.Models.ModelException e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
                return;
            }

            // Quadaria model with (unscaled) real displacements for further use
            Quadaria.Models.Model model_displ = model.Clone();
            // model_displ is cloned before updateDeformation runs on model, so it keeps the real
            // displacements. When displacements are ready, its febmodel becomes a deepclone of
            // model's, and swigCMemOwn = true makes the managed wrapper own the native object,
            // following the usual SWIG convention, so the object is released together with that
            // wrapper.
            if (model_displ.displacementsReady())
            {
                model_displ.febmodel = (feb.Model)model.febmodel.deepclone();
                model_displ.febmodel.swigCMemOwn = true;

                // now model has scaled (unreal) deformation
                model.updateDeformation(model_displ);
            }

            List<PolyLine3> axes = new List<PolyLine3>();
            List<IMesh> meshes = new List<IMesh>();
            // Geometry is collected only when the Elements input is true, which is the default;
            // otherwise outputs 1 and 2 receive empty lists.
            if (_preferences.DisplayElements)
            {
                Quadaria.Models.ModelResult.CollectGeometry(model
                                                         , model.lc_super_model_results
                                                         , axes
                                                         , meshes);

                // When meshes exist and the INI flag allows it (default true), all meshes are
                // merged into one Mesh3 coloured with the INI shell colour, which defaults to
                // LightBlue, so output 1 then holds a single mesh.
                if (meshes.Any() && INIReader.Instance().asBool("weld_shell_meshes_for_output", true))
                {
                    Color shellsColor = INIReader.Instance().asColor("shell_cross_section_color", Color.LightBlue);
                    var shellsColorMesh = new Mesh3(meshes, shellsColor);
                    meshes = new List<IMesh> { shellsColorMesh };
                }
            }

            GH_Model defGHModel = new GH_Model(model);

            // The converted lists feed both the outputs and the bounding-box calculation, so both
            // see the same geometry.
            var dMeshes = ToGH.Values(meshes);
            var dAxes = ToGH.Values(axes);
            _boundingBox = GHUtils.GetGoundingBox(defGHModel, dMeshes, dAxes);

            // Preview is enabled only on the model at output 0; the model at output 3 is wrapped
            // without setting this flag.
            defGHModel.previewEnabled = true;
            da.SetData(0, defGHModel);
            da.SetDataList(1, dMeshes);
            da.SetDataList(2, dAxes);
            da.SetData(3, new GH_Model(model_displ));
        }

        // sets preview options for the 'model-view' stored in 'model'
        static void SetPreviewOptions(Model model, ComponentModelViewPreferences preferences)
        {
            // Copies preferences onto the model's basic display settings. forceScale is the
            // characteristic length divided by the largest absolute load; for example, a length of
            // 12 and a maximum load of 60 give 0.2, so a loads scale of 0.2 yields LoadScale 0.04
            // and a reaction scale of 1.0 yields ReactionScale 0.2. The supports, local-axes and
            // joint scales are passed on without forceScale.
            BasicDisplay basicDisplay = model.dp.basic;

            double forceScale = model.characteristicLength() / model.maxAbsLoad();
            basicDisplay.ForceScale = forceScale;
            basicDisplay.LoadScale = preferences.ScalingFactorLoads * forceScale;
            basicDisplay.ReactionScale = preferences.ScalingFactorReactions * forceScale;
            basicDisplay.SupportsScale = preferences.ScalingFactorSupports;
            basicDisplay.LocalAxesScale = preferences.ScalingFactorLocalAxes;
            basicDisplay.JointScale = preferences.ScalingFactorJoints;

            basicDisplay.DisplayLoadsValues = preferences.DisplayLoadsValues;

            // The reaction tag is only ever set to true here. When reactions are off or forces are
            // not ready, it keeps whatever value the model already had.
            if (preferences.DisplayReactions && model.forcesReady())
            {
                basicDisplay.DrawReactionForcesTag = true;
            }
            basicDisplay.DisplayEccentricities = preferences.DisplayEccentricities;

            basicDisplay.DisplayLocalAxes = preferences.DisplayLocalAxes;
            basicDisplay.DisplayElementsID = preferences.DisplayElementsIDs;
            basicDisplay.DisplayElementsTags = preferences.DisplayElementsTags;
            basicDisplay.DisplayCrossSectionsNames = preferences.DisplayCrossSectionsNames;
            basicDisplay.DisplayMaterialsNames = preferences.DisplayMaterialsNames;
            basicDisplay.DisplayNIIValues = preferences.DisplayNIIValues;
            basicDisplay.DisplayNodeTags = preferences.DisplayNodeTags;
            basicDisplay.DisplayLoads = preferences.DisplayLoads;
            basicDisplay.DisplayJoints = preferences.DisplayJoints;
            basicDisplay.DisplaySupports = preferences.DisplaySupports;

            basicDisplay.maxSectLength = preferences.MaxEvaluationPointsDistance;
            // The render range is built from the preferences' range, including the AsPercentage
            // mode chosen from input 21.
            basicDisplay.resRenderRange = new ResultsRenderLimits(preferences.ResultsRange);

            basicDisplay.structureColor = preferences.StructureColorType;
            // A disabled deformation display gives a scale of 0; when enabled, the scale is passed
            // as is, for example the default of 50.
            basicDisplay.DisplacementScale =
                preferences.DisplayDisplacements
                    ? preferences.ScalingFactorDisplacements
                    : 0;
        }

        /// <summary>
        /// Context menu handler that expands the value lists at inputs 21 and 31, then expires the
        /// solution so the component recomputes with the expanded lists.
        /// </summary>
        void ExpandValueLists(object sender, EventArgs e)
        {
            ValueListUtils.expandValueList(this, 21);
            ValueListUtils.expandValueList(this, 31);
            ExpireSolution(true);
        }

        /// <summary>
        /// Maps codes 0 to 3 onto StructureColorType; any other code leaves the current type
        /// unchanged, and SolveInstance checks the range before calling.
        /// </summary>
        void SetCroSecColor(int style)
        {
            if (style == 0)
            {
                _preferences.StructureColorType = StructureColorType.ColorNone;
            }
            else if (style == 1)
            {
                _preferences.StructureColorType = StructureColorType.ColorElements;
            }
            else if (style == 2)
            {
                _preferences.StructureColorType = StructureColorType.ColorCrossSection;
            }
            else if (style == 3)
            {
                _preferences.StructureColorType = StructureColorType.ColorMaterials;
            }
        }
    }
}
