/*
 * A Grasshopper component that takes an assembled model and optional filter lists, and keeps the
 * model's active elements that pass every filter given. A filter with an empty list is skipped, so
 * the filters combine as an 'and'. The filters are lazy LINQ stages that only run when the final
 * loop enumerates them. Each surviving element becomes a builder element with a point-based
 * position, and beams also get buckling length estimates from the model's finite element data. The
 * model itself is passed through to the first output. The element-type input is bound to a value
 * list that is refreshed before each solve and can be expanded from the context menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Quadaria.GHopper.CrossSections;
using Quadaria.GHopper.Elements;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Utilities;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Utilities;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using Quadaria.Models;

namespace Quadaria.GHopper.Models {
    public class ComponentElementSelect : GH_Component {
        private static readonly string default_id = string.Empty;  
        /// <summary>
        /// The labels for the value list on input 6. Their order matches the integer codes that
        /// SolveInstance switches on: 0 truss, 1 beam, 2 membrane, and anything else shell.
        /// </summary>
        private readonly List<string> _elementTypes = new List<string>() { "Truss", "Beam", "Membrane", "Shell" };

        public ComponentElementSelect()
          : base("Select Elements (CyveBex)" , "SelectElems",
                "Select elements based on given criteria.",
                CategoryName.name(),
                SubCategoryName.model()) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        /// <summary>
        /// Grasshopper identifies the component by this Guid in saved definitions, so changing it
        /// stops existing files from finding the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("03E16041-BEC0-49C1-8801-63E490CEA49A");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ElementSelect;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            // Here the conversion only supplies the unit text in the length-interval description;
            // SolveInstance uses the same conversion to bring interval bounds into base units.
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            UnitConversion lUC = ucf.m();
            pManager.AddParameter(new Param_Model(), 
                                  "Model",
                                  "Model", 
                                  "Assembled Model", 
                                  GH_ParamAccess.item);
            pManager.AddTextParameter("Element Identifiers",
                                      "ElemIds",
                                      "Identifiers of the elements to be selected. There is an 'and'-relation in place with respect to the other criteria",
                                      GH_ParamAccess.list);
            // Inputs 1 to 6 are optional; when one is left empty its list stays empty and
            // SolveInstance skips that criterion.
            pManager[1].Optional = true;
            pManager.AddColourParameter("Colors",
                                        "Colors",
                                        "Colors of the elements to be selected. There is an 'and'-relation in place with respect to the other criteria",
                                        GH_ParamAccess.list);
            pManager[2].Optional = true;
            pManager.AddParameter(new Param_CrossSection(),
                                  "Cross sections",
                                  "CroSecs",
                                  "Cross sections of the elements to be selected. There is an 'and'-relation in place with respect to the other criteria",
                                  GH_ParamAccess.list);
            pManager[3].Optional = true;
            pManager.AddParameter(new Materials.Param_FemMaterial(),
                                  "Materials",
                                  "Materials",
                                  "Materials of the elements to be selected. There is an 'and'-relation in place with respect to the other criteria",
                                  GH_ParamAccess.list);
            pManager[4].Optional = true;
            pManager.AddIntervalParameter("Length intervals",
                                          "LenInter",
                                          "Length intervals "+lUC.unitB + " of the elements to be selected. There is an 'and'-relation in place with respect to the other criteria",
                                          GH_ParamAccess.list);
            pManager[5].Optional = true;
            // Any integer outside 0..2 selects shells, so for example 3, 7 or -1 all mean shells.
            pManager.AddIntegerParameter("Element Types",
                                         "ElemTypes",
                                          "Types of elements to be selected: 0..Trusses, 1..Beams, 2..Membranes, otherwise..Shells. "
                                         +"There is an 'and'-relation in place with respect to the other criteria",
                                         GH_ParamAccess.list);
            pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddParameter(new Param_Model(), 
                                  "Model", 
                                  "Model",
                                  "Model",
                                  GH_ParamAccess.item);
            pManager.AddParameter(new Param_Element(), 
                                  "Elements", 
                                  "Elems", 
                                  "Selected elements.", 
                                  GH_ParamAccess.list);
        }

        protected override void BeforeSolveInstance() {
            // Index 6 is the ElemTypes input; this runs before every solve, so a value list wired
            // to that input is kept in step with _elementTypes.
            ValueListUtils.updateValueLists(this,6,_elementTypes,null,GH_ValueListMode.DropDown);
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) {
            base.AppendAdditionalComponentMenuItems(menu);
            // Adds a context-menu entry that turns the element-type value list into a check list,
            // so several types can be picked at once.
            Menu_AppendItem(menu, "Expand ValueLists", ExpandValueLists);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            UnitsConversionFactory ucf = UnitsConversionFactory.Conv();
            UnitConversion lUC = ucf.m();
            // input variables
            GH_Model gh_model = null;
            List<GH_String> present_ids = new List<GH_String>();
            List<GH_Colour> present_colours = new List<GH_Colour>();
            List<GH_CrossSection> present_crosecs = new List<GH_CrossSection>();
            List<GH_FemMaterial> present_materials = new List<GH_FemMaterial>();
            List<GH_Interval> present_length_intervals = new List<GH_Interval>();
            List<GH_Integer> present_types = new List<GH_Integer>();
            // input retrieval
            DA.GetData(0, ref gh_model);
            // Without a model the method returns early and sets no outputs.
            if (gh_model == null) return;
            Model model = gh_model.Value;
            DA.GetDataList(1, present_ids);
            DA.GetDataList(2, present_colours);
            DA.GetDataList(3, present_crosecs);
            DA.GetDataList(4, present_materials);
            DA.GetDataList(5, present_length_intervals);
            // Interval bounds are converted to base units here, so ElemLengthInIntervals can
            // compare them with element lengths without further conversion.
            List<Tuple<double, double>> intervals = present_length_intervals.Select(i => new Tuple<double, double>(lUC.toBase(i.Value.Min), lUC.toBase(i.Value.Max))).ToList();
            DA.GetDataList(6, present_types);
            // determine element types
            List<Type> sel_types = new List<Type>();
            // Repeated codes just add the same Type twice; the Contains test in the type filter is
            // not affected by the duplicates.
            foreach (var t in present_types) {
                switch (t.Value) {
                    case 0:
                        sel_types.Add(typeof(Quadaria.Elements.ModelTruss));
                        break;
                    case 1:
                        sel_types.Add(typeof(Quadaria.Elements.ModelBeam));
                        break;
                    case 2:
                        sel_types.Add(typeof(Quadaria.Elements.ModelMembrane));
                        break;
                    // The default branch catches every value other than 0, 1 and 2.
                    default:
                        sel_types.Add(typeof(Quadaria.Elements.ModelShell));
                        break;
                }
            }
			// select elements based on selection criteria
			IEnumerable<Quadaria.Elements.ModelElement> selected_by_id = model.Elements(present_ids.Values())
				.Where(e => e.IsActive);
			// The filter chain starts from the active elements matched by the given identifiers.
			// Each later stage filters only when its input list is non-empty and otherwise passes
			// the previous stage through unchanged. An element must carry a colour to pass the
			// colour filter.
			IEnumerable<Quadaria.Elements.ModelElement> selected_by_color = present_colours.Count == 0 ? selected_by_id
				: selected_by_id.Where(e => e.color.HasValue && present_colours.Values().Contains(e.color.Value));
			IEnumerable<Quadaria.Elements.ModelElement> selected_by_crosec = present_crosecs.Count == 0 ? selected_by_color
				: selected_by_color.Where(e => present_crosecs.Values().Contains(e.crosec));
			// The material is read from the element's cross section, not from the element itself.
			IEnumerable<Quadaria.Elements.ModelElement> selected_by_material = present_materials.Count == 0 ? selected_by_crosec
				: selected_by_crosec.Where(e => present_materials.Values().Contains(e.crosec.material));
			// An element passes if its length falls inside at least one of the converted
			// intervals.
			IEnumerable<Quadaria.Elements.ModelElement> selected_by_length = present_length_intervals.Count == 0 ? selected_by_material
				: selected_by_material.Where(e => ElemLengthInIntervals(e, model.nodes, intervals));
			// GetType compares exact runtime types, so an instance of a subclass of ModelBeam
			// would not match code 1.
			IEnumerable<Quadaria.Elements.ModelElement> selected_by_type = sel_types.Count == 0 ? selected_by_length
				: selected_by_length.Where(e => sel_types.Contains(e.GetType()));
            // data processing
            List <Quadaria.Elements.BuilderElement> new_builder_elems = new List<Quadaria.Elements.BuilderElement>();
            MessageLogger fem_logger = new MessageLogger();
            // The buckling lengths are built once from the model's finite element data and then
            // queried by each beam's fe_id inside the loop.
            feb.BucklingLength bkl = new feb.BucklingLength(model.febmodel);
            // Enumerating selected_by_type is what actually runs all the deferred filters above.
            foreach (Quadaria.Elements.ModelElement selected_elem in selected_by_type) {
                Quadaria.Elements.BuilderElement b = selected_elem.clonedBuilderElement();
                // The position is rewritten as an explicit point-based position resolved against
                // the model's node list. Any messages from that step go into fem_logger.
                b.Pos = new Quadaria.Elements.BuilderElementPositionByPoints(b.Pos.Points(model.nodes, fem_logger));
                if (b is Quadaria.Elements.BuilderBeam beam) {
                    // Estimates are set for the y, z and lateral-torsional buckling directions,
                    // each taken from the corresponding query on the same element id.
                    beam.BucklingLength_SetEstimate(Quadaria.Elements.BuilderElementStraightLine.BucklingDir.y, bkl.bklLengthY(selected_elem.fe_id));
                    beam.BucklingLength_SetEstimate(Quadaria.Elements.BuilderElementStraightLine.BucklingDir.z, bkl.bklLengthZ(selected_elem.fe_id));
                    beam.BucklingLength_SetEstimate(Quadaria.Elements.BuilderElementStraightLine.BucklingDir.lt, bkl.bklLengthLT(selected_elem.fe_id));
                    new_builder_elems.Add(beam);
                } else  if (b is Quadaria.Elements.BuilderShell shell) {
                    new_builder_elems.Add(shell);
                }
            }
            // outputs
            DA.SetData(0, new GH_Model(model));
            // Each builder element is wrapped in GH_Element for the list output.
            DA.SetDataList(1, new_builder_elems.Select(e => new GH_Element(e)));
        }

        private void ExpandValueLists(object sender, EventArgs e) {
            // Converts the input-6 value list to check-list mode with the same labels, then
            // expires the solution so the new selection is recomputed at once.
            ValueListUtils.expandValueList(this, 6, GH_ValueListMode.CheckList, _elementTypes);
            this.ExpireSolution(true);
        }

        private bool ElemLengthInIntervals(
            Quadaria.Elements.ModelElement elem, 
            List<Quadaria.Nodes.Node> nodes, 
            List<Tuple<double,double>> intervals) {
            double elem_len = elem.characteristic_length(nodes);
            // Each interval is half-open: a lower bound of 5 and an upper bound of 10 accept a
            // length of 5 but not 10. With the intervals 0 to 5 and 5 to 10, a length of 5 matches
            // only the second, and Any still returns true.
            return intervals.Any(i => elem_len >= i.Item1 && elem_len < i.Item2);
        }
    }
}
