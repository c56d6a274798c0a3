/*
 * Converts loads of a structural model into preview geometry: arrows, lines, polylines, spheres,
 * arcs and text annotations added to an IModelPreviewData sink. Most methods scale a load the same
 * way: the load-case factor from lc_super_model_results, times the display's LoadScale, often
 * times a unit conversion. Node loads are placed at displaced node positions. Element loads are
 * placed on eccentricity-shifted node positions or on section states from
 * model.dp.Element1DLoadSectionState. Most annotations appear only when DisplayLoadsValues is set,
 * but both gap methods always label. The class keeps no state, so the methods can run in any order
 * and only add to previewData.
 */
using feb;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Loads.Beam;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Model = Quadaria.Models.Model;

namespace Quadaria.PreviewData
{
    /// <summary>
    /// Stateless collection of drawing routines, one per load type. Each routine returns without
    /// drawing when its element, section state or nonzero value is missing.
    /// </summary>
    internal static class LoadDrawer
    {
        /// <summary>
        /// This function draws a visual representation of the gravity load. It is drawn
        /// starting at the global origin.
        /// </summary>
        public static void DrawGravityLoad(GravityLoad load, RenderArg arg, IModelPreviewData previewData)
        {
            // A zero force produces neither an arrow nor a label.
            if (load.force.Length <= 0)
            {
                return;
            }

            Point3 origin = new Point3();
            // The arrow length uses both the load-case factor and the display scale, but the label
            // below uses only the factor. For example, a force of length 10 with factor 1.5 and
            // scale 0.1 gives an arrow of length 1.5 and a label of 15.
            double loadFactor = arg.Model.lc_super_model_results.Factor(load.LcName, arg.Model);
            double loadScale = arg.Display.basic.LoadScale;

            Vector3 forceVec = load.force * loadFactor * loadScale;
            // The tail sits at the global origin and the head points along the force, unlike point
            // loads, whose head ends on the node.
            Point3 upperPoint = origin + forceVec;

            previewData.AddArrow(origin, upperPoint, load.CharColor);

            if (!arg.Display.basic.DisplayLoadsValues)
            {
                return;
            }

            // The label sits at the arrow head and shows the factored magnitude without the
            // display scale.
            previewData.AddAnnotation(upperPoint, string.Format(arg.Props.Load_number_fmt, load.force.Length * loadFactor), 
                load.CharColor, 20, TextAlignment.MiddleJustified, arg.Props.Annotation_offset);
        }

