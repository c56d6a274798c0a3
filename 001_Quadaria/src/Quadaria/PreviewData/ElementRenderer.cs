/*
 * Extension methods draw overlay geometry and text labels for model elements into an
 * IModelPreviewData sink, using the model, display settings and text properties carried by
 * RenderArg. The public methods either dispatch on the element's runtime type to private
 * overloads, where unmatched types draw nothing, or annotate the element's displaced midpoint for
 * the superposed results load case. Points along straight-line elements come from scaledState,
 * which is multiplied by DisplacementScale and projected through the display projector, so symbols
 * follow the deformed shape. Methods that read the finite element model return early when febmodel
 * is null or the element is hidden or inactive.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Models;
using Quadaria.Utilities;
using feb;
using Model = Quadaria.Models.Model;

namespace Quadaria.PreviewData
{
    public static class ElementRenderer
    {

        public static void DrawEccentricitiesSymbols(this ModelElement element, RenderArg renderArgs, IModelPreviewData previewData)
        {
            // Only straight-line elements carry an eccentricity symbol, so other element types are
            // ignored.
            if (element is ModelElementStraightLine eSline)
                DrawEccentricitiesSymbol(eSline, renderArgs, previewData);
        }

        public static void DrawLocalAxes(this ModelElement element, RenderArg renderArgs, IModelPreviewData previewData)
        {
            // Membranes get one axis triad per mesh triangle, and straight lines get one triad at
            // mid-length.
            if (element is ModelElementStraightLine eSline)
                DrawLocalAxes(eSline, renderArgs, previewData);
            else if(element is ModelMembrane eMemb)
                DrawLocalAxes(eMemb, renderArgs, previewData);
        }

        public static void DrawForcesExtremeValues(this ModelElement element, RenderArg renderArgs, IModelPreviewData previewData)
        {
            if (element is ModelElementStraightLine eStraightLine)
                DrawForcesExtremeValues(eStraightLine, renderArgs, previewData);
        }

        public static void DrawId(this ModelElement element, RenderArg renderArgs, IModelPreviewData previewData)
        {
            int textHeight = renderArgs.Props.ElemID_text_height;
            Color color = renderArgs.Props.ElemID_text_color;
            int offset = renderArgs.Props.ElemID_text_offset;

            Model context = renderArgs.Model;
            // The label sits at the displaced midpoint, and both trailing placement arguments are
            // zero, unlike the cross-section and material labels, which pass their offset in the
            // last slot.
            previewData.AddAnnotation(element.midpoint_disp(context, context.lc_super_model_results), element.id, color, textHeight, TextAlignment.MiddleJustified, 0, 0);
        }

        public static void DrawCrossSectionType(this ModelElement element, RenderArg renderArgs, IModelPreviewData previewData)
        {
            int textHeight = renderArgs.Props.Crosec_text_height;
            Color color = renderArgs.Props.Crosec_text_color;
            int offset = renderArgs.Props.Crosec_text_offset;

            Model context = renderArgs.Model;
            previewData.AddAnnotation(element.midpoint_disp(context, context.lc_super_model_results),
                element.crosec.name, color, textHeight, TextAlignment.MiddleJustified, 0, offset);
        }

        public static void DrawMaterialType(this ModelElement element, RenderArg renderArgs, IModelPreviewData previewData)
        {
            int textHeight = renderArgs.Props.Material_text_height;
            Color color = renderArgs.Props.Material_txt_color;
            int offset = renderArgs.Props.Material_text_offset;

            Model context = renderArgs.Model;
            // This dereferences crosec and its material without a check, so the element must have
            // both assigned.
            previewData.AddAnnotation(element.midpoint_disp(context, context.lc_super_model_results),
                element.crosec.material.name, color, textHeight, TextAlignment.MiddleJustified, 0, offset);
        }

        public static void DrawNiiNumber(this ModelElement element, RenderArg renderArgs, IModelPreviewData previewData)
        {
            // Only straight-line elements are labelled, and an nII of exactly 0.0 is treated as
            // nothing to show.
            if (!(element is ModelElementStraightLine eSline) || eSline.nII == 0.0)
                return;

            UnitConversion conv = UnitsConversionFactory.Conv().kN();
            int textHeight = renderArgs.Props.NII_text_height;
            Color color = renderArgs.Props.NII_text_color;
            int offset = renderArgs.Props.NII_text_offset;
            string formatter = renderArgs.Props.NII_text_number_fmt;

            string unit = conv.unitB;

            Model context = renderArgs.Model;
            // The format string receives the converted value as {0} and the unit text as {1}; for
            // example, a format of "{0:F1} {1}" places the number before the unit.
            string text = string.Format(formatter, conv.toUnit(eSline.nII), unit);
            previewData.AddAnnotation(eSline.midpoint_disp(context, context.lc_super_model_results),
                text, color, textHeight, TextAlignment.MiddleJustified, 0, offset);

        }


        private static void DrawEccentricitiesSymbol(ModelElementStraightLine e, RenderArg args, IModelPreviewData previewData)
        {
            // Hidden, inactive or non-eccentric elements draw no symbol.
            if (!e.hasEccent || !e.is_visible || !e.IsActive) return;
            if (args.Model.febmodel == null) return;

            Element feb_e = args.Model.febmodel.element (e.fe_id);
            // Element parameters 0 and the characteristic length select the start and end of the
            // element, matching the order of node_inds[0] and node_inds[1].
            List<double> lcs = new List<double>(2){0.0, feb_e.characteristicLength()};
            List<Point3> symbol_pnts = new List<Point3>(2);
            for (int i = 0; i < 2; ++i)
            {
                Point3 node_pos = args.Model.nodes[e.node_inds[i]].pos_disp;
                symbol_pnts.Add(node_pos);
                // The state on the element axis at this end is scaled and projected the same way
                // as the other renderers, so each cyan line joins the node to the eccentric axis
                // point.
                PointState endState = e.scaledState(feb_e, lcs[i], args.Model.lc_super_model_results, args.Model);
                endState.scaleDisp(args.Model.dp.basic.DisplacementScale);
                Point3 end = ToSynoRo.ToPoint3(endState.pos(args.Model.dp.basic.dispProjector.febProjector));
                previewData.AddLine(node_pos, end, Color.FromName("Cyan"), 1);
            }
            // Closing the symbol with a line between the two node positions gives two offset ticks
            // joined by a base line.
            previewData.AddLine(symbol_pnts[0], symbol_pnts[1], Color.FromName("Cyan"), 1);
        }

        private static void DrawLocalAxes(ModelMembrane membrane, RenderArg renderArgs, IModelPreviewData previewData)
        {

            // preconditions

            if (!membrane.is_visible || !membrane.IsActive) return;
            if (renderArgs.Model.febmodel == null) return;

            Color[] colors = { Color.FromName("Red"), Color.FromName("Green"), Color.FromName("Blue") };
            // The cast yields null for non-shell cross-sections, and the later null-conditional
            // access then hides layer-specific axes.
            CroSec_Shell shell = membrane.crosec as CroSec_Shell;
            ShellMesh triMesh = renderArgs.Model.febmodel.triMesh(membrane.fe_id);

            for(int i = 0; i < triMesh.numberOfElems(); i++)
            {
                bool display = true;
                CooSys coo;
                Point3 pos;
                // This returns the triangle's local system and its origin in displaced
                // coordinates.
                membrane.dispLocalCoordinateSystem(triMesh.elem(i), out coo, out pos, renderArgs.Model);

                // is only a specific local sys of a layer shown
                // not a sys with repect to the shell element cross section base plane
                if (renderArgs.Display.shell.layerInd >= 0)
                {
                    // Per-element cross-section data is indexed by the same triangle index i that
                    // is used for the mesh.
                    CroSec_Shell_ElemData shell_ed = shell?.elem_crosecs[i];
                    if (shell_ed != null && shell_ed.layers.Count > renderArgs.Display.shell.layerInd)
                    {
                        ShellLayer layer = shell_ed.layers[renderArgs.Display.shell.layerInd];
                        Vec3d zDir = coo.axis(2); // normal
                        Vector3 zVect = new Vector3(zDir);
                        // The origin moves along the normal to the chosen fiber; for example,
                        // eccent 0, height 0.2 and fiberPosition 1 give an offset of 0.1 along the
                        // normal.
                        pos.Add((layer.eccent + layer.height * 0.5 * renderArgs.Display.shell.fiberPosition) * zVect);
                        // The system is rotated by a vector whose only component is the layer
                        // direction on z.
                        coo = coo.rotated(new Vec3d(0,0,layer.direct));
                    }
                    else
                        display = false;
                }

                // display sys if display is true
                if (display)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        Vec3d ax = coo.axis(j);
                        // Colors follow axis order, so x is red, y is green and z is blue, and the
                        // length is the display scale.
                        ax.scale(renderArgs.Display.basic.LocalAxesScale);

                        if (renderArgs.Props.Coordinate_system_with_lines)
                        {
                            previewData.AddLine(pos, pos + ax.Convert(), colors[j], 1);
                        }
                        else
                        {
                            previewData.AddArrow(pos, pos + ax.Convert(), colors[j]);
                        }
                    }

                }


            }

        }

        private static void DrawLocalAxes(ModelElementStraightLine elementStraightLine, RenderArg renderArgs, IModelPreviewData previewData)
        {

            // preconditions

            if (!elementStraightLine.is_visible || !elementStraightLine.IsActive) return;
            if (renderArgs.Model.febmodel == null) return;

            // local coordinate system

            Element feb_e = renderArgs.Model.febmodel.element(elementStraightLine.fe_id);

            // display sys at the middle of the element
            double lc = elementStraightLine.elementLength(feb_e) * 0.5;
            PointState pos = elementStraightLine.scaledState(feb_e, lc, renderArgs.Model.lc_super_model_results, renderArgs.Model);
            pos.scaleDisp(renderArgs.Model.dp.basic.DisplacementScale);
            Point3 p = ToSynoRo.ToPoint3(pos.pos(renderArgs.Model.dp.basic.dispProjector.febProjector));

            Color[] colors = { Color.FromName("Red"), Color.FromName("Green"), Color.FromName("Blue") };

            // The local axes are evaluated from the same state, so they follow the deformed
            // orientation at mid-length.
            Vector3[] vecs = elementStraightLine.localCoSys(pos);

            for (int i = 0; i < 3; ++i)
            {
                if (renderArgs.Props.Coordinate_system_with_lines)
                    previewData.AddLine(p, p + vecs[i] * renderArgs.Display.basic.LocalAxesScale, colors[i], 1);
                else
                    previewData.AddArrow(p, p + vecs[i] * renderArgs.Display.basic.LocalAxesScale, colors[i]);
            }
        }

        private static void DrawForcesExtremeValues(ModelElementStraightLine elementStraightLine, RenderArg renderArgs, IModelPreviewData previewData)
        {
            // axis of the local coordinate system and sign used for each resultant index
            int[] resultAxis = {2, 1, 2, 2, 2, 1};
            double[] resultFac = {1, 1, 1, 1, 1, -1};

            // global state
            Model model = renderArgs.Model;

            // prepare cross-section locations on the element
            List<double> locs = elementStraightLine.GetCrossSectionsPositions(model);

            // get 1d states for displaying min and max values
            Element1DStatesCollection statesCollection = elementStraightLine.GetElementStates(model, model.lc_super_model_results, locs, true);

            // in a loop throw and filter only visible beam dof results. Then, get states with max results out of generated tuples. Finally, show annotation with results, using scales from preview args
            foreach (BeamDofs dof in ((BeamDofs[]) Enum.GetValues(typeof(BeamDofs))).Where(dof => renderArgs.Display.beam.displayCroSecForces[(int) dof]))
                ShowDof(GetExtremeTuples(dof), (int) dof, previewData);

            # region Local function utils

            // returns a 2 element array of tuples of state with maximum and minimum result value
            // it will fail if the collection is empty.
            // It won't fail when collection has a 1 element.
            IEnumerable<(Element1DState state, double result)> GetExtremeTuples(BeamDofs dof)
            {
                // initiate the result trackers with double infinity
                var maxTuple = (state: (Element1DState) null, result: double.NegativeInfinity);
                var minTuple = (state: (Element1DState) null, result: double.PositiveInfinity);

                // accumulate the max/min tuples with values from 1d states collection
                foreach ((Element1DState state, double result) in statesCollection.Select(state => (state: state, result: state.GetForce(dof))))
                {
                    // A strict comparison keeps the first state among equal maxima, while the <=
                    // below keeps the last state among equal minima.
                    if (result > maxTuple.result)
                    {
                        maxTuple.result = result;
                        maxTuple.state = state;
                    }

                    if (result <= minTuple.result)
                    {
                        minTuple.result = result;
                        minTuple.state = state;
                    }
                }

                // when all results are zero, take the last state in the collection
                if (maxTuple.result == 0 && minTuple.result == 0)
                {
                    maxTuple.state = statesCollection.Last();
                }

                return new[] {maxTuple, minTuple};
            }

            // for each tuple in the collection show the result with string.format
            void ShowDof(IEnumerable<(Element1DState state, double result)> extremeTuples, int dof, IModelPreviewData extremePreviewData)
            {
                foreach ((Element1DState state, double result) in extremeTuples)
                {
                    Point3 resultPos = state.BasePoint;

                    // Forces and moments use separate display scales so that each matches its
                    // drawn diagram.
                    if (dof < 3)
                    {
                        // The label is pushed off the base point along the chosen local axis; for
                        // example, a result of 10 with scale 0.1 and sign 1 moves it 1 unit along
                        // Coosys[2].
                        resultPos.Add(renderArgs.Display.beam.croSecForcesScalekN * resultFac[dof] * (result * state.Coosys[resultAxis[dof]]));
                    }
                    else
                    {
                        resultPos.Add(renderArgs.Display.beam.croSecForcesScalekNm * resultFac[dof] * (result * state.Coosys[resultAxis[dof]]));
                    }

                    // The text uses the per-dof unit conversion, and the label offset goes in the
                    // sixth argument, not the last.
                    extremePreviewData.AddAnnotation(resultPos,
                    string.Format(renderArgs.Props.Crosec_force_number_fmt,
                                       renderArgs.Display.beam.DisplayCroSecForcesConversion[dof].toUnit(result)),
                                       renderArgs.Props.Crosec_force_text_color,
                                       renderArgs.Props.Crosec_force_text_height,
                                       TextAlignment.MiddleJustified, renderArgs.Props.Crosec_force_text_offset, 0);
                }
            }

            # endregion
        }
    }
}
