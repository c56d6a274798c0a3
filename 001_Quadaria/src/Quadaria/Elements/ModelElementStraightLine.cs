using feb;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Nodes;
using Quadaria.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;
using Model = Quadaria.Models.Model;
using Node = Quadaria.Nodes.Node;

namespace Quadaria.Elements
{
    /// <summary>
    /// Base class of straight line elements.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class ModelElementStraightLine : ModelElement, ISerializable
    {
        #region fields
        /// <summary>
        /// The cap is static, so setting or deserializing it changes the limit for every straight
        /// line element, not just this one.
        /// </summary>
        [DataMember]
        private static int _maximum_nCroSec = 500;
        [DataMember]
        private double _res_alpha;
        #endregion

        #region properties
        public static int maximum_nCroSec { set { _maximum_nCroSec = value; } }
        public double res_alpha
        {
            get { return _res_alpha; }
            private set { _res_alpha = value; }
        }
        #endregion

        #region methods_abstract
        public abstract double elementLength(Model model);
        public abstract double elementLength(feb.Element elem);
        public abstract feb.Element finite_element(feb.Model feb_model, List<feb.Node> nodes, LCCombiCollector lcIndexer, int id_num);
        protected abstract void addStressStrainMesh(List<IMesh> meshes, Model model, double ETen, double ECom, List<double> resValues, bool withCaps);
        #endregion

        #region constructors

        /// <summary>
        /// The resultant alpha starts from the builder's orientation angle and is then corrected by
        /// any given x, y or z orientation vectors when nodes are available.
        /// </summary>
        protected ModelElementStraightLine(int ind, BuilderElementStraightLine builder_elem, IReadOnlyList<int> node_inds, List<Node> nodes) : base(ind, builder_elem, node_inds)
        {
            res_alpha = builder_elem.Ori.Alpha;

            if (nodes != null)
                set_res_alpha(nodes);
        }

        /// <summary>
        /// Needed so the abstract base can be created without builder data, as the implementation
        /// of IModelElement requires.
        /// </summary>
        protected ModelElementStraightLine() { } // necessary to assure implements IModelElement

        /// <summary>
        /// The static section cap is overwritten from the stream, so loading an element resets the
        /// cap for all elements.
        /// </summary>
        protected ModelElementStraightLine(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _maximum_nCroSec = (int)info.GetValue("MaximumNCroSec", typeof(int));
            _res_alpha = (double)info.GetValue("ResAlpha", typeof(double));
        }
        #endregion

        #region methods_public
        public override void addStrainMesh(List<IMesh> meshes, Model model, List<double> strains, bool withCaps)
        {
            // Passing the same modulus for tension and compression scales strains into a
            // stress-like range for colouring.
            addStressStrainMesh(meshes, model, crosec.material.E(0), crosec.material.E(0), strains, withCaps);
        }

        public override void addStressMesh(List<IMesh> meshes, Model model, List<double> stresses, bool withCaps)
        {
            // A factor of 1.0 on both sides leaves the stresses unscaled.
            addStressStrainMesh(meshes, model, 1.0, 1.0, stresses, withCaps);
        }

        public override void addUtilizationMesh(List<IMesh> meshes, Model model, List<double> strains, bool withCaps)
        {
            // Utilization divides by ft in tension and by -fc in compression; nothing is drawn
            // when either strength is zero, which avoids dividing by zero.
            if (crosec.material.ft(0) != 0.0 && crosec.material.fc(0) != 0.0) addStressStrainMesh(meshes, model, crosec.material.ft(0), -crosec.material.fc(0), strains, withCaps);
        }

        public double buckling_length(BuilderElementStraightLine.BucklingDir dir)
        {
            return (builder_element as BuilderElementStraightLine).BucklingLength(dir);
        }
        public override Point3 cog(Model model)
        {
            Vector3 _totalEccentricity = totalEccentricity(model);
            return 0.5 * (model.nodes[node_inds[0]].pos + model.nodes[node_inds[1]].pos) + _totalEccentricity;
        }

        public override void drawCroSecForceOutput(Model model, List<Quadaria.Geometry.IMesh> meshes, List<PolyLine3> curves, 
                                          bool fillCSF, double scaling_factor, ElementStates_OLD elemStatesOld)
        {
            if (!this.IsActive || !this.is_visible)
                return;

            // index of force computed from each local stiffness force, positive, negative
            int[] force_to_dof_ind = new int[6] { 2, 1, 2, 2, 2, 1 };
            double f1 = model.dp.beam.croSecForcesScalekN;
            double f2 = model.dp.beam.croSecForcesScalekNm;
            // Forces use the kN scale and moments the kNm scale; Mz takes a negative scale, so its
            // diagram is drawn on the opposite side.
            double[] scale = new double[6] { f1, f1, f1, f2, f2, -f2 };
            Color [] color = new Color[6] { 
                INIReader.Instance().asColor("crosec_force_color_pos_Nx", Color.FromName("LightBlue")),
                INIReader.Instance().asColor("crosec_force_color_pos_Vy", Color.FromName("LightGreen")),
                INIReader.Instance().asColor("crosec_force_color_pos_Vz", Color.FromName("LightSkyBlue")),
                INIReader.Instance().asColor("crosec_force_color_pos_Mx", Color.FromName("OrangeRed")),
                INIReader.Instance().asColor("crosec_force_color_pos_My", Color.FromName("SeaGreen")),
                INIReader.Instance().asColor("crosec_force_color_pos_Mz", Color.FromName("CadetBlue")) };

            Color[] anti_color = new Color[6] { 
                INIReader.Instance().asColor("crosec_force_color_neg_Nx", Color.FromName("LightSalmon")),
                INIReader.Instance().asColor("crosec_force_color_neg_Vy", Color.FromName("LightCoral")),
                INIReader.Instance().asColor("crosec_force_color_neg_Vz", Color.FromName("LightPink")),
                INIReader.Instance().asColor("crosec_force_color_neg_Mx", Color.FromName("CadetBlue")),
                INIReader.Instance().asColor("crosec_force_color_neg_My", Color.FromName("DarkOrange")),
                INIReader.Instance().asColor("crosec_force_color_neg_Mz", Color.FromName("SandyBrown"))};

            // The mesh exists only when filling is requested; every later use of mesh is guarded
            // by fillCSF.
            Mesh3 mesh = fillCSF? new Mesh3() : null;

            for (int i = 0; i <= 5; i++)
            {
                if (model.dp.beam.displayCroSecForces[i])
                {
                    var polyline = new List<Point3>();
                    double old_val = 0.0;

                    for (int j = 0; j < elemStatesOld.Count; j++)
                    {
                        Point3 p = new Point3(elemStatesOld.BasePoints[j]);
                        // The diagram is offset from the axis point along the local axis picked by
                        // force_to_dof_ind, by the force times both scales.
                        double val = scale[i] * scaling_factor * elemStatesOld.States[j].force(i);
                        p.Add(val * elemStatesOld.Coosys[j][force_to_dof_ind[i]]);
                        polyline.Add(p);

                        if(fillCSF)
                        {
                            // Each section adds two vertices, the offset point then the axis
                            // point, so the previous section's pair sits at count-4 and count-3.
                            mesh.AddVertex(p);
                            mesh.AddVertex(elemStatesOld.BasePoints[j]);

                            // Colour follows the sign of the force; the Mz scale is negative, so
                            // its scaled value is negated back.
                            if ((i == 5 ? -val : val) > 0.0)
                            {
                                mesh.AddVertexColor(color[i]);
                                mesh.AddVertexColor(color[i]);
                            }
                            else
                            {
                                mesh.AddVertexColor(anti_color[i]);
                                mesh.AddVertexColor(anti_color[i]);
                            }

                            if (j > 0)
                            {
                                int vind_cnt = mesh.Vertices.Count;

                                // When one end value is zero, the offset point coincides with the
                                // axis, so a triangle is used instead of a quad, which avoids a
                                // degenerate face. Two zeros in a row add no face at all.
                                if (old_val == 0.0)
                                {
                                    if (val != 0.0)
                                        mesh.AddFace(vind_cnt - 3, vind_cnt - 1, vind_cnt - 2);
                                }
                                else if (val == 0.0)
                                    mesh.AddFace(vind_cnt - 4, vind_cnt - 3, vind_cnt - 1);
                                else
                                    mesh.AddFace(vind_cnt - 4, vind_cnt - 3, vind_cnt - 1, vind_cnt - 2);
                            }
                            // old_val only tracks the filled mesh, so it stays 0.0 when fillCSF is
                            // false.
                            old_val = val;
                        }
                    }

                    curves.Add(new PolyLine3(polyline));
                }
            }

            // The mesh is added only if at least one force was displayed; otherwise an empty mesh
            // would be emitted.
            if (fillCSF && mesh.Vertices.Count != 0)
            {
                mesh.ComputeNormals();
                mesh.Compact();
                meshes.Add(mesh);
            }
        }
        /// <summary>
        /// This returns nCroSec(model) evenly spaced relative positions from 0 to 1, with the end
        /// pinned to exactly 1 so rounding drift cannot go past the end. For example, 5 sections
        /// give 0, 0.25, 0.5, 0.75 and 1.
        /// </summary>
        public List<double> GetCrossSectionsPositions(Model model)
        {
            List<double> positions = new List<double> { 0.0 };
            // nCroSec is at least 2 when elementSectNumber is, which keeps the interval count at
            // or above 1 and prevents division by zero.
            int nCroSecs = nCroSec(model) - 1;
            double increment = 1.0 / nCroSecs;
            double nextPosition = increment;
            for (int i = 1; i < nCroSecs; i++)
            {
                positions.Add(nextPosition);
                nextPosition += increment;
            }
            positions.Add(1);

            return positions;
        }
        public override ElementStates_OLD GetCrossSectionsStates_OLD(Model model, LCSuperPosition lc_super_pos, bool displaced = false)
        {
            var elementStates = new ElementStates_OLD();

            if (!this.IsActive)
                return elementStates;
 
            feb.Element elem = model.febmodel.element(fe_id);
            // This uses the capped section count, unlike GetCrossSectionsPositions, so the two may
            // differ for long elements.
            int cs_cnt = nCroSec(model, elem);

            double l = elementLength(elem);
            // The spacing is an absolute length along the element, whereas GetElementStates works
            // with relative positions.
            double dl = l / (cs_cnt - 1);
            double x = 0.0;
            for (int i = 0; i < cs_cnt; i++)
            {
                // elementStates
                // - Getting scaled state
                feb.PointState state = scaledState(elem, x, lc_super_pos, model);
                elementStates.States.Add(state);

                // - BasePoint Position
                // Case elementStates displaced
                if (displaced)
                {
                    // - PointState scaled
                    state.scaleDisp(model.dp.basic.DisplacementScale);

                    feb.Vec3d disp_pos = state.pos(model.dp.basic.dispProjector.febProjector);
                    elementStates.BasePoints.Add(new Point3(disp_pos.x(), disp_pos.y(), disp_pos.z()));

                    // - Coosys displaced
                    elementStates.Coosys.Add(localCoSys(state));
                }
                else
                {
                    // - PointState base
                    feb.Vec3d pos_at = elem.pointOnAxis(x);
                    elementStates.BasePoints.Add(new Point3(pos_at.x(), pos_at.y(), pos_at.z()));

                    // - Coosys base
                    elementStates.Coosys.Add(localCoSys(elem));
                }

                x += dl;
            }

            return elementStates;
        }
        public Element1DState GetElementState(Model model, LCSuperPosition lcSuperPosition, double position)
        {
            if (!this.IsActive)
                return null;

            // position is relative to the element length and must lie within [0, 1].
            if (position < 0 || position > 1)
                throw new System.ArgumentOutOfRangeException("position", "The position cannot be lower then 0 or greater then 1.");

            double x;
            // The ends are snapped to exactly 0 and to the full length, so the end states are
            // sampled exactly at the nodes.
            if (Math.Abs(position) < double.Epsilon)
            {
                x = 0.0;
            }
            else if (Math.Abs(position - 1.0) < double.Epsilon)
            {
                x = this.elementLength(model);
            }
            else
            {
                double l = this.elementLength(model);
                x = (1 - position) * 0.0 + position * l;
            }
            feb.PointState state = this.scaledState(model.febmodel.element(fe_id), x, lcSuperPosition, model);
            state.scaleDisp(model.dp.basic.DisplacementScale);
            Point3 p = ToSynoRo.ToPoint3(state.pos(model.dp.basic.dispProjector.febProjector));

            Vector3[] cs = this.localCoSys(state);

            Element1DState elementState = new Element1DState(position) { BasePoint = p, Coosys = cs };
            elementState.SetForces(state.force(0), state.force(1), state.force(2), state.force(3), state.force(4), state.force(5));

            feb.Vec3d dispGlobal = state.dispTransGlobal();
            feb.Vec3d rotGlobal = state.dispRotGlobal();
            elementState.SetGlobalDisplacements(dispGlobal.x(), dispGlobal.y(), dispGlobal.z(), rotGlobal.x(), rotGlobal.y(), rotGlobal.z());

            return elementState;
        }

        public Element1DStatesCollection GetElementStates(Model model, LCSuperPosition lcSuperPosition, IEnumerable<double> positions, bool withVisualDisplacementScale = true)
        {
            var result = new Element1DStatesCollection();

            if (!this.IsActive)
                return result;

            feb.Element elem = model.febmodel.element(fe_id);

            var length = elementLength(model);
            foreach(var position in positions)
            {
                if (position < 0 || position > 1)
                    throw new System.ArgumentOutOfRangeException("positions", "The positions cannot be lower then 0 or greater then 1.");

                feb.PointState state = scaledStateAtT(elem, position, lcSuperPosition, model);

                // Scaling is optional, so callers that compute results can get true displacements
                // rather than the display exaggeration.
                if (withVisualDisplacementScale) state.scaleDisp(model.dp.basic.DisplacementScale);

                Point3 p = ToSynoRo.ToPoint3(state.pos(model.dp.basic.dispProjector.febProjector));

                Vector3[] cs = this.localCoSys(state);

                Element1DState elementState = new Element1DState(position) { BasePoint = p, Coosys = cs };
                elementState.SetForces(state.force(0), state.force(1), state.force(2), state.force(3), state.force(4), state.force(5));

                feb.Vec3d dispGlobal = state.dispTransGlobal();
                feb.Vec3d rotGlobal = state.dispRotGlobal();
                elementState.SetGlobalDisplacements(dispGlobal.x(), dispGlobal.y(), dispGlobal.z(), rotGlobal.x(), rotGlobal.y(), rotGlobal.z());

                result.TryAddState(elementState);
            }

            return result;
        }

        /// <summary>
        /// Returns true if the has zero-length.
        /// </summary>
        /// <param name="vertices">List of vertices of the model. The start and end point are retreived from this field.</param>
        public bool has_zero_length(IReadOnlyList<Node> vertices)
        {
            // The comparison is exact, so nearly coincident nodes do not count as zero length.
            return vertices[node_inds[0]].pos.Equals(vertices[node_inds[1]].pos);
        }
        /// <summary> Returns, whether the at least extreme point is inside a brep.
        /// This is used to check elements, when deactivated wall-elements should be transformed active again. </summary>
        /// <param name="inside_brep_tester">An object that can check if a point is inside a brep.</param>
        public override bool is_inside(IInsideBrep inside_brep_tester)
        {
            return inside_brep_tester.IsInside(this);
        }
        /// <summary> Returns if  the beam is vertical. </summary>
        public bool is_vertical(List<Node> nodes)
        {
            Vector3 v = nodes[this.node_inds[1]].pos - nodes[this.node_inds[0]].pos;
            double len = v.Length;
            // The element counts as vertical when the z part of its unit direction is at least
            // 1/verticality_tol. A zero-length element gives NaN here and so returns false.
            if ((Math.Abs(v.Z / len)) >= 1.0 / Utils.verticality_tol)
                return true;
            return false;
        }

        /// <summary>
        /// Get the base coordinate system at first end of straight line element.
        /// </summary>
        /// <param name="nodes"> list of nodes containing at least all nodes of this element. </param>
        /// <returns> unit vectors X-Y-Z composing the coordinate system.
        /// The 3 unit vectors are orientated along the element chord and are the rows of the output 3x3 matrix. 
        /// </returns>
        public Vector3[] localCoSys(IReadOnlyList<Node> nodes)
        {
            return this.localCoSys(nodes, this.res_alpha);
        }
        /// <summary>
        /// Get the base coordinate system at first end of straight line element, building the local matrix.
        /// </summary>
        /// <param name="pos">List of two points defining the beam</param>
        /// <param name="alpha">beam gamma rotation, aka "local x-axis rotation"</param>
        /// <returns> unit vectors X-Y-Z composing the coordinate system.
        /// The 3 unit vectors are orientated along the element chord and are the rows of the output 3x3 matrix. 
        /// </returns>
        public Vector3[] localCoSys(IReadOnlyList<Point3> pos, double alpha)
        {
            Vector3 dirx = pos[1] - pos[0];
            return BuilderElementStraightLineOrientation.localCoordinateSystem(dirx, alpha);
        }

        /// <summary>
        /// Get the base coordinate system at first end of straight line element, based on element resultanting alpha rotation.
        /// </summary>
        /// <param name="pos">List of two points defining the beam</param>
        /// <returns> unit vectors X-Y-Z composing the coordinate system.
        /// The 3 unit vectors are orientated along the element chord and are the rows of the output 3x3 matrix. 
        /// </returns>
        public Vector3[] localCoSys(IReadOnlyList<Point3> pos)
        {
            return this.localCoSys(pos, this.res_alpha);
        }

        public double maxCroSecForceOutput(Model model, double maxValue, Element1DStatesCollection statesCollection)
        {
            // maxValue seeds the running maximum, so calls can be chained across elements to get a
            // global maximum of the displayed components.
            double max = maxValue;
            foreach(BeamDofs d in Enum.GetValues(typeof(BeamDofs)))
            {
                if (model.dp.beam.displayCroSecForces[(int)d])
                {
                    foreach(Element1DState state in statesCollection)
                    {
                        var res = Math.Abs(state.GetForce(d));
                        max = max > res ? max : res;
                    }
                }
            }
            return max;
        }

        /// <summary> Compute position of the beam midpoint after beambendung. </summary>
        /// <param name="model"></param>
        /// <param name="lc_super_pos"></param>
        /// <returns></returns>
        public override Point3 midpoint_disp(Model model, LCSuperPosition lc_super_pos)
        {
            Point3 mid;
            if (model.febmodel != null && model.febmodel.displacementsReady())
            {
                feb.Element feb_elem = model.febmodel.element(fe_id);
                double mid_pos = elementLength(feb_elem) * 0.5;
                feb.PointState pst = scaledState(feb_elem, mid_pos, lc_super_pos, model);
                pst.scaleDisp(model.dp.basic.DisplacementScale);
                feb.Vec3d dmid = pst.pos(model.dp.basic.dispProjector.febProjector);
                // Without computed displacements, the base implementation is used instead.
                mid = new Point3(dmid.x(), dmid.y(), dmid.z());
            }
            else mid = base.midpoint_disp(model, lc_super_pos);
            return mid;
        }

        /// <summary> Updates the minimum and maximum axial strains of this element with respect to one load case superposition. </summary>
        public override void minmaxEpsX(ref double minEpsX, ref double maxEpsX, Model model, LCSuperPosition lc_super_pos)
        {
            if (!this.is_visible || !this.IsActive)
                return;

            feb.Element feb_elem = model.febmodel.element(fe_id);
            int csCnt = nCroSec(model, feb_elem);

            // Strains are collected separately for each load case in the superposition, and the
            // factors are not applied.
            foreach (KeyValuePair<string, double> p in lc_super_pos.factors)
            {
                string lc = p.Key;
                feb.VectStrain strains = feb_elem.strainsOnAxis(model.febmodel, csCnt, model.lc_combinator.lc_ind(lc));

                foreach (feb.CroSecStrain c in strains)
                    crosec.minmaxEps(c, ref minEpsX, ref maxEpsX);
            }
        }

        /// <summary> Number of cross sections to compute.
        /// The result is limited by the maximum number of cross sections.
        /// </summary>
        /// <param name="model"></param>
        /// <returns>
        /// The number of cross sections to compute.
        /// </returns>
        public int nCroSec(Model model, feb.Element elem)
        {
            int nCS;
            if (model.dp.basic.maxSectLength > 0.0)
                nCS = (int)(elementLength(elem) / model.dp.basic.maxSectLength + 1.0) + 1;
            else
                nCS = 2;
            // The floor is elementSectNumber and the ceiling is the static cap _maximum_nCroSec.
            nCS = Math.Min(Math.Max(nCS, model.dp.beam.elementSectNumber), _maximum_nCroSec);
            return nCS;
        }

        public int nCroSec(Model model)
        {
            int nCS;
            if (model.dp.basic.maxSectLength > 0.0)
                nCS = (int)Math.Ceiling(elementLength(model) / model.dp.basic.maxSectLength) + 1;
            else
                nCS = 2;
            nCS = Math.Max(nCS, model.dp.beam.elementSectNumber);
            return nCS;
        }

        /// <summary>
        /// Get points on straight line axis with distance in between less than the max_dist.
        /// </summary>
        /// <param name="max_dist"> max distance allowed between points on axis. </param>
        /// <param name="min_dist"> minimum distance between points on axis. </param>
        /// <returns>
        /// List of points where no distances are larger than max_dist, if the remainder is larger min_dist.
        /// </returns>
        public virtual List<Point3> pointsOnAxis(List<Node> nodes, double max_dist, double min_dist)
        {
            List<Point3> ret = new List<Point3>();
            Point3 p1 = nodes[node_inds[0]].pos;
            Point3 p2 = nodes[node_inds[1]].pos;
            double d = p1.DistanceTo(p2);
            // Adding 4 guarantees at least four segments. For example, d = 10 with max_dist = 3
            // gives n = 7 and h ≈ 1.43.
            int n = (int)(d / max_dist) + 4;
            double h = d / n;
            if (h < min_dist) return ret;
            Vector3 dp = p2 - p1;
            dp *= (h / d);
            // Only interior points are returned; both endpoints are excluded.
            for (int i = 1; i < n; i++)
            {
                ret.Add(new Point3(p1 + i * dp));
            }
            return ret;
        }

        /// <summary> Computes the resultant cross-section forces of an element in the master model.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="lc_super_pos">Superimposed load case for which resultant axial forces and bending moments 
        /// will be computed.</param>
        /// <param name="N">Resulting axial force.</param>
        /// <param name="V">Resulting shear force.</param>
        /// <param name="M">Resulting bending moment.</param>
        public override void resultantCroSecForces(Model model, LCSuperPosition lc_super_pos, out double N, out double V, out double M)
        {
            if (IsActive && this.fe_id >= 0)
            {
                var positions = GetCrossSectionsPositions(model);
                var states = GetElementStates(model, lc_super_pos, positions);

                N = 0.0;
                V = 0.0;
                M = 0.0;

                // Computing maximum forces of each CS
                foreach(var state in states)
                {
                    // N keeps its sign and holds the axial force with the largest magnitude. V and
                    // M are magnitudes combined from the two transverse components.
                    N = Math.Abs(N) > Math.Abs(state.GetForce(BeamDofs.t_x)) ? N : state.GetForce(BeamDofs.t_x);
                    double My = Math.Sqrt(state.GetForce(BeamDofs.r_y) * state.GetForce(BeamDofs.r_y) + state.GetForce(BeamDofs.r_z) * state.GetForce(BeamDofs.r_z));
                    double Vz = Math.Sqrt(state.GetForce(BeamDofs.t_y) * state.GetForce(BeamDofs.t_y) + state.GetForce(BeamDofs.t_z) * state.GetForce(BeamDofs.t_z));
                    V = V > Vz ? V : Vz;
                    M = M > My ? M : My;
                }
            }
            else
                M = N = V = 0.0;
        }

        public override void set_is_active(Model model, bool flg)
        {
            this.IsActive = flg;
            feb.Element feb_elem = model.febmodel.element(fe_id);
            // The solver element is first set active and then soft-killed when it is deactivated,
            // so it stays in the model rather than being removed.
            feb_elem.setActive();
            feb_elem.softKilled(!flg);
        }
        public override bool snapElement(List<Node> nodes, double limit_dist)
        {
            return characteristic_length(nodes) < limit_dist;
        }

        /// <summary>
        /// Returns the z1-offset of this element considering also the eccentricities of
        /// its cross-section.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public override Vector3 totalEccentricity(Model model)
        {
            if (!this.hasEccent)
                return new Vector3();

            Vector3 total_loc = this.ecce_loc; // contribution of element eccentricity
            if (this.crosec.hasEccent)
                total_loc.Add(this.crosec.ecce_loc); // contribution of cross-section eccentricity

            Vector3[] coSys = this.localCoSys(model.nodes, this.res_alpha);

            // The global eccentricity is added to the local eccentricity, which is converted to
            // global axes through the rows of the local system.
            Vector3 etotal = new Vector3(this.ecce_glo);
            for (int i = 0; i < 3; i++)
                etotal.Add(total_loc[i] * coSys[i]);

            return etotal;
        }

        /// <summary>
        /// Calculate x direction for given nodes.
        /// </summary>
        public Vector3 x_direction(feb.Node node1, feb.Node node2)
        {
            if (this.x_ori_given)
                return this.x_ori.Value;

            // Coincident nodes with no given orientation fall back to the global X axis so that an
            // axis always exists.
            return (node2.x() == node1.x() && node2.y() == node1.y() && node2.z() == node1.z()) ?
                new Vector3(1.0, 0.0, 0.0) // special case (x/y/z) only option
                : new Vector3(node2.x() - node1.x(), node2.y() - node1.y(), node2.z() - node1.z());
        }

        /// <summary>
        /// Calculate x direction for given nodes.
        /// </summary>
        public Vector3 x_direction(Point3 node1, Point3 node2)
        {
            if (this.x_ori_given)
                return (Vector3)this.x_ori;

            return (node2.Equals(node1)) ?
                new Vector3(1.0, 0.0, 0.0) // special case (x/y/z) only option
                : node2 - node1;
        }

        /// <summary>
        /// Get the unit vector along the axis of this element.
        /// </summary>
        /// <param name="model">model parent object containing all the other informations</param>
        /// <returns> unit vector along the beam. </returns>
        public Vector3 x_unit_vector(Model model)
        {
            Vector3 x_direction = this.x_direction(model.nodes[this.node_inds[0]].pos, model.nodes[this.node_inds[1]].pos);

            // A zero-length direction is returned unnormalized as a zero vector.
            double div = x_direction.Length;
            if (div != 0.0)
                x_direction /= div;
            return x_direction;
        }
        #endregion methods_public

        #region ISerializable Interface

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("MaximumNCroSec", _maximum_nCroSec);
            info.AddValue("ResAlpha", _res_alpha);
        }