        /// <summary>
        /// Draws two polylines along a straight element: one tilted by the angle term psi0, and one
        /// that adds a parabolic bow from the curvature term kappa0 on top of that tilt.
        /// </summary>
        public static void DrawImperfectionLoad(Imperfection load, Tuple<RenderArg, ModelElement> arg, IModelPreviewData previewData)
        {
            // Only straight line elements are handled; any other element draws nothing.
            ModelElementStraightLine line = arg.Item2 as ModelElementStraightLine;
            if (line == null)
            {
                return;
            }

            // At least two sample points are needed to form a segment; with one, the step 1/(n-1)
            // below would be infinite.
            int numberCrossSections = line.nCroSec(arg.Item1.Model);
            if (numberCrossSections < 2)
            {
                return;
            }

            Vector3 totalEccentricity = line.totalEccentricity(arg.Item1.Model);
            // Both endpoints are shifted by the element's total eccentricity, so the drawing
            // follows the offset axis and not the bare node line.
            Point3 p1 = arg.Item1.Model.nodes[line.node_inds[0]].pos + totalEccentricity;
            Point3 p2 = arg.Item1.Model.nodes[line.node_inds[1]].pos + totalEccentricity;
            // Coincident endpoints give a zero length, so there is nothing to draw.
            if (p1 == p2)
            {
                return;
            }

            double loadFactor = arg.Item1.Model.lc_super_model_results.Factor(load.LcName, arg.Item1.Model);
            double loadScale = arg.Item1.Display.basic.LoadScale;
            Vector3 dp = p2 - p1;
            double dl = dp.Length;

            feb.Element feline = arg.Item1.Model.febmodel.element(line.fe_id);
            // Only the second and third local axes are used below, so both offsets lie transverse
            // to the element.
            Vector3[] localCoSys = line.localCoSys(feline);

            // Transverse offset per unit length: psi0.Z acts along the second local axis and
            // psi0.Y against the third.
            Vector3 axVector_0 = localCoSys[1] * load.psi0.Z - localCoSys[2] * load.psi0.Y;
            Vector3 curvVector_0 = localCoSys[1] * load.kappa0.Z - localCoSys[2] * load.kappa0.Y;
            // Combined with curvVector_0 in the loop, this gives a bow offset of kappa*dl²*w*(w-1)
            // at fraction w. That offset is zero at both ends and reaches -kappa*dl²/4 at w = 0.5.
            Vector3 curvVector_L = -curvVector_0 * dl;

            // Scale the vectors down artificially to fit better.
            double cScale = 0.1 * loadScale * loadFactor;
            // All three vectors get the same factor, so the relation between curvVector_L and
            // curvVector_0 set above still holds.
            axVector_0 *= cScale;
            curvVector_0 *= cScale;
            curvVector_L *= cScale;

            // This is the fraction step between sample points. With 5 cross sections the step is
            // 0.25, so the loop visits w = 0.25, 0.5, 0.75 and 1.0 and its last point reaches p2
            // plus the full tilt.
            double weight = 1.0 / (numberCrossSections - 1);
            double w = weight;

            // pt and pc are the previous vertices of the tilted and curved polylines; both start
            // at p1 because every offset is zero at w = 0.
            Point3 pt = p1;
            Point3 pc = p1;

            for (int i = 1; i < numberCrossSections; i++)
            {
                // The tilted line grows linearly: the point along the chord plus w*dl times the
                // tilt vector.
                Point3 pt2 = p1 + w * (dp + dl * axVector_0);
                // The curved line is built on pt2, so it shows tilt and bow together rather than
                // bow alone.
                Point3 pc2 = pt2 + w * dl * (curvVector_L + w * dl * curvVector_0);
                previewData.AddLine(pt, pt2, load.CharColor);
                previewData.AddLine(pc, pc2, load.CharColor);
                // The new vertices become the start of the next segments.
                pc = pc2;
                pt = pt2;
                w += weight;
            }

            if (!arg.Item1.Display.basic.DisplayLoadsValues)
                return;

            // lengthConv supplies only the unit label text for the curvature annotation.
            UnitConversion lengthConv = UnitsConversionFactory.Conv()._m();
            // This is exactly the curved polyline's point at w = 0.5, which is the formula from
            // the loop evaluated at half length.
            Point3 annoPt = p1 + 0.5 * dp + dl * 0.5 * (axVector_0 + curvVector_L + 0.5 * dl * curvVector_0);
            // The shown values are factored by the load case only; the 0.1 display scaling does
            // not reach the labels.
            previewData.AddAnnotation(annoPt, string.Format("psi0Y|Z=<" + arg.Item1.Props.Load_number_fmt + "," + arg.Item1.Props.Load_number_fmt + ">[rad]",
                    load.psi0.Y * loadFactor, load.psi0.Z * loadFactor),
                load.CharColor, 20, TextAlignment.MiddleJustified, arg.Item1.Props.Annotation_offset);
            // This turns a curvature in base units into thousandths of the displayed unit, which
            // matches the "/1000" label.
            double factor = UnitsConversionFactory.Conv()._m().toUnit(1000);
            // The extra offset of 20 keeps this label from overlapping the psi0 label at the same
            // anchor point.
            previewData.AddAnnotation(annoPt, string.Format("kappa0Y|0Z=<" + arg.Item1.Props.Load_number_fmt + "," + arg.Item1.Props.Load_number_fmt + ">/1000" + lengthConv.unitB,
                    load.kappa0.Y * loadFactor * factor, load.kappa0.Z * loadFactor * factor),
                load.CharColor, 20, TextAlignment.MiddleJustified, arg.Item1.Props.Annotation_offset + 20);
        }

        /// <summary>
        /// Draws a node's force and moment as separate arrows ending at the displaced node. Loads
        /// on hidden nodes are skipped entirely.
        /// </summary>
        public static void DrawPointLoad(PointLoad load, Tuple<RenderArg, ModelElement> arg, IModelPreviewData previewData)
        {
            if (!arg.Item1.Model.nodes[load.node_ind].is_visible)
            {
                return;
            }

            // Scale the load as usual.
            double loadFactor = arg.Item1.Model.lc_super_model_results.Factor(load.LcName, arg.Item1.Model);
            double loadScale = arg.Item1.Display.basic.LoadScale;
            // pos_disp is used here, whereas the element-based methods use pos plus eccentricity,
            // so point loads follow the displaced node.
            Point3 lowerPoint = arg.Item1.Model.nodes[load.node_ind].pos_disp;

            // The local functions capture loadFactor, loadScale and lowerPoint from the enclosing
            // method.
            void DrawNodalForce()
            {
                // The unit conversion affects only the arrow length; the label below uses the
                // unconverted force length times loadFactor.
                double unitConverter = UnitsConversionFactory.Conv().kN().toUnit(1);
                Vector3 force = load.force * loadScale * loadFactor * unitConverter;
                // Local loads are rotated by the node's rotation under
                // lc_super_model_displacements. The vector goes through Vec3d because
                // rotatedVector takes that type, and the components are then copied back one by
                // one.
                if (load.local)
                {
                    feb.Quaternion rotation = arg.Item1.Model.febmodel.node(load.node_ind).rotation(
                        arg.Item1.Model.febmodel, arg.Item1.Model.lc_super_model_displacements);

                    Vec3d forceFeb = new Vec3d(force.X, force.Y, force.Z);
                    Vec3d rotatedForceFeb = rotation.rotatedVector(forceFeb);
                    force.X = rotatedForceFeb.x();
                    force.Y = rotatedForceFeb.y();
                    force.Z = rotatedForceFeb.z();
                }

                // Start point for drawing the arrow is constructed by subtracting the current force vector
                // from the node position.
                Point3 upperPoint = lowerPoint - force;
                // The head lands on the node and the arrow points along the force. For example, a
                // scaled force (0,0,-1) puts the tail one unit above the node.
                previewData.AddArrow(upperPoint, lowerPoint, load.CharColor);

                if (!arg.Item1.Display.basic.DisplayLoadsValues)
                {
                    return;
                }

                // The label is placed at the arrow tail, away from the node.
                previewData.AddAnnotation(upperPoint, string.Format(arg.Item1.Props.Load_number_fmt, load.force.Length * loadFactor), 
                    load.CharColor, 20, TextAlignment.MiddleJustified, arg.Item1.Props.Annotation_offset);
            }

            void DrawMomentForce()
            {
                // Scale the load as usual.
                double unitConverter = UnitsConversionFactory.Conv().kNm().toUnit(1);
                Vector3 scaledMoment = load.moment * loadScale * loadFactor * unitConverter;

                // Start point for drawing the arrow is constructed by subtracting the current force vector
                // from the node position.
                Point3 upperPt = lowerPoint - scaledMoment;
                // momentColor separates moments from forces, and the second, 10% shorter arrow
                // below gives the double-head look.
                previewData.AddArrow(upperPt, lowerPoint, load.momentColor());
                // Second arrow marks the load as a moment
                previewData.AddArrow(upperPt, lowerPoint - 0.1 * scaledMoment, load.momentColor());

                if (!arg.Item1.Display.basic.DisplayLoadsValues)
                {
                    return;
                }

                previewData.AddAnnotation(upperPt, string.Format(arg.Item1.Props.Load_number_fmt, load.moment.Length * loadFactor), 
                    load.momentColor(), 20, TextAlignment.MiddleJustified, arg.Item1.Props.Annotation_offset);
            }

            // Force and moment are tested independently, so a load can draw one, both or, when
            // both are zero, nothing.
            if (load.force.Length > 0)
            {
                DrawNodalForce();
            }
            if (load.moment.Length > 0)
            {
                DrawMomentForce();
            }
        }

