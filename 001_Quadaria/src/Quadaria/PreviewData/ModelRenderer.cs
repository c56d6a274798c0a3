/*
 * Draws analysis previews of a structural model. RenderArg bundles the model, its display options
 * and a RenderSettings, and RenderSettings reads text sizes, offsets, colors and number formats
 * from the INIReader singleton when it is constructed. Each static ModelRenderer method walks one
 * part of the model (supports, reaction forces, principal directions, loads, labels) and pushes
 * lines, arrows, circles and annotations into an IModelPreviewData. Most of these walks run in
 * Parallel.ForEach, so the sink's Add methods are called from several threads at once. Result
 * values and load-case filtering come from model.lc_super_model_results, and displaced node
 * positions (pos_disp) serve as drawing anchors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Joints;
using Quadaria.Loads;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Supports;
using Quadaria.Utilities;
using System.Threading.Tasks;

namespace Quadaria.PreviewData
{
    /// <summary>
    /// Read-only bundle handed to every draw routine. Display supplies scales and flags, and Props
    /// supplies the text settings.
    /// </summary>
    public sealed class RenderArg
    {
        public RenderArg(Model model, ModelDisplay display, RenderSettings settings)
        {
            Model = model;
            Display = display;
            Props = settings;
        }

        /// <summary>
        /// Takes the display options from model.dp. That field is read before the main constructor
        /// runs, so a null model throws NullReferenceException here.
        /// </summary>
        public RenderArg(Model model, RenderSettings settings) : this(
            model, 
            model.dp, 
            settings)
        {}

        public Model Model { get; }
        public ModelDisplay Display { get; }
        public RenderSettings Props { get; }
    }

    public sealed class RenderSettings
    {
        /// <summary>
        /// Every value is read once, when the instance is constructed, and the properties are
        /// get-only. A changed INI setting therefore shows up only in a new RenderSettings
        /// instance.
        /// </summary>
        public RenderSettings()
        {
            // annotations
            Annotation_offset = INIReader.Instance().asInt("annotation_offset", 20);

            // These are composite format strings for string.Format. With "{0:f}", a value of
            // 12.3456 prints as 12.35 under a culture with two default decimals.
            Reaction_number_fmt = INIReader.Instance().asString("reaction_number_fmt", "{0:f}");
            Load_number_fmt = INIReader.Instance().asString("load_number_fmt", "{0:f}");


            // node text
            Node_text_height = INIReader.Instance().asInt("node_text_height", 20);
            Node_text_offset = INIReader.Instance().asInt("node_text_offset", 20);
            Node_text_color = INIReader.Instance().asColor("node_text_color", Color.FromName("Black"));

            // elem id text
            ElemID_text_height = INIReader.Instance().asInt("elemID_text_height", 20);
            ElemID_text_offset = INIReader.Instance().asInt("elemID_text_offset", 20);
            ElemID_text_color = INIReader.Instance().asColor("elemID_text_color", Color.FromName("Black"));

            // crosec text
            Crosec_text_height = INIReader.Instance().asInt("crosec_text_height", 20);
            Crosec_text_offset = INIReader.Instance().asInt("crosec_text_offset", -20);
            Crosec_text_color = INIReader.Instance().asColor("crosec_text_color", Color.FromName("Black"));

            // material text
            Material_text_height = INIReader.Instance().asInt("material_text_height", 20);
            Material_text_offset = INIReader.Instance().asInt("material_text_offset", -20);
            Material_txt_color = INIReader.Instance().asColor("material_text_color", Color.FromName("Black"));

            // nii text
            NII_text_height = INIReader.Instance().asInt("NII_text_height", 20);
            NII_text_offset = INIReader.Instance().asInt("NII_text_offset", -20);
            NII_text_color = INIReader.Instance().asColor("NII_text_color", Color.FromName("Black"));
            // This format has two placeholders, so callers must supply two arguments. Passing only
            // one makes string.Format throw FormatException.
            NII_text_number_fmt = INIReader.Instance().asString("NII_number_fmt", "NII={0:f} {1}");

            // Crossec Force text
            Crosec_force_text_height = INIReader.Instance().asInt("crosec_force_text_height", 20);
            Crosec_force_text_offset = INIReader.Instance().asInt("crosec_force_text_offset", 20);
            Crosec_force_text_color = INIReader.Instance().asColor("crosec_force_text_color", Color.FromName("Black"));
            Crosec_force_number_fmt = INIReader.Instance().asString("crosec_force_number_fmt", "{0:f}");


            // local axis
            Coordinate_system_with_lines = INIReader.Instance().asBool("Coordinate_System_With_Lines", true);
        }

        public int Annotation_offset { get; }

        public string Reaction_number_fmt { get; }

        public string Load_number_fmt { get; }

        public int Node_text_height { get; }

	    public int Node_text_offset { get; }

	    public Color Node_text_color { get; }

	    public int ElemID_text_height { get; }

	    public int ElemID_text_offset { get; }

	    public Color ElemID_text_color { get; }

	    public int Crosec_text_height { get; }

	    public int Crosec_text_offset { get; }

	    public Color Crosec_text_color { get; }

	    public int Material_text_height { get; }

	    public int Material_text_offset { get; }

	    public Color Material_txt_color { get; }

	    public int NII_text_height { get; }

	    public int NII_text_offset { get; }

	    public Color NII_text_color { get; }

	    public string NII_text_number_fmt { get; }

	    public int Crosec_force_text_height { get; }

	    public int Crosec_force_text_offset { get; }

	    public Color Crosec_force_text_color { get; }

	    public string Crosec_force_number_fmt { get; }

	    public bool Coordinate_system_with_lines { get; }
    }

	public static class ModelRenderer
	{
	    /// <summary>
	    /// Only supports whose node is visible are drawn. Each one gets a local frame at the
	    /// displaced node position, built from the support's own axes. Condition[0..2] are
	    /// translational restraints and Condition[3..5] rotational ones, so Condition must hold at
	    /// least six entries.
	    /// </summary>
	    public static void DrawSupports(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        double supportScale = renderArgs.Display.basic.SupportsScale;

	        Color translationalSupportsColor = Color.FromName("Green");
	        Color rotationalSupportsColor = Color.FromName("Purple");

	        var nodes = model.nodes;
	        Parallel.ForEach(
	            model.supports.Where(support => nodes[support.node_ind].is_visible),
	            support =>
	            {
	                CoordinateSystem3 coordinateSystem = new CoordinateSystem3(nodes[support.node_ind].pos_disp,
	                    support.local_coosys.XAxis, support.local_coosys.YAxis, support.local_coosys.ZAxis);

	                for (int i = 0; i < 3; i++)
	                {
	                    if (support.Condition[i])
	                    {
	                        Point3 start = coordinateSystem.Origin;
	                        // The arrow runs from the node along local axis i. With supportScale
	                        // 0.5 it is 1.5 units long, drawn as a green line of width 3 with an
	                        // arrowhead.
	                        Point3 end = coordinateSystem.Origin + 3.0 * supportScale * coordinateSystem.GetAxis(i);

	                        previewData.AddLine(start, end, translationalSupportsColor, 3);
	                        previewData.AddArrow(start, end, translationalSupportsColor);
	                    }
	                }

	                for (int i = 0; i < 3; i++)
	                {
	                    if (support.Condition[i + 3])
	                    {
	                        // The plane is built from a point 2 times the scale along axis i and
	                        // from axis i itself. With scale 0.5, the purple circle of size 0.5
	                        // sits 1.0 unit out along that axis.
	                        Plane3 plane = new Plane3(coordinateSystem.Origin + 2.0 * supportScale * coordinateSystem.GetAxis(i), coordinateSystem.GetAxis(i));

	                        previewData.AddCircle(plane, supportScale, rotationalSupportsColor, 2);
	                    }
	                }
	            });
	    }

        /// <summary>
        /// Runs over all supports, including those on hidden nodes. Local reaction vectors come
        /// from the superposed results. They are multiplied by the factor that the unit converter
        /// returns for 1.0 kN (translations) or 1.0 kNm (rotations).
        /// </summary>
        public static void DrawReactionForces(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        double forceScale = renderArgs.Display.basic.ReactionScale;

	        Color translationalForcesColor = Color.FromName("Green");
	        Color rotationalForcesColor = Color.FromName("Purple");

	        Parallel.ForEach(model.supports, support =>
	        {
	            var coordinateSystem = new CoordinateSystem3(model.nodes[support.node_ind].pos_disp,
	                support.local_coosys.XAxis, support.local_coosys.YAxis, support.local_coosys.ZAxis);

	            Vector3 translationalForces =
	                support.transReactForceLocal(model, model.lc_super_model_results) * UnitsConversionFactory.Conv().kN()
	                    .toUnit(1.0);

	            Vector3 rotationalForces =
	                support.rotReactForceLocal(model, model.lc_super_model_results) * UnitsConversionFactory.Conv().kNm()
	                    .toUnit(1.0);

	            drawForces(translationalForces, translationalForcesColor);
	            drawForces(rotationalForces, rotationalForcesColor);

	            // Local function that captures this support's frame, so the two colors share the
	            // same arrow logic.
	            void drawForces(Vector3 forces, Color forcesColor)
	            {
	                for (int i = 0; i < 3; i++)
	                {
			
                        // Only components that are exactly zero are skipped, so tiny numerical
                        // residues still get an arrow.
                        if (forces[i] != 0.0)
	                    {
	                        // The arrow always ends at the node. Its tail sits forceScale times
	                        // the value back along the axis. For example, Fx = 10 with scale 0.1
	                        // puts the tail 1 unit on the negative X side, while a negative value
	                        // puts it on the positive side.
	                        Point3 start = coordinateSystem.Origin - forceScale * forces[i] * coordinateSystem.GetAxis(i);

	                        previewData.AddArrow(start, coordinateSystem.Origin, forcesColor);

	                        if (renderArgs.Display.basic.DrawReactionForcesTag)
	                        {
	                            // The label sits at the arrow tail. Its height (20) and offset
	                            // (20, 0) are literals here rather than values from
	                            // RenderSettings.
	                            previewData.AddAnnotation(
	                                start, 
	                                string.Format(renderArgs.Props.Reaction_number_fmt, forces[i]),
	                                forcesColor,
	                                20,
	                                TextAlignment.MiddleJustified,
	                                20, 
	                                0);
	                        }
	                    }
	                }
	            }
	        });
	    }

	    /// <summary>
	    /// Layer index and fiber position come from the model's shell display settings. The last
	    /// two flags (false, true) ask CollectPrincStress for stresses, and the strain variant
	    /// passes them swapped.
	    /// </summary>
	    public static void DrawPrincipalStressesDirectionsForElement2D(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        LCSuperPosition results = model.lc_super_model_results;
	        int layerIndex = model.dp.shell.layerInd;
	        double position = model.dp.shell.fiberPosition;
	        double vectorsScale = renderArgs.Display.basic.LocalAxesScale;

	        ModelResult.CollectPrincStress(model, results,
	            layerIndex,
	            out IList<Point3> positions,
	            out IList<Vector3> majorDirections,
	            out IList<Vector3> minorDirections,
	            out IList<double> strainsOrStresses,
	            out _,
	            position,
	            false,
	            true);

	        if (!positions.Any())
	            return;

            // The direction lists are indexed by the position index, so they must be at least as
            // long as positions. Major directions are drawn in red and minor in green, each scaled
            // by LocalAxesScale.
            for (int i = 0; i < positions.Count; i++)
	        {
	            previewData.AddArrow(positions[i], positions[i] + majorDirections[i] * vectorsScale, Color.FromName("Red"));
		        previewData.AddArrow(positions[i], positions[i] + minorDirections[i] * vectorsScale, Color.FromName("Green"));
	        }
	    }

	    /// <summary>
	    /// Identical to the stress variant except that the flags are (true, false).
	    /// </summary>
	    public static void DrawPrincipalStrainsDirectionsForElement2D(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
		    LCSuperPosition results = model.lc_super_model_results;
		    int layerIndex = model.dp.shell.layerInd;
		    double position = model.dp.shell.fiberPosition;
		    double vectorsScale = renderArgs.Display.basic.LocalAxesScale;

		    ModelResult.CollectPrincStress(model, results,
			    layerIndex,
			    out IList<Point3> positions,
			    out IList<Vector3> majorDirections,
			    out IList<Vector3> minorDirections,
			    out IList<double> strainsOrStresses,
			    out _,
			    position,
			    true,
			    false);

		    if (!positions.Any())
			    return;

            for (int i = 0; i < positions.Count; i++)
		    {
			    previewData.AddArrow(positions[i], positions[i] + majorDirections[i] * vectorsScale, Color.FromName("Red"));
			    previewData.AddArrow(positions[i], positions[i] + minorDirections[i] * vectorsScale, Color.FromName("Green"));
		    }
	    }

        /// <summary>
        /// Runs sequentially over membrane elements only, without a visibility or activity filter.
        /// </summary>
        public static void DrawSurfacesLocalAxes(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        foreach (var surface in model.elems.OfType<ModelMembrane>())
	            surface.DrawLocalAxes(renderArgs, previewData);
	    }

	    /// <summary>
	    /// Only elements that are both visible and active draw their extreme force values.
	    /// </summary>
	    public static void DisplayCrossSectionForceNumbers(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        Parallel.ForEach(model.elems.Where(elem => elem.is_visible && elem.IsActive),
	            elem => elem.DrawForcesExtremeValues(renderArgs, previewData));
	    }

	    /// <summary>
	    /// All elements are passed on with no visibility filter, leaving the decision to each
	    /// element.
	    /// </summary>
	    public static void DrawEccentricitiesSymbols(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        Parallel.ForEach(model.elems, elem => elem.DrawEccentricitiesSymbols(renderArgs, previewData));
	    }

        /// <summary>
        /// Parallel.ForEach blocks until it finishes, so element joints are all drawn before the
        /// JointLine pass begins.
        /// </summary>
        public static void DrawJoints(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        Parallel.ForEach(model.elems, elem => elem.DrawElementJoints(renderArgs, previewData));

	        Parallel.ForEach(model.joints.OfType<JointLine>(), jointLine => jointLine.DrawJoint(renderArgs, previewData));
	    }

	    /// <summary>
	    /// One LoadRenderer is shared by all four passes. Gravity, point loads and point masses
	    /// pass a null element, while element loads pass their owning element. A gravity or point
	    /// load is drawn when its LcName is a key of the superposition factors or when
	    /// id_stands_for_all accepts it. Point masses are not filtered by load case.
	    /// </summary>
	    public static void DrawLoads(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        LoadRenderer loadRenderer = new LoadRenderer(previewData);

	        // draw Gravity loads
	        foreach (GravityLoad gravity in model.gravities.Values.Where(gravity =>
		        model.lc_super_model_results.factors.ContainsKey(gravity.LcName) ||
		        LCCombiCollector.id_stands_for_all(gravity.LcName)))
	        {
		        loadRenderer.AddPreviewData(gravity, new Tuple<RenderArg, ModelElement>(renderArgs, null));
	        }


	        // draw concentrated loads
	        Parallel.ForEach(model.ploads.Where(p => renderArgs.Model.lc_super_model_results.factors.ContainsKey(p.LcName) ||
	                                                 LCCombiCollector.id_stands_for_all(p.LcName)),
		        (load) =>
		        {
			        loadRenderer.AddPreviewData(load, new Tuple<RenderArg, ModelElement>(renderArgs, null));
		        });

           
	        // draw point masses
	        Parallel.ForEach(model.pmass, 
		        (mass) =>
		        {
			        loadRenderer.AddPreviewData(mass, new Tuple<RenderArg, ModelElement>(renderArgs, null));
		        });

	        // draw element loads
	        Parallel.ForEach(model.elems.Where(element => element.is_visible && element.IsActive),
		        (element) =>
		        {
			        // Element loads are filtered only by the factors keys; id_stands_for_all is
			        // not consulted in this pass.
			        foreach (var load in element.Elem_loads.Where(load => renderArgs.Model.lc_super_model_results.factors.ContainsKey(load.LcName)))
			        {
				        loadRenderer.AddPreviewData(load, new Tuple<RenderArg, ModelElement>(renderArgs, element));
			        }

		        });
	    }

	    public static void DrawElementsLocalAxes(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        Parallel.ForEach(model.elems.Where(element => element.is_visible && element.IsActive),
	            elem => elem.DrawLocalAxes(renderArgs, previewData));
	    }

	    /// <summary>
	    /// Each label shows the node's index at its displaced position. The configured offset is
	    /// passed as the last annotation argument.
	    /// </summary>
	    public static void DrawNodesIndices(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        // create params for 'for' loop
	        var drawingHeight = renderArgs.Props.Node_text_height;
	        var color = renderArgs.Props.Node_text_color;
	        var offsetX = renderArgs.Props.Node_text_offset;

	        Parallel.ForEach(model.nodes.Where(node => node.is_visible), node =>
	        {
	            if (node.is_visible)
	                previewData.AddAnnotation(
	                    node.pos_disp,
	                    node.ind.ToString(),
	                    color,
	                    drawingHeight, 
	                    TextAlignment.MiddleJustified, 
	                    0.0,
	                    offsetX);
	        });
	    }

	    /// <summary>
	    /// Each label is anchored at the element midpoint, computed by midpoint_disp from the
	    /// current superposed results.
	    /// </summary>
	    public static void DrawElementsIndices(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        // create params for 'for' loop
		    var height = renderArgs.Props.ElemID_text_height;
		    var color = renderArgs.Props.ElemID_text_color;
	        var offsetX = renderArgs.Props.ElemID_text_offset;

		    Parallel.ForEach(model.elems.Where(element => element.is_visible && element.IsActive), elem =>
		    {
				if (elem.is_visible) 
					previewData.AddAnnotation(
                        elem.midpoint_disp(model, model.lc_super_model_results), 
                        elem.ind.ToString(), 
                        color, 
                        height,
                        TextAlignment.MiddleJustified,
                        0.0,
                        offsetX);
		    });
	    }

	    /// <summary>
	    /// An id equal to string.Empty is skipped. A null id still passes this check, because null
	    /// != string.Empty evaluates to true.
	    /// </summary>
	    public static void DrawElementsIDs(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        Parallel.ForEach(model.elems.Where(element => element.is_visible && element.id != string.Empty),
	            element => { element.DrawId(renderArgs, previewData); });
	    }


	    public static void DrawElementCrossSectionsNames(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        // The filter reads element.crosec.name, so every element needs a non-null
	        // cross-section or the enumeration throws NullReferenceException.
	        Parallel.ForEach(model.elems.Where(element => element.is_visible && element.crosec.name != string.Empty),
	            element => { element.DrawCrossSectionType(renderArgs, previewData); });
	    }

		public static void DrawElementsMaterialNames(Model model, RenderArg renderArgs, IModelPreviewData previewData)
		{
			// The filter reads the material through crosec, so both crosec and crosec.material
			// must be non-null.
			Parallel.ForEach(model.elems.Where(element => element.is_visible && element.crosec.material.name != string.Empty),
				element => { element.DrawMaterialType(renderArgs, previewData); });
		}

        /// <summary>
        /// Only visibility is checked here, so inactive elements still draw their NII numbers.
        /// </summary>
        public static void DrawElementNiiNumber(Model model, RenderArg renderArgs, IModelPreviewData previewData)
	    {
	        Parallel.ForEach(model.elems.Where(element => element.is_visible), 
	            element => { element.DrawNiiNumber(renderArgs, previewData); }
			    );
	    }

    }
}