        #endregion ISerializable Interface
        
        #region private methods

        /// <summary>
        /// Get the base coordinate system at first end of straight line element, building the local matrix.
        /// </summary>
        /// <param name="nodes"> list of nodes containing at least all nodes of this element. </param>
        /// <param name="alpha">beam gamma rotation, aka "local x-axis rotation"</param>
        /// <returns> unit vectors X-Y-Z composing the coordinate system.
        /// The 3 unit vectors are orientated along the element chord and are the rows of the output 3x3 matrix. 
        /// </returns>
        protected Vector3[] localCoSys(IReadOnlyList<Node> nodes, double alpha)
        {
            Point3 p1 = nodes[node_inds[0]].pos;
            Vector3 dirx = nodes[node_inds[1]].pos - p1;

            // A zero-length element has no chord, so the given x orientation is used when one
            // exists.
            if (has_zero_length(nodes))
                dirx = x_ori ?? dirx; // zero-length element
            
            return BuilderElementStraightLineOrientation.localCoordinateSystem(dirx, alpha);
        }

        private void set_res_alpha(List<Node> vertices)
        {
            double limit_parallel = INIReader.Instance().asDouble("limit_parallel", INIReader.default_limit_parallel);
            Vector3[] coSys = new Vector3[0];
            if (this.x_ori_given || this.y_ori_given || this.z_ori_given)
                coSys = this.localCoSys(vertices, 0);
            if (this.x_ori_given)
            {
                if (this.has_zero_length(vertices))
                    coSys = BuilderElementStraightLineOrientation.localCoordinateSystem(this.x_ori.Value, 0);
                else if (coSys[0] * this.x_ori < 0.0) // check angle of given orientation and current one
                {
                    node_inds_ = new List<int>() { node_inds[1], node_inds[0] }; // flip the direction
                    coSys[0] = -coSys[0]; // flip direction of coordinate system with element direction
                    coSys[2] = -coSys[2];
                }
            }

            bool y_applied = false; // check if y direction is applied, in any case coordinate system should be computed
            Vector3 y_vect_unit = new Vector3();
            if (this.y_ori_given)
            {
                double len = this.y_ori.Value.Length;
                if (len != 0.0)
                {
                    y_vect_unit = this.y_ori.Value / len;
                    // y is used only when it is not nearly parallel to the local x axis. Otherwise
                    // z must be given, or the method throws.
                    if (Math.Abs(coSys[0] * y_vect_unit) < limit_parallel) // is not parallel?
                        y_applied = true;
                    else if (!this.z_ori_given)
                        throw new Exception("orientation vector for y-axis (" + this.y_ori + ") is parallel to x-axis of beam. " +
                            "Beam can not be oriented. Add a z-axis orientation to solve that.");
                }
            }

            if (y_applied)
            {
                double cy = coSys[1] * y_vect_unit;
                double sy = coSys[2] * y_vect_unit;

                // This is the angle of the y orientation within the local y-z plane about x. When
                // y is used, any z orientation is ignored.
                double angle = Math.Atan2(sy, cy);
                this.res_alpha += angle; // adding rotation back to alpha
                return;
            }

            if (this.z_ori_given)
            {
                double len = this.z_ori.Value.Length;
                if (len != 0.0)
                {
                    Vector3 z_vect_unit = this.z_ori.Value / len;
                    if (Math.Abs(coSys[0] * z_vect_unit) > limit_parallel) // parallel?
                        throw new Exception("orientation vector for z-axis (" + this.z_ori + ") is parallel to x-axis of beam. " +
                            "Beam can not be oriented. Add a y-axis orientation to solve that.");
                    double cz = z_vect_unit * coSys[2];
                    // The sign is reversed compared with y because it measures z's rotation from
                    // local z toward local y.
                    double sz = z_vect_unit * coSys[1];

                    double angle = Math.Atan2(sz, cz);
                    this.res_alpha -= angle; // adding rotation back to alpha
                }
            }

        }
        #endregion methods_private
    }
}
