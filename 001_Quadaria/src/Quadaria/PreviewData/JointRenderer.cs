/*
 * Extension methods draw joint symbols: release markers at both ends of beams, end circles for
 * trusses and springs, and an axis frame for each segment of a JointLine. DrawElementJoints picks
 * an overload from the element's runtime type, tested top-down, and ignores other types. Beam
 * markers are placed at displaced, scaled points taken from the finite element model, so beams
 * without one are skipped. Spring and truss markers use the displaced node positions and a length
 * tied to JointScale.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Joints;
using Quadaria.Models;
using Quadaria.Utilities;
using Math = System.Math;

namespace Quadaria.PreviewData
{
    public static class JointRenderer
    {
        public static void DrawElementJoints(this ModelElement element, RenderArg renderArgs, IModelPreviewData previewData)
        {
            switch (element)
            {
                case ModelBeam eBeam:
                    DrawElementJoint(eBeam, renderArgs, previewData);
                    break;
                case ModelTruss eTruss:
                    DrawElementJoint(eTruss, renderArgs, previewData);
                    break;
                case ModelSpring eSpring:
                    DrawElementJoint(eSpring, renderArgs, previewData);
                    break;
                default:
                    break;
            }
        }

        public static void DrawJoint(this JointLine jointLine, RenderArg renderArgs, IModelPreviewData previewData)
        {
            Model model = renderArgs.Model;
            // Element ids are mapped to indexes, and the line is drawn only if at least one
            // referenced element is visible.
            if (!model.element_selector.Select(jointLine.elemIds).Any(index => model.elems[index].is_visible))
                return;

            double LocalAxesScale = renderArgs.Display.basic.LocalAxesScale;
            double limitParallel = INIReader.Instance().asDouble("limit_parallel", INIReader.default_limit_parallel);

            // Consecutive node pairs form the segments, so n indexes give n-1 segments and fewer
            // than two give none.
            for (int i = 0; i < jointLine.Pos.Indexes().Count - 1; i++)
            {
                Point3 anchor1 = model.nodes[jointLine.Pos.Indexes()[i]].pos_disp;
                Point3 anchor2 = model.nodes[jointLine.Pos.Indexes()[i + 1]].pos_disp;

                previewData.AddLine(anchor1, anchor2, Color.DarkOrchid, weight: 5);


                CoordinateSystem3 coosys = CoordinateSystem3.Unset;
                //origin
                coosys.Origin = 0.5 * (anchor1 + anchor2);
                //x-axis
                coosys.X = (anchor2 - anchor1).Unitized;
                // When the segment is nearly parallel to Ydir, that direction cannot define the
                // plane, so Zdir builds the y-axis instead; otherwise z is X×Ydir and y completes
                // the right-handed set.
                if (Math.Abs(Vector3.DotProduct(coosys.X, jointLine.Ydir)) > limitParallel)
                {
                    //y-axis
                    coosys.Y = Vector3.CrossProduct(jointLine.Zdir, coosys.X);
                    //z-axis
                    coosys.Z = Vector3.CrossProduct(coosys.X, coosys.Y);
                }
                else
                {
                    //z-axis
                    coosys.Z = Vector3.CrossProduct(coosys.X, jointLine.Ydir);
                    //y-axis
                    coosys.Y = Vector3.CrossProduct(coosys.Z, coosys.X);
                }

                // display
                Vector3[] vecs = { coosys.X, coosys.Y, coosys.Z };
                Color[] colors = { Color.FromName("Red"), Color.FromName("Green"), Color.FromName("Blue") };

                for (int j = 0; j < 3; ++j)
                {
                    previewData.AddArrow(p:coosys.Origin, pt:coosys.Origin + vecs[j] * LocalAxesScale, color:colors[j]);
                }
            }

        }

        private static void DrawElementJoint(ModelBeam beam, RenderArg renderArgs, IModelPreviewData previewData)
        {
            Model global_model = renderArgs.Model;

            // The null-conditional access leaves feb_e null when there is no finite element model,
            // and the guard below then skips drawing.
            feb.Element feb_e = global_model.febmodel?.element(beam.fe_id);
            double jointScale = renderArgs.Display.basic.JointScale;
            Color translationalJointColor = Color.FromName("HotPink");
            Color rotationalJointColor = Color.FromName("LightGoldenrodYellow");

            void GetPreviewData(CoordinateSystem3 coordinateSystem, IReadOnlyList<double?> jointConditions, IModelPreviewData jointPreviewData)
            {
                // Conditions 0 to 2 are translations along the local axes, and a null entry means
                // that direction has no marker.
                for (int j = 0; j < 3; j++) // translations
                {
                    if (jointConditions[j].HasValue)
                    {
                        Point3 pt1 = coordinateSystem.Origin;
                        Point3 pt2 = coordinateSystem.Origin + 3 * jointScale * coordinateSystem.GetAxis(j);
                        jointPreviewData.AddLine(pt1, pt2, translationalJointColor, weight: 3);
                        jointPreviewData.AddArrow(pt1, pt2, translationalJointColor);

                        // Values at or below 1e-20 in magnitude are treated as zero and get no
                        // label.
                        if (Math.Abs(jointConditions[j].Value) > 1e-20)
                        {
                            jointPreviewData.AddAnnotation(pt2, string.Format(renderArgs.Props.Reaction_number_fmt, jointConditions[j].Value), translationalJointColor, height:20, alignment:TextAlignment.MiddleJustified, lift:20);
                        }
                    }
                }

                for (int j = 0; j < 3; j++) // rotations
                {
                    if (jointConditions[j + 3].HasValue)
                    {
                        // Each rotational condition draws a circle of radius jointScale, normal to
                        // its axis and centred 2·jointScale along it, which keeps it inside the
                        // 3·jointScale translation arrows.
                        Plane3 slider = new Plane3(coordinateSystem.Origin + 2 * jointScale * coordinateSystem.GetAxis(j),
                            coordinateSystem.GetAxis(j));
                        jointPreviewData.AddCircle(slider, jointScale, rotationalJointColor, weight: 2);

                        if (Math.Abs(jointConditions[j + 3].Value) > 1e-20)
                        {
                            jointPreviewData.AddAnnotation(slider.Origin, string.Format(renderArgs.Props.Reaction_number_fmt, jointConditions[j + 3].Value), rotationalJointColor, height:20, alignment:TextAlignment.MiddleJustified, lift:20);
                        }
                    }
                }
            }

            // The local function above runs only when called, so this guard still comes before any
            // drawing.
            if (beam.joint == null || !beam.is_visible || !beam.IsActive || feb_e == null) return;

            // display at elements start and end
            double[] loads = {0.0, feb_e.characteristicLength()};

            for (int li = 0; li < loads.Length; li++)
            {
                // placement of this visualisation of the joint in space is displaced by the displ at the pt on the beam.
                feb.PointState scaledPointState = beam.scaledState(feb_e, loads[li], global_model.lc_super_model_results, global_model);
                scaledPointState.scaleDisp(global_model.dp.basic.DisplacementScale);
                Point3 pos = ToSynoRo.ToPoint3(scaledPointState.pos(global_model.dp.basic.dispProjector.febProjector));

                // get element orientation
                Vector3[] vecs = beam.localCoSys(scaledPointState);

                //joints **************************************************

                var jointCoordinateSystem = new CoordinateSystem3(pos, vecs[0], vecs[1], vecs[2]);
                // li picks the end, with 0 for the start and 1 for the end, matching the element
                // parameters 0 and characteristic length in loads.
                List<double?> jointConditions = beam.joint.c_condition(li);

                GetPreviewData(jointCoordinateSystem, jointConditions, previewData);
            }
        }

        private static void DrawElementJoint(ModelSpring spring, RenderArg renderArgs, IModelPreviewData previewData)
        {
            double jointScale = renderArgs.Display.basic.JointScale;
            Model model = renderArgs.Model;
            // A zero JointScale would give zero-radius circles, so drawing is skipped.
            if (!spring.is_visible || !spring.IsActive || jointScale == 0) 
                return;

            Vector3[] localCoordinateSystem = spring.localCoSys(renderArgs.Model.nodes);
            // For example, a JointScale of 1 gives a radius of 0.2, and each centre sits 0.2
            // inward along local x, so each circle passes through its node.
            double springLength = 0.2 * jointScale;

            for (int i = 0; i < 2; i++)
            {
                Point3 nodePos = model.nodes[spring.node_inds[i]].pos_disp;
                Point3 supportCenter = i == 0
                    ? nodePos + localCoordinateSystem[0] * springLength
                    : nodePos - localCoordinateSystem[0] * springLength;
                // The circle's plane is normal to local z, so it lies in the plane that holds the
                // element's x-axis.
                previewData.AddCircle(
                    plane: new Plane3(supportCenter, localCoordinateSystem[2]),
                    radius: springLength,
                    color: Color.FromName("DarkGreen"),
                    weight: 15);
            }
        }
        private static void DrawElementJoint(ModelTruss e, RenderArg arg, IModelPreviewData previewData)
        {
            double jointScale = arg.Display.basic.JointScale;
            Model model = arg.Model;
            if (!e.is_visible || !e.IsActive || jointScale == 0)
                return;

            Vector3[] localCoordinateSystem = e.localCoSys(arg.Model.nodes);
            // Truss markers match the spring markers in size and placement and differ only in
            // color.
            double trussLength = 0.2 * jointScale;

            for (int i = 0; i < 2; i++)
            {
                Point3 nodePos = model.nodes[e.node_inds[i]].pos_disp;
                Point3 supportCenter = i == 0
                    ? nodePos + localCoordinateSystem[0] * trussLength
                    : nodePos - localCoordinateSystem[0] * trussLength;
                previewData.AddCircle(
                    plane: new Plane3(supportCenter, localCoordinateSystem[2]),
                    radius: trussLength,
                    color: Color.FromName("DarkOrange"),
                    weight: 15);
            }
        }
    }
}