        /// <summary>
        /// Draws a sphere whose volume equals converted mass divided by Rho, using r =
        /// (3V/(4π))^(1/3). For example, mass 1000 with Rho 1000 gives V = 1 and r ≈ 0.62. Neither
        /// the load-case factor nor LoadScale affects the size.
        /// </summary>
        public static void DrawPointMass(PointMass load, Tuple<RenderArg, ModelElement> arg, IModelPreviewData previewData)
        {
            Point3 lowerPoint = arg.Item1.Model.nodes[load.node_ind].pos_disp;
            double unitConverter = UnitsConversionFactory.Conv().kg().toUnit(1);
            double mass = load.mass() * unitConverter;
            double radius = Math.Pow(mass / load.Rho * 3 / 4 / Math.PI, 1.0 / 3.0);
            previewData.AddSphere(lowerPoint, radius, load.CharColor);

            if (!arg.Item1.Display.basic.DisplayLoadsValues)
            {
                return;
            }

            // The label shows the unit-converted mass without the load-case factor.
            previewData.AddAnnotation(lowerPoint, string.Format(arg.Item1.Props.Load_number_fmt, mass), load.CharColor, 20, TextAlignment.MiddleJustified, arg.Item1.Props.Annotation_offset);
        }

        /// <summary>
        /// OLD rendering has to stay for compatibility with old components
        /// </summary>
        public static void OLD_DrawVisitUniformLoad(UniformlyDistLoad_OLD load, Tuple<RenderArg, ModelElement> arg, IModelPreviewData previewData)
        {
            // Only straight line elements can carry this load; other elements draw nothing.
            ModelElementStraightLine line = arg.Item2 as ModelElementStraightLine;
            if (line == null)
            {
                return;
            }
            Model model = arg.Item1.Model;

            // At least two cross sections are needed, since MyGetArrows divides the segment by
            // numberCrossSections - 1.
            int numberCrossSections = line.nCroSec(model);
            if (numberCrossSections < 2)
            {
                return;
            }

            // Load is converted to the current unit system
            double unitConversionFactor = UnitsConversionFactory.Conv().kN_m().toUnit(1);
            // loadFactor already includes the unit conversion, so the label value Q.Length *
            // loadFactor is in the current units as well.
            double loadFactor = arg.Item1.Model.lc_super_model_results.Factor(load.LcName, arg.Item1.Model)
                * unitConversionFactor;

            // Draws a band: the element line, a parallel line shifted by -loadVector, and arrows
            // from the shifted line back onto the element.
            void MyGetPreviewData(Point3 elementFirstPoint, Point3 elementLastPoint, Vector3 loadVector)
            {
                // loadVector is supposed to have the same size of the load
                Point3 loadFirstPoint = elementFirstPoint - loadVector;
                Point3 loadLastPoint = elementLastPoint - loadVector;
                previewData.AddLine(loadFirstPoint, loadLastPoint, load.CharColor);
                previewData.AddLine(elementFirstPoint, elementLastPoint, load.CharColor);

                // The arrows start on the shifted line and point along loadVector, so their heads
                // end on the element.
                MyGetArrows(new Line3(loadFirstPoint, loadLastPoint), loadVector);

                if (!arg.Item1.Display.basic.DisplayLoadsValues)
                {
                    return;
                }
                previewData.AddAnnotation(0.5 * (loadFirstPoint + loadLastPoint), 
                    string.Format(arg.Item1.Props.Load_number_fmt, load.Q.Length * loadFactor), 
                    load.CharColor, 20, TextAlignment.MiddleJustified, arg.Item1.Props.Annotation_offset);
            }

            // Places numberCrossSections evenly spaced arrows that include both ends. For example,
            // with 3 sections on a segment of length 4, the arrows stand at 0, 2 and 4.
            void MyGetArrows(Line3 segment, Vector3 direction)
            {
                // This happens in the projected case when the element runs parallel to the
                // projection axis, so both projected endpoints coincide.
                if (segment.PointAtStart == segment.PointAtEnd)
                {
                    return;
                }
                Vector3 weight = (segment.PointAtEnd - segment.PointAtStart) / (numberCrossSections - 1);
                Point3 currentPoint = segment.PointAtStart;
                for (int i = 0; i < numberCrossSections; i++)
                {
                    previewData.AddArrow(currentPoint, currentPoint + direction, load.CharColor);
                    // Moves to the next station by one step of the segment divided by (n-1).
                    currentPoint.Add(weight);
                }
            }

            //also manipulate the load to the preference scale
            double loadScale = arg.Item1.Display.basic.LoadScale;

            // Filter data and call myGetArrows.
            Vector3 totalEccentricity = line.totalEccentricity(arg.Item1.Model);
            Point3 p1 = arg.Item1.Model.nodes[line.node_inds[0]].pos + totalEccentricity;
            Point3 p2 = arg.Item1.Model.nodes[line.node_inds[1]].pos + totalEccentricity;
            switch (load.LoadOrientation)
            {
                // Q components are taken along the element's three local axes and combined into
                // one global vector.
                case LoadOrientation.local:
                    feb.Element feline = arg.Item1.Model.febmodel.element(line.fe_id);
                    Vector3[] localCoSys = line.localCoSys(feline);
                    Vector3 unitVect = localCoSys[0] * load.Q.X + localCoSys[1] * load.Q.Y + localCoSys[2] * load.Q.Z;
                    unitVect *= loadScale * loadFactor;
                    MyGetPreviewData(p1, p2, unitVect);
                    break;
                case LoadOrientation.global:
                    // This uses the same display scale as loadScale, read again from the display
                    // settings.
                    Vector3 loadVec = load.Q * arg.Item1.Display.basic.LoadScale * loadFactor;
                    MyGetPreviewData(p1, p2, loadVec);
                    break;
                // Each nonzero global component is drawn separately on the element's projection,
                // with coordinate i of both endpoints set to one common value.
                case LoadOrientation.proj:
                    for (int i = 0; i < 3; i++)
                    {
                        if (load.Q[i] != 0)
                        {
                            Point3 tmp1 = p1;
                            Point3 tmp2 = p2;
                            Vector3 tmp3 = Vector3.Zero;

                            // For a negative component the higher endpoint coordinate is used, so
                            // the band sits on the far side. For example, Q = (0,0,-5) with
                            // endpoint z = 0 and 3 gives a baseline at z = 3 with the load line
                            // above it and arrows pointing down onto it.
                            double commonCoord = load.Q[i] < 0 ? Math.Max(p1[i], p2[i]) : Math.Min(p1[i], p2[i]);
                            tmp1[i] = commonCoord;
                            tmp2[i] = commonCoord;
                            // Only component i is nonzero, so the arrows run parallel to global
                            // axis i.
                            tmp3[i] = load.Q[i] * loadScale * loadFactor;

                            MyGetPreviewData(tmp1, tmp2, tmp3);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws a strain load as an offset outline. A straight element gets one outline along its
        /// third local axis; a membrane gets one per edge of every face, along that face's normal.
        /// </summary>
        public static void DrawStrainLoad(StrainLoad load, Tuple<RenderArg, ModelElement> arg, IModelPreviewData previewData)
        {
            double loadFactor = arg.Item1.Model.lc_super_model_results.Factor(load.LcName, arg.Item1.Model);
            double loadScale = arg.Item1.Display.basic.LoadScale;
            double dispScale = load.DispScaleFactor;
            // DispScaleFactor scales only the drawn geometry; the labels below use loadFactor
            // without it.
            double totalLoadScale = loadFactor * loadScale * dispScale;

            switch (arg.Item2)
            {
                case ModelElementStraightLine line:
                    feb.Element feline = arg.Item1.Model.febmodel.element(line.fe_id);
                    Vector3[] localCoSys = line.localCoSys(feline);
                    Vector3 totalEccentricity = line.totalEccentricity(arg.Item1.Model);

                    Point3 p1 = arg.Item1.Model.nodes[line.node_inds[0]].pos + totalEccentricity;
                    Point3 p2 = arg.Item1.Model.nodes[line.node_inds[1]].pos + totalEccentricity;

                    // middlePoint returns the midpoint of the offset edge, which is where both
                    // annotations are anchored.
                    MyGetTransformedPreviewData(new Line3(p1, p2), localCoSys[2], out Point3 middlePoint);

                    if (!arg.Item1.Display.basic.DisplayLoadsValues)
                    {
                        return;
                    }
                    UnitConversion angleConv = UnitsConversionFactory.Conv()._m();
                    // Kappa0 is converted with the _m conversion here, and Eps0 with mystrain in
                    // the next label.
                    previewData.AddAnnotation(middlePoint, $"{load.AnnoTextShortLinear}=" +
                        string.Format(arg.Item1.Props.Load_number_fmt + load.AnnoTextUnitLinear, load.Kappa0 * loadFactor * (double)angleConv.toUnit(1)),
                        load.CharColor, 20, TextAlignment.MiddleJustified, arg.Item1.Props.Annotation_offset);
                    angleConv = UnitsConversionFactory.Conv().mystrain();
                    previewData.AddAnnotation(middlePoint, $"{load.AnnoTextShortUniform}={string.Format(arg.Item1.Props.Load_number_fmt + load.AnnoTextUnitUniform, load.Eps0 * load.AnnoScaleFactor * loadFactor * (double)angleConv.toUnit(1))}",
                        load.CharColor, 20, TextAlignment.MiddleJustified, arg.Item1.Props.Annotation_offset + 20);

                    break;
                // Each face contributes its three edges separately, so an edge shared by two faces
                // is drawn once for each face.
                case ModelMembrane mesh:
                    IMesh myMesh = mesh.mesh;
                    Point3 myMiddlePoint = Point3.Zero;
                    int nMiddlePoints = 0;

                    foreach (Face3 face in myMesh.Faces)
                    {
                        Vector3 faceNormal = myMesh.faceNormal(face);
                        Point3 pt0 = myMesh.Vertices[face.A];
                        Point3 pt1 = myMesh.Vertices[face.B];
                        Point3 pt2 = myMesh.Vertices[face.C];

                        MyGetTransformedPreviewData(new Line3(pt0, pt1), faceNormal, out Point3 myLocalMiddlePoint);
                        myMiddlePoint += myLocalMiddlePoint;
                        MyGetTransformedPreviewData(new Line3(pt1, pt2), faceNormal, out myLocalMiddlePoint);
                        myMiddlePoint += myLocalMiddlePoint;
                        MyGetTransformedPreviewData(new Line3(pt2, pt0), faceNormal, out myLocalMiddlePoint);
                        myMiddlePoint += myLocalMiddlePoint;

                        nMiddlePoints += 3;
                    }

                    if (!arg.Item1.Display.basic.DisplayLoadsValues)
                    {
                        return;
                    }
                    UnitConversion strainConv = UnitsConversionFactory.Conv().mystrain();
                    // The annotation anchor is the average of all offset edge midpoints, three per
                    // face.
                    myMiddlePoint /= nMiddlePoints;
                    previewData.AddAnnotation(myMiddlePoint, $"{load.AnnoTextShortUniform}=" +
                        string.Format(arg.Item1.Props.Load_number_fmt + load.AnnoTextUnitUniform, load.Eps0 * load.AnnoScaleFactor * loadFactor * (double)strainConv.toUnit(1)),
                        load.CharColor, 20, TextAlignment.MiddleJustified, arg.Item1.Props.Annotation_offset);
                    strainConv = UnitsConversionFactory.Conv()._m();
                    previewData.AddAnnotation(myMiddlePoint, $"{load.AnnoTextShortLinear}=" +
                        string.Format(arg.Item1.Props.Load_number_fmt + load.AnnoTextUnitLinear, load.Kappa0 * load.AnnoScaleFactor * loadFactor * (double)strainConv.toUnit(1)),
                        load.CharColor, 20, TextAlignment.MiddleJustified, arg.Item1.Props.Annotation_offset + 20);

                    break;
                default:
                    return;
            }

            // Draws two sides and the offset far edge of a box over baseLine; the base edge itself
            // is left to the element drawing. For example, base (0,0,0)-(2,0,0), normal (0,0,1)
            // and a scaled offset of 0.5 give a far edge at z = 0.5 with middle point (1,0,0.5).
            void MyGetTransformedPreviewData(Line3 baseLine, Vector3 loadVector, out Point3 middlePoint)
            {
                // The offset uses only the X component of Eps0, multiplied by the captured
                // totalLoadScale.
                Vector3 newLoadVector = loadVector * totalLoadScale * load.Eps0.X;
                Point3 upperFirstPoint = baseLine.PointAtStart;
                Point3 lowerFirstPoint = upperFirstPoint + newLoadVector;
                Point3 upperLastPoint = baseLine.PointAtEnd;
                Point3 lowerLastPoint = upperLastPoint + newLoadVector;

                previewData.AddLine(upperFirstPoint, lowerFirstPoint, load.CharColor, 3);
                previewData.AddLine(lowerFirstPoint, lowerLastPoint, load.CharColor, 3);
                previewData.AddLine(lowerLastPoint, upperLastPoint, load.CharColor, 3);
                middlePoint = 0.5 * (lowerFirstPoint + lowerLastPoint);
            }
        }

        /// <summary>
        /// Draws a single force, or a moment when isMoment is set, at load.Position along a 1D
        /// element. The section state at that position supplies the base point and coordinate
        /// system.
        /// </summary>
        public static void DrawConcentratedLoad(ConcentratedLoad load, bool isMoment, Tuple<RenderArg, ModelElement> arg, IModelPreviewData previewData)
        {
            ModelElement element = arg.Item2;
            Model model = arg.Item1.Model;

            // Without a state collection for the element, or a state at the load position, nothing
            // is drawn.
            if (!model.dp.Element1DLoadSectionState.TryGetCollection(element.ind, out Element1DStatesCollection states)
                || !states.TryGetStateFromPosition(load.Position, out var state))
            {
                return;
            }

            double loadFactor = arg.Item1.Model.lc_super_model_results.Factor(load.LcName, arg.Item1.Model);

            void MyGetPreviewData(Point3 upperPoint, Point3 lowerPoint, Vector3 loadVector, bool drawDoubleArrow)
            {
                previewData.AddArrow(upperPoint, lowerPoint, load.CharColor);
                if (drawDoubleArrow)
                {
                    // For moments, a second arrow ending 10% short of the head marks the load as a
                    // moment.
                    previewData.AddArrow(upperPoint, lowerPoint - 0.1 * loadVector, load.CharColor);
                }

                if (!arg.Item1.Display.basic.DisplayLoadsValues)
                {
                    return;
                }

                // loadFactor is a captured variable and is multiplied by the unit factor before
                // this function runs, so the label shows the unit-converted value.
                var val = load.Values.Length * loadFactor;
                previewData.AddAnnotation(upperPoint, string.Format(arg.Item1.Props.Load_number_fmt, val), 
                    load.CharColor, 20, TextAlignment.MiddleJustified, arg.Item1.Props.Annotation_offset);
            }

            // Moments use kNm conversion and forces use kN, which affects both the arrow length
            // and, through the capture, the label.
            loadFactor *= isMoment ? UnitsConversionFactory.Conv().kNm().toUnit(1) : UnitsConversionFactory.Conv().kN().toUnit(1);
            double totalLoadScale = loadFactor * arg.Item1.Display.basic.LoadScale;
            Vector3 totalEccentricity = element.totalEccentricity(model);

            // Only local and global orientations are handled; any other orientation draws nothing.
            switch (load.LoadOrientation)
            {
                case LoadOrientation.local:
                    Vector3 unitCoord1 = load.Values.X * state.Coosys[0];
                    Vector3 unitCoord2 = load.Values.Y * state.Coosys[1];
                    Vector3 unitCoord3 = load.Values.Z * state.Coosys[2];
                    Vector3 actualLoadVector = (unitCoord1 + unitCoord2 + unitCoord3) * totalLoadScale;
                    Point3 lowerPoint = state.BasePoint + totalEccentricity;
                    // The tail is set back by the scaled vector so the head lands on the eccentric
                    // section point.
                    MyGetPreviewData(lowerPoint - actualLoadVector, lowerPoint, actualLoadVector, isMoment);
                    break;

                case LoadOrientation.global:
                    Vector3 scaledLoadVector = load.Values * totalLoadScale;
                    Point3 myLowerPoint = state.BasePoint + totalEccentricity;
                    MyGetPreviewData(myLowerPoint - scaledLoadVector, myLowerPoint, scaledLoadVector, isMoment);
                    break;
            }
        }

        /// <summary>
        /// Draws a distributed force or moment along a 1D element. Each section state where the
        /// load has a value gets one arrow, and all arrow tails and all arrow heads are joined into
        /// two polylines.
        /// </summary>
        public static void DrawDistributedLoad(DistributedLoad load, bool isMoment, Tuple<RenderArg, ModelElement> arg, IModelPreviewData previewData)
        {
            Model model = arg.Item1.Model;
            ModelElement element = arg.Item2;

            if (!model.dp.Element1DLoadSectionState.TryGetCollection(element.ind, out Element1DStatesCollection states))
            {
                return;
            }

            double loadFactor = arg.Item1.Model.lc_super_model_results.Factor(load.LcName, arg.Item1.Model);
            // DrawPolyline reads loadFactor after this line, so its labels include the kN/m or
            // kNm/m conversion.
            loadFactor *= isMoment ? UnitsConversionFactory.Conv().kNm_m().toUnit(1) : UnitsConversionFactory.Conv().kN_m().toUnit(1);

            double loadScale = arg.Item1.Display.basic.LoadScale;
            double totalLoadScale = loadFactor * loadScale;

            Vector3 totalEccentricity = element.totalEccentricity(model);

            switch (load.LoadOrientation)
            {
                case LoadOrientation.local:
                    // The query is deferred and runs only when DrawPolyline iterates it. States
                    // where TryGetValue returns NaN lie outside the load and are skipped.
                    var myEnum = from state in states
                        let loadValue = load.TryGetValue(state.Position)
                        where !double.IsNaN(loadValue)
                        let unitCoord1 = loadValue * load.Direction.X * state.Coosys[0]
                        let unitCoord2 = loadValue * load.Direction.Y * state.Coosys[1]
                        let unitCoord3 = loadValue * load.Direction.Z * state.Coosys[2]
                        let actualLoadVector = totalLoadScale * (unitCoord1 + unitCoord2 + unitCoord3)
                        let lowerPt = state.BasePoint + totalEccentricity
                        let upperPt = lowerPt - actualLoadVector
                        select Tuple.Create(loadValue, lowerPt, upperPt);

                    DrawPolyline(myEnum, isMoment);
                    break;

                case LoadOrientation.global:
                    var myEnum1 = from state in states
                        let loadValue = load.TryGetValue(state.Position)
                        where !double.IsNaN(loadValue)
                        let unitLoadVector = loadValue * load.Direction
                        let actualLoadVector = unitLoadVector * totalLoadScale
                        let lowerPt = state.BasePoint + totalEccentricity
                        let upperPt = lowerPt - actualLoadVector
                        select Tuple.Create(loadValue, lowerPt, upperPt);

                    DrawPolyline(myEnum1, isMoment);
                    break;

                // Each nonzero direction component is drawn separately, with the base points moved
                // onto a common coordinate in axis i, as in the old uniform load.
                case LoadOrientation.proj:
                    for (int i = 0; i < 3; i++)
                    {
                        if (load.Direction[i] != 0)
                        {
                            Point3 p1 = model.nodes[element.node_inds[0]].pos + totalEccentricity;
                            Point3 p2 = model.nodes[element.node_inds[1]].pos + totalEccentricity;
                            double commonCoord = load.Direction[i] < 0 ? Math.Max(p1[i], p2[i]) : Math.Min(p1[i], p2[i]);
                            // The query captures the loop variable i, and this works because
                            // DrawPolyline enumerates it before i changes.
                            var myEnum2 = from state in states
                                let loadValue = load.TryGetValue(state.Position)
                                where !double.IsNaN(loadValue)
                                let unitLoadVector = new Vector3(0, 0, 0) {[i] = loadValue * load.Direction[i]}
                                let actualLoadVector = totalLoadScale * unitLoadVector
                                let lowerPt = new Point3(state.BasePoint + totalEccentricity) {[i] = commonCoord}
                                let upperPt = lowerPt - actualLoadVector
                                select Tuple.Create(loadValue, lowerPt, upperPt);

                            DrawPolyline(myEnum2, isMoment);
                        }
                    }
                    break;
            }

            // Arrows run from each tip to its base point. Labels appear only for values for which
            // load.Contains is true, so not every arrow is labelled.
            void DrawPolyline(in IEnumerable<Tuple<double, Point3, Point3>> tuples, bool drawDoubleArrow)
            {
                List<Point3> pts1 = new List<Point3>();
                List<Point3> pts2 = new List<Point3>();
                foreach (Tuple<double, Point3, Point3> tuple in tuples)
                {
                    double loadValue = tuple.Item1;
                    Point3 p1 = tuple.Item2;
                    Point3 p2 = tuple.Item3;
                    pts1.Add(p1);
                    pts2.Add(p2);
                    previewData.AddArrow(p2, p1, load.CharColor);
                    if (drawDoubleArrow)
                    {
                        // p1 - 0.1*(p1 - p2) lies 10% of the way back toward the tail, which gives
                        // the second arrowhead for moments.
                        previewData.AddArrow(p2, p1 - 0.1 * (p1 - p2), load.CharColor);
                    }
                    if (load.Contains(loadValue) && arg.Item1.Display.basic.DisplayLoadsValues)
                    {
                        double val = loadValue * loadFactor;
                        previewData.AddAnnotation(p2, string.Format(arg.Item1.Props.Load_number_fmt, val),
                            load.CharColor, 20, TextAlignment.MiddleJustified, arg.Item1.Props.Annotation_offset);
                    }
                }
                // pts1 joins the base points along the element, and pts2 joins the arrow tips into
                // the load outline.
                previewData.AddPolyline(pts1, load.CharColor);
                previewData.AddPolyline(pts2, load.CharColor);
            }
        }

        /// <summary>
        /// For each nonzero angle about axis i, draws a reference arrow along the next axis, that
        /// arrow rotated by the angle, and an arc between them, then labels the arc.
        /// </summary>
        public static void DrawRotationalGap(RotationalGap load, Tuple<RenderArg, ModelElement> arg, IModelPreviewData previewData)
        {
            Model model = arg.Item1.Model;
            ModelElement element = arg.Item2;

            if (!model.dp.Element1DLoadSectionState.TryGetCollection(element.ind, out Element1DStatesCollection states)
                || !states.TryGetStateFromPosition(load.Position, out var state))
            {
                return;
            }

            // This 0.6 shrinks the whole symbol relative to the other loads.
            const double factor = 0.6;
            double loadFactor = arg.Item1.Model.lc_super_model_results.Factor(load.LcName, arg.Item1.Model);
            double loadScale = arg.Item1.Display.basic.LoadScale;
            double totalLoadScale = factor * loadFactor * loadScale;

            Vector3 totalEccentricity = element.totalEccentricity(model);
            Color color = load.CharColor;

            Vector3[] coordSys = new Vector3[3];
            switch (load.LoadOrientation)
            {
                case LoadOrientation.local:
                    // Local loads use the section's own axes; the global case fills the array with
                    // the unit axes instead.
                    coordSys = state.Coosys;
                    break;
                case LoadOrientation.global:
                    coordSys[0] = new Vector3(1.0, 0.0, 0.0);
                    coordSys[1] = new Vector3(0.0, 1.0, 0.0);
                    coordSys[2] = new Vector3(0.0, 0.0, 1.0);
                    break;
                default:
                    return;
            }
            
            Point3 position = state.BasePoint + totalEccentricity;

            for (int i = 0; i < 3; i++)
            {
                double value = load.Values[i];
                // Double.Epsilon is the smallest positive double, so this skips only angles whose
                // cosine is exactly 1. That includes 0, and also tiny angles such as 1e-9, whose
                // cosine rounds to 1.
                double abs = Math.Abs(Math.Cos(value) - 1);
                // Do not draw 0 values
                if (abs < Double.Epsilon)
                    continue;
                // The reference arrow lies along the next axis; for example, a rotation about axis
                // 0 starts from axis 1.
                Vector3 vector = totalLoadScale * coordSys[(i + 1) % 3];
                Point3 point = position + vector;
                previewData.AddArrow(position, point, color);

                // The arrow tip is rotated about axis i through the section point, so the second
                // arrow shows the gap angle.
                Transform3 rotationMatrix = Transform3.Rotation(value, coordSys[i], position);
                point.Transform(rotationMatrix);
                previewData.AddArrow(position, point, color);

                Vector3 rotXVector = coordSys[(i + 1) % 3];
                Vector3 rotYVector = coordSys[(i + 2) % 3];
                double radius = 0.5 * totalLoadScale;
                // The arc lies in the plane of the other two axes at half the arrow length and
                // spans the same angle.
                Arc3 arc = new Arc3(new Plane3(position, rotXVector, rotYVector), position, radius, value);
                previewData.AddArc(arc, color);
                Point3 midPoint = arc.MidPoint;
                // The label is pushed 20% further out from the centre than the arc midpoint, so it
                // clears the arc.
                rotationMatrix = Transform3.Translation(0.2 * (midPoint - position));
                midPoint.Transform(rotationMatrix);
                // The axis index in the label is 0-based. The label is always added, regardless of
                // DisplayLoadsValues.
                previewData.AddAnnotation(midPoint, string.Format("Φ{0} = {1:f2} {2}", i, load.Values[i] * loadFactor, UnitsConversionFactory.Conv().rad().unitB), color, 20, TextAlignment.MiddleJustified);
            }
        }

        /// <summary>
        /// For each nonzero component, draws a double-headed arrow centred on the section point
        /// along axis i, with cross ticks at both ends along the other two axes.
        /// </summary>
        public static void DrawTranslationalGap(TranslationalGap load, Tuple<RenderArg, ModelElement> arg, IModelPreviewData previewData)
        {
            Model model = arg.Item1.Model;
            ModelElement element = arg.Item2;

            if (!model.dp.Element1DLoadSectionState.TryGetCollection(element.ind, out Element1DStatesCollection states)
                || !states.TryGetStateFromPosition(load.Position, out var state))
            {
                return;
            }

            double loadFactor = arg.Item1.Model.lc_super_model_results.Factor(load.LcName, arg.Item1.Model);
            // The length conversion is folded into loadFactor, so it scales both the geometry and
            // the label values.
            loadFactor *= UnitsConversionFactory.Conv().m().toUnit(1);

            double loadScale = arg.Item1.Display.basic.LoadScale;
            double totalLoadScale = loadFactor * loadScale;

            Vector3 totalEccentricity = element.totalEccentricity(model);
            Color color = load.CharColor;

            Vector3[] coordSys = new Vector3[3];
            switch (load.LoadOrientation)
            {
                case LoadOrientation.local:
                    coordSys = state.Coosys;
                    break;
                case LoadOrientation.global:
                    coordSys[0] = new Vector3(1.0, 0.0, 0.0);
                    coordSys[1] = new Vector3(0.0, 1.0, 0.0);
                    coordSys[2] = new Vector3(0.0, 0.0, 1.0);
                    break;
                default:
                    return;
            }

            Point3 position = state.BasePoint + totalEccentricity;

            for (int i = 0; i < coordSys.Length; i++)
            {
                double value = load.Values[i];
                if (value != 0.0)
                {
                    // The arrow's full length is totalLoadScale*value, half on each side of the
                    // section point. A negative value swaps the ends, but the symbol is symmetric.
                    Vector3 vector = 0.5 * (totalLoadScale * value) * coordSys[i];
                    Point3 pt0 = position + vector;
                    Point3 pt1 = position - vector;
                    previewData.AddArrow(pt0, pt1, color);
                    previewData.AddArrow(pt1, pt0, color);
                    // Each tick is 10% of the arrow length in total, 5% on each side of the arrow
                    // end.
                    Vector3 tmp1 = 0.05 * (totalLoadScale * value) * coordSys[(i + 1) % 3];
                    Vector3 tmp2 = 0.05 * (totalLoadScale * value) * coordSys[(i + 2) % 3];
                    previewData.AddLine(pt0 + tmp1, pt0 - tmp1, color, 1);
                    previewData.AddLine(pt0 + tmp2, pt0 - tmp2, color, 1);
                    previewData.AddLine(pt1 + tmp1, pt1 - tmp1, color, 1);
                    previewData.AddLine(pt1 + tmp2, pt1 - tmp2, color, 1);
                }
            }

            // This label is always added, shows all three components including zeros, and uses a
            // fixed two-decimal format instead of Load_number_fmt.
            previewData.AddAnnotation(position, string.Format("W = <{0:f2}; {1:f2}; {2:f2}>", load.Values[0] * loadFactor,
                    load.Values[1] * loadFactor, load.Values[2] * loadFactor), 
                color, 20, TextAlignment.MiddleJustified, arg.Item1.Props.Annotation_offset);
        }
    }
}
