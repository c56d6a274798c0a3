/*
 * Builds the Rhino geometry that shows a structural model on the Grasshopper canvas: load arrows,
 * support symbols, support reactions and beam-end joint symbols. Each symbol comes either as solid
 * Breps or as light curves, chosen by the style flag. The four public Draw methods read the
 * model's visible load case, its superposition factors and its FE results, place symbols at node,
 * support or beam-end positions, and append them to the caller's GH_Structure or list. They share
 * a set of private builders that model each arrow, arc or support around the world Z axis at a
 * base point, then map it with PlaneToPlane onto the force direction or a local frame. All fields
 * are static read-only constants, so no state carries over between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;

using Quadaria.Models;
using Quadaria.Loads;
using Quadaria.Joints;
using Quadaria.Loads.Combinations;
using Quadaria.Supports;
using Quadaria.Elements;
using Quadaria.Geometry;

using Quadaria.GHopper.Loads;
using Quadaria.GHopper.Geometry;

using feb;
using Model = Quadaria.Models.Model;
using Joint = Quadaria.Joints.Joint;

namespace Quadaria.UIParametric
{
	/// <summary>
	/// All members are static, so the class is used without an instance.
	/// </summary>
	class GenSymbols
	{
        /// <summary>
        /// Branch indices of the GH_Structure that DrawLoads fills: gravity arrows go to {0},
        /// point-load forces to {1}, point-load moments to {2} and uniformly distributed line loads
        /// to {3}.
        /// </summary>
        private static readonly int path_gravity = 0;
        private static readonly int path_pload = 1;
        private static readonly int path_pload_moment = 2;
        private static readonly int path_unifromlyDload = 3;

        /// <summary>
        /// DrawReactions uses its own structure, with reaction forces in branch {0} and reaction
        /// moments in branch {1}.
        /// </summary>
        private static readonly int path_react_f = 0;
        private static readonly int path_react_m = 1;

        #region global variable

        // Vectors
        private static readonly Vector3d worldX = new Vector3d(1, 0, 0);
        private static readonly Vector3d worldY = new Vector3d(0, 1, 0);
        private static readonly Vector3d worldZ = new Vector3d(0, 0, 1);

        // tolerance
        private static readonly double tol = 0.001;

        // vector scale factor
        private static readonly double f_length = 1;
        private static readonly double f_alength = 3;

        // load arrow head & arrow pipe width
        private static readonly double ah_width = 0.1;
        /// <summary>
        /// Pipe radius of the line-load rails in the solid style: 0.1 / 5 = 0.02 model units, not
        /// multiplied by scale.
        /// </summary>
        private static readonly double a_pipe_width = ah_width / 5.0;

        // support arrow length
        private static readonly double supp_a_length = 1;
        // support offset circle 
        private static readonly double offset_circ = 0.4;
        // support dia circle 
        private static readonly double dia_circ = 0.25;
        // support height
        private static readonly double f_supp_h = 0.6;

        // reaction offset
        private static readonly double offset_m = -0.5;

        // joint properties
        private static readonly double r_joint_rot = 0.5;
        /// <summary>
        /// Joint sizes derived from r_joint_rot = 0.5: translational cylinder radius 0.125 and
        /// half-length 3.0, rotational disc half-thickness 0.125. JointCyl_RxRyRz and
        /// JointCyl_TxTyTz multiply each of these by scale.
        /// </summary>
        private static readonly double r_joint_trans = r_joint_rot / 4.0;
        private static readonly double h_joint_rot = r_joint_rot / 4.0;
        private static readonly double h_joint_trans = r_joint_rot * 6.0;

        #endregion
        #region public methods


        /// <summary>
        /// Draws the loads of the visible load case only. Every load whose LcName differs from that
        /// case's id is skipped, and every drawn magnitude is multiplied by the superposition
        /// factor stored under its LcName. The factors dictionary indexer throws
        /// KeyNotFoundException if a name is missing. With style true, Breps are appended;
        /// otherwise curves are appended.
        /// </summary>
        public static void DrawLoads(Model model, double scale, ref GH_Structure<IGH_GeometricGoo> loads_geo, ref bool style)
		{
			// get lc super position model
			int lcIdx = model.dp.basic.visibleLoadCase;
			// visibleLoadCase is an index into load_case_ids. Loads are matched against the id
			// string, not against the index.
			string lcId = model.lc_combinator.load_case_ids[lcIdx];

			// gravity loads
			if (model.gravities.Values.Count != 0)
			{
				// Gravity is stored in a dictionary keyed by load case id, so at most one gravity
				// arrow is drawn per call.
				GH_Path path = new GH_Path(path_gravity);
				if (model.gravities.ContainsKey(lcId))
				{
					GravityLoad grav;
					model.gravities.TryGetValue(lcId, out grav);
					// The factor scales the stored load to the level of the current superposition;
					// a factor of 0.5 halves the drawn arrow.
					double fac = model.lc_super_model_results.factors[grav.LcName];
					if (grav.force.Length > 0)
					{
						Vector3d force = (grav.force * fac).Convert();

						// With f_length 1, the tip sits at force*scale. The arrow builders extend
						// the shaft back along the force by |force|*scale, so the tail lands on
						// the world origin. Example: g = (0,0,-10) and scale 0.1 give a tip at
						// (0,0,-1) and a tail at (0,0,0).
						Point3d p0 = new Point3d(0, 0, 0) + (force * f_length * scale);
						if (style)
							loads_geo.Append(new GH_Brep(Arrow3D(p0, force, scale)), path);
						else
							loads_geo.Append(new GH_Curve(Arrow2D(p0, force, scale)), path);
					}
				}
			}

			// point loads
			if (model.ploads != null)
			{
				GH_Path path = new GH_Path(path_pload);
				foreach (Loads.PointLoad pload in model.ploads)
				{
					// LoadCase
					if (pload.LcName != lcId) continue;

					// get interpolation factor
					double fac = model.lc_super_model_results.factors[pload.LcName];

					// Point loads are drawn at the displaced node position pos_disp, not at the
					// undeformed position.
					Point3d pos = model.nodes[pload.node_ind].pos_disp.Convert();

					// Force
					if (pload.force.Length > 0)
					{
						Vector3d force = (pload.force * fac).Convert();

						// A local load gives its components in the node's frame. They are turned
						// by the node's current rotation from the FE model under the superposed
						// displacements, so the arrow follows the rotated node.
						if (pload.local)
						{
							feb.Quaternion rot = model.febmodel.node(pload.node_ind).rotation(model.febmodel, model.lc_super_model_displacements);
							feb.Vec3d v3 = new feb.Vec3d(force.X, force.Y, force.Z);
							feb.Vec3d trans = rot.rotatedVector(v3);
							force.X = trans.x();
							force.Y = trans.y();
							force.Z = trans.z();
						}

						// The arrow tip sits on the node and the shaft extends away on the side
						// opposite the force.
						if (style)
							loads_geo.Append(new GH_Brep(Arrow3D(pos, force, scale)), path);
						else
							loads_geo.Append(new GH_Curve(Arrow2D(pos, force, scale)), path);
					}

					// Moment
					if (pload.moment.Length > 0)
					{
						// Moments go to their own branch, separate from the force arrows of the
						// same load.
						GH_Path path2 = new GH_Path(path_pload_moment);
						Vector3d moment = (pload.moment * fac).Convert();
						// The moment symbol is moved off the node by 0.3 times the raw force
						// vector, without factor or scale. For a load with no force component, the
						// symbol sits on the node.
						Point3d offsetP = pos - ((pload.force).Convert() * 0.3);
						if (style)
						{
							Brep b = Moment3D(offsetP, moment, scale);
							// Moment3D returns null when the scaled magnitude is zero, which
							// happens here only when scale is 0. The check keeps nulls out of the
							// structure.
							if (b != null)
								loads_geo.Append(new GH_Brep(b), path2);
						}
						else
							loads_geo.Append(new GH_Curve(Moment2D(offsetP, moment, scale)), path2);
					}
				}
			}

			// element loads
			if (model.eloads != null)
			{
                // Loads are read from each element's Elem_loads list, and only
                // UniformlyDistLoad_OLD entries are drawn. model.eloads only gates the whole
                // block.
                GH_Path path = new GH_Path(path_unifromlyDload);
                foreach (ModelElement elem in model.elems)
                {
                    foreach (ElementLoad eload in elem.Elem_loads)
                    {
                        if(eload is Loads.Beam.UniformlyDistLoad_OLD liload)
						{ 
							// LoadCase
							if (liload.LcName != lcId) continue;

							ModelElement el = elem;

							// interpolation factor
							double fac = model.lc_super_model_results.factors[liload.LcName];

							// offset
							Vector3 offset = el.totalEccentricity(model);

							// start & end position
							Point3d p0 = (model.nodes[el.node_inds[0]].pos + offset).Convert();
							// Line loads are drawn between undeformed node positions shifted by
							// the element's total eccentricity. Point loads, by contrast, use
							// displaced positions.
							Point3d p1 = (model.nodes[el.node_inds[1]].pos + offset).Convert();

							// beam length parameter
							double l_per_seg = model.dp.basic.maxSectLength;

							// compute load vector
							feb.Element myBeam;
							Vector3[] localCoSys;
							Vector3d q;
							// In local orientation, Q's components weight the element's three
							// local axes, taken from the FE element. For example, Q = (0,0,-2)
							// becomes -2 times the third local axis.
							if (liload.LoadOrientation == Loads.LoadOrientation.local)
							{
								myBeam = model.febmodel.element(el.fe_id);
								localCoSys = el.localCoSys(myBeam);
								q = (localCoSys[0] * liload.Q.X +
										localCoSys[1] * liload.Q.Y +
										localCoSys[2] * liload.Q.Z).Convert();
								q = q * fac;

								// draw lineload
								if (style)
								{
									// LineLoad returns GeometryBase[], and this foreach casts each
									// element to Brep or Curve. The style passed to LineLoad must
									// therefore match the branch it is called from.
									foreach (Brep b in LineLoad(p0, p1, q, l_per_seg, style, scale))
										loads_geo.Append(new GH_Brep(b), path);
								}
								else
								{
									foreach (Curve b in LineLoad(p0, p1, q, l_per_seg, style, scale))
										loads_geo.Append(new GH_Curve(b), path);
								}
							}
							else if (liload.LoadOrientation == Loads.LoadOrientation.@global)
							{
								// convert to rhinoCommon type
								Vector3d lq = (liload.Q * fac).Convert();

								// draw lineload
								if (style)
								{
									foreach (Brep b in LineLoad(p0, p1, lq, l_per_seg, style, scale))
										loads_geo.Append(new GH_Brep(b), path);
								}
								else
								{
									foreach (Curve b in LineLoad(p0, p1, lq, l_per_seg, style, scale))
										loads_geo.Append(new GH_Curve(b), path);
								}
							}
							else
							{
								// For any other orientation, each nonzero component of Q becomes
								// its own line load along the matching world axis. For example, Q
								// = (1,0,-3) draws two rows of arrows, one along X and one along
								// Z.
								for (int i = 0; i < 3; i++)
								{
									if (liload.Q[i] != 0)
									{
										// apply load
										Vector3d ll = new Vector3d(0, 0, 0);
										// The Vector3d indexer maps 0, 1 and 2 to X, Y and Z, so
										// only component i is set.
										ll[i] = liload.Q[i] * fac;

										// draw lineload
										if (style)
										{
											foreach (Brep b in LineLoad(p0, p1, ll, l_per_seg, style, scale))
												loads_geo.Append(new GH_Brep(b), path);
										}
										else
										{
											foreach (Curve b in LineLoad(p0, p1, ll, l_per_seg, style, scale))
												loads_geo.Append(new GH_Curve(b), path);
										}
									}
								}
							}
						}
					}
                }
			}
		}

        

		/// <summary>
		/// Null entries in model.supports are skipped. The solid style adds one Brep per support;
		/// the curve style adds one curve per fixed direction.
		/// </summary>
		public static void DrawSupports(Model model, double scale, ref List<GeometryBase> support_geo, ref bool style)
		{
            // supports
            foreach (Support supp in model.supports)
            {
                if (supp != null)
                {
                    if (style)
                        support_geo.Add(GenSymbols.Support3D(supp, scale));
                    else
                    {
                        foreach (GeometryBase csup in GenSymbols.Support2D(supp, scale))
                            support_geo.Add(csup);
                    }
                }
            }
		}

		/// <summary>
		/// For each support, draws the nonzero components of its translational and rotational
		/// reactions for the visible load case. Each component is drawn as its own symbol along the
		/// world axis of the same index.
		/// </summary>
		public static void DrawReactions(Model model, double scale, ref GH_Structure<IGH_GeometricGoo> reactions_geo, ref bool style)
		{
			// get lc super position model
			int lcIdx = model.dp.basic.visibleLoadCase;
			string lcId = model.lc_combinator.load_case_ids[lcIdx];

			foreach (Support supp in model.supports)
			{
				Point3d pos = supp.position.Convert();
				// A new LCSuperPosition is built from the visible index for each of the two
				// queries.
				Vector3 transRes = supp.transReactForceLocal(model, new LCSuperPosition(lcIdx, model));
				Vector3 rotRes = supp.rotReactForceLocal(model, new LCSuperPosition(lcIdx, model));


				// transReac
				GH_Path path0 = new GH_Path(path_react_f);
				// Exact comparison with zero leaves out only reactions that are exactly zero; tiny
				// numerical reactions are still drawn.
				if (transRes.X != 0.0)
				{
					// The arrow tip sits on the support, with its length proportional to the
					// reaction component times scale.
					Vector3d fx = new Vector3d((transRes.X), 0, 0);
					if (style)
						reactions_geo.Append(new GH_Brep(Arrow3D(pos, fx, scale)), path0);
					else
						reactions_geo.Append(new GH_Curve(Arrow2D(pos, fx, scale)), path0);
				}

				if (transRes.Y != 0.0)
				{
					Vector3d fy = new Vector3d(0, (transRes.Y), 0);
					if (style)
						reactions_geo.Append(new GH_Brep(Arrow3D(pos, fy, scale)), path0);
					else
						reactions_geo.Append(new GH_Curve(Arrow2D(pos, fy, scale)), path0);
				}

				if (transRes.Z != 0.0)
				{
					Vector3d fz = new Vector3d(0, 0, (transRes.Z));
					if (style)
						reactions_geo.Append(new GH_Brep(Arrow3D(pos, fz, scale)), path0);
					else
						reactions_geo.Append(new GH_Curve(Arrow2D(pos, fz, scale)), path0);
				}

				// RotReac
				GH_Path path1 = new GH_Path(path_react_m);

				if (rotRes.X != 0.0)
				{
					Vector3d myVector = new Vector3d(rotRes.X, 0, 0);
					// Moment symbols are moved 0.5 units back along the axis of their component,
					// so the three possible arcs do not share a centre. This offset is not
					// multiplied by scale.
					Point3d newPos = pos + worldX * offset_m;
					if (style)
					{
						Brep b = Moment3D(newPos, myVector, scale);
						if (b != null)
							reactions_geo.Append(new GH_Brep(b), path1);
					}
					else
						reactions_geo.Append(new GH_Curve(Moment2D(newPos, myVector, scale)), path1);
				}

				if (rotRes.Y != 0.0)
				{
					Vector3d myVector = new Vector3d(0, rotRes.Y, 0);
					Point3d newPos = pos + worldY * offset_m;
					if (style)
					{
						Brep b = Moment3D(newPos, myVector, scale);
						if (b != null)
							reactions_geo.Append(new GH_Brep(b), path1);
					}
					else
						reactions_geo.Append(new GH_Curve(Moment2D(newPos, myVector, scale)), path1);
				}

				if (rotRes.Z != 0.0)
				{
					Vector3d myVector = new Vector3d(0, 0, rotRes.Z);
					Point3d newPos = pos + worldZ * offset_m;
					if (style)
					{
						Brep b = Moment3D(newPos, myVector, scale);
						if (b != null)
							reactions_geo.Append(new GH_Brep(b), path1);
					}
					else
						reactions_geo.Append(new GH_Curve(Moment2D(newPos, myVector, scale)), path1);
				}

			}

		}

		/// <summary>
		/// Draws a joint symbol at both ends of every visible, active beam that has a joint. Each
		/// symbol is placed at the deformed, projected end position and aligned with the beam's
		/// local frame there.
		/// </summary>
		public static void DrawJoints(Model model, double scale, ref List<GeometryBase> joint_geo, ref bool style)
		{
			// Nothing is drawn unless the model has at least one joint and at least one ModelBeam.
			if (model.joints.Any() && model.elems.OfType<ModelBeam>().Any())
			{
				// compute hinges for each beam
				foreach (ModelBeam el in model.elems.OfType<ModelBeam>())
				{
					// Beams without a joint, hidden beams and inactive beams are skipped.
					if (el.joint == null || el.is_visible == false || el.IsActive == false) continue;

					Joint jnt = el.joint;

					// A null FE model ends the whole method, not only the current beam.
					if (model.febmodel == null)
						return;

					feb.Element my_beam = model.febmodel.element(el.fe_id);

					// Positions 0 and characteristicLength are the two beam ends. Loop index 0 or
					// 1 also selects which end's joint condition is read.
					double [] states = new double[] { 0.0, my_beam.characteristicLength() };
					
					for (int i = 0; i < 2; i++)
					{
						// The end state comes from the superposed results. Its displacement is
						// multiplied by DisplacementScale and then projected, so the symbol
						// follows the drawn deformed shape.
						feb.PointState pos = el.scaledState(my_beam, states[i], model.lc_super_model_results, model);
						pos.scaleDisp(model.dp.basic.DisplacementScale);
						feb.Vec3d posVec3d = pos.pos(model.dp.basic.dispProjector.febProjector);
						Point3d p0 = new Point3d(posVec3d.x(), posVec3d.y(), posVec3d.z());
						Vector3[] local_CoSys_Quadaria = el.localCoSys(pos);

						// A degree of freedom counts as released when its condition has a value,
						// whatever that value is. The six flags go to Joint3D or to the curve
						// overload of Support2D.
						bool[] cond = jnt.c_condition(i).Select(c => c.HasValue).ToArray();
						// The local frame is built from the first two local axes at this end, with
						// p0 as origin.
						Plane local_CoSys_P = new Plane(p0, local_CoSys_Quadaria[0].Convert(), local_CoSys_Quadaria[1].Convert());
						
						if (style)
							joint_geo.Add(Joint3D(p0, cond, true, local_CoSys_P, scale));
						else
						{
							foreach (Curve jcrv in Support2D(p0, cond, true, local_CoSys_P, scale))
								joint_geo.Add(jcrv);
						}
					}
				}
			}
		}

        public static void DrawText(Model model, double scale, ref List<GeometryBase> text_geo, ref bool style)
        {
        }


        #endregion
        #region private symbol methods

        /// <summary>
        /// Draws one curve per set flag. Flags 0–2 give arrows along world X, Y and Z; flags 3–5
        /// give circles whose normals lie along X, Y and Z. All curves are built around world axes
        /// at p0 and, if has_localCoSys is set, mapped into local_CoSys. conditions must have at
        /// least six entries.
        /// </summary>
        private static Curve[] Support2D(Point3d p0, bool[] conditions, bool has_localCoSys, Plane local_CoSys, double scale)
        {
            // store all curves here
            List<Curve> crvs = new List<Curve>();


            // az | fa | my
            bool cond0 = conditions[0];
            bool cond1 = conditions[1];
            bool cond2 = conditions[2];
            bool cond3 = conditions[3];
            bool cond4 = conditions[4];
            bool cond5 = conditions[5];

            // Lines
            if (cond0)
            {
                // The tip is placed supp_a_length*scale along the axis. Arrow2D multiplies the
                // length by scale a second time, so the tail lands on p0 only when scale is 1. For
                // scale 2, the tip is at p0+2X and the tail at p0−2X.
                Vector3d myVector = worldX * supp_a_length * scale;
                Vector3d offset = worldX * (myVector.Length * f_length);
                Point3d newPos = p0 + offset;
                crvs.Add(Arrow2D(newPos, myVector, scale));
            }
            if (cond1)
            {
                Vector3d myVector = worldY * supp_a_length * scale;
                Vector3d offset = worldY * (myVector.Length * f_length);
                Point3d newPos = p0 + offset;
                crvs.Add(Arrow2D(newPos, myVector, scale));
            }
            if (cond2)
            {
                Vector3d myVector = worldZ * supp_a_length * scale;
                Vector3d offset = worldZ * (myVector.Length * f_length);
                Point3d newPos = p0 + offset;
                crvs.Add(Arrow2D(newPos, myVector, scale));
            }

            // circles
            if (cond3)
            {
                // The circle centre sits 0.4*scale along the axis, and dia_circ is passed to
                // Circle as its radius: 0.25*scale.
                Point3d myPoint = p0 + worldX * offset_circ * scale;
                Circle circ = new Circle(myPoint, dia_circ * scale);
                // A quarter turn about world Y moves the circle from the XY plane into the YZ
                // plane, so its normal runs along X.
                circ.Transform(Transform.Rotation(Math.PI / 2, worldY, myPoint));
                crvs.Add(circ.ToNurbsCurve());
            }
            if (cond4)
            {
                Point3d myPoint = p0 + worldY * offset_circ * scale;
                Circle circ = new Circle(myPoint, dia_circ * scale);
                // A quarter turn about world X puts the circle in the XZ plane, so its normal runs
                // along Y. The Z circle keeps the XY plane.
                circ.Transform(Transform.Rotation(Math.PI / 2, worldX, myPoint));
                crvs.Add(circ.ToNurbsCurve());
            }
            if (cond5)
            {
                Point3d myPoint = p0 + worldZ * offset_circ * scale;
                Circle circ = new Circle(myPoint, dia_circ * scale);
                crvs.Add(circ.ToNurbsCurve());
            }


            if (has_localCoSys)
            {
                // Each curve is moved from the world XY plane at p0 onto the local plane, which
                // keeps p0 fixed when the local plane's origin is p0.
                foreach (Curve c in crvs)
                {
                    Plane p = new Plane(p0, worldX, worldY);
                    c.Transform(Transform.PlaneToPlane(p, local_CoSys));
                }
            }


            return crvs.ToArray();
        }

        /// <summary>
        /// Same symbols as the point overload, but the flags, position and optional local frame are
        /// read from the support.
        /// </summary>
        private static Curve[] Support2D(Support supp, double scale)
        {
            // store all curves here
            List<Curve> crvs = new List<Curve>();


            // az | fa | my
            bool cond0 = supp.Condition[0];
            bool cond1 = supp.Condition[1];
            bool cond2 = supp.Condition[2];
            bool cond3 = supp.Condition[3];
            bool cond4 = supp.Condition[4];
            bool cond5 = supp.Condition[5];

            Point3d p0 = supp.position.Convert();

            // Lines
            if (cond0)
            {
                Vector3d myVector = worldX * supp_a_length * scale;
                Vector3d offset = worldX * (myVector.Length * f_length);
                Point3d newPos = p0 + offset;
                crvs.Add(Arrow2D(newPos, myVector, scale));
            }
            if (cond1)
            {
                Vector3d myVector = worldY * supp_a_length * scale;
                Vector3d offset = worldY * (myVector.Length * f_length);
                Point3d newPos = p0 + offset;
                crvs.Add(Arrow2D(newPos, myVector, scale));
            }
            if (cond2)
            {
                Vector3d myVector = worldZ * supp_a_length * scale;
                Vector3d offset = worldZ * (myVector.Length * f_length);
                Point3d newPos = p0 + offset;
                crvs.Add(Arrow2D(newPos, myVector, scale));
            }

            // circles
            if (cond3)
            {
                Point3d myPoint = p0 + worldX * offset_circ * scale;
                Circle circ = new Circle(myPoint, dia_circ * scale);
                circ.Transform(Transform.Rotation(Math.PI / 2, worldY, myPoint));
                crvs.Add(circ.ToNurbsCurve());
            }
            if (cond4)
            {
                Point3d myPoint = p0 + worldY * offset_circ * scale;
                Circle circ = new Circle(myPoint, dia_circ * scale);
                circ.Transform(Transform.Rotation(Math.PI / 2, worldX, myPoint));
                crvs.Add(circ.ToNurbsCurve());
            }
            if (cond5)
            {
                Point3d myPoint = p0 + worldZ * offset_circ * scale;
                Circle circ = new Circle(myPoint, dia_circ * scale);
                crvs.Add(circ.ToNurbsCurve());
            }


            if (supp.hasLocalCoosys)
            {
                foreach (Curve c in crvs)
                {
                    Plane p = new Plane(p0, worldX, worldY);
                    c.Transform(Transform.PlaneToPlane(p, supp.local_coosys.Convert()));
                }
            }


            return crvs.ToArray();
        }

        /// <summary>
        /// Builds a stacked solid support symbol below the support position. A foundation block
        /// comes first: a cube when flags 3 and 4 are both set, a pyramid when neither is set, and
        /// a prism when only one is set, rotated for flag 4. Beneath it come a cylinder or cube
        /// layer (by flag 5), a short cube, and a bottom that shows flags 0 and 1. The pieces are
        /// unioned and optionally turned into the local frame.
        /// </summary>
        private static Brep Support3D(Support supp, double scale)
        {
            // Check the condition of the support, and then produce the
            // proper 3D symbol.

            // -----------------------------
            // 3D BREP STEP 1: Initialize  :
            // -----------------------------

            #region init variables

            double f_H = f_supp_h * scale;
            // With scale 1: f_H = 0.6, cube_width = 0.3 (a half-width, giving a 0.6 footprint),
            // prism_length = 0.075, prism_width = cyl_r = 0.05, cyl_h = 0.12 and sphere_r = 0.108.
            double cube_width = f_H / 2;
            double prism_length = f_H / 8;
            double prism_width = f_H / 12;
            double cyl_r = f_H / 12;
            double cyl_h = f_H / 5;
            double sphere_r = cyl_h * 0.9;

            // az | fa | my
            bool cond0 = supp.Condition[0];
            bool cond1 = supp.Condition[1];
            bool cond2 = supp.Condition[2];
            bool cond3 = supp.Condition[3];
            bool cond4 = supp.Condition[4];
            bool cond5 = supp.Condition[5];

            // Without flag 2 (Z fixity), an empty Brep is returned and no symbol shows.
            if (!cond2) return new Brep();

            // 3D brep support geometry
            Brep sup = new Brep();

            // Pos0 of support on Z-axis
            List<Brep> s_brep = new List<Brep>();

            // Get true node position
            Point3d node = supp.position.Convert();


            #endregion

            #region found condition
            // --------------------------------------------
            // foundation 3D BREP STEP2: Create foundation
            // --------------------------------------------

            // fa & my = cube
            if (cond3 && cond4) { s_brep.Add(Cube(node, f_H, cube_width, tol)); } // CubeFoundation
            
            // --my==false & fa  == false--
            else if(!cond3 && !cond4 ) { s_brep.Add(Pyramid(node, f_H, cube_width, tol)); } // Full support --> Triangle foundation
            

            // --fa==true or my==true--
            else if (!cond3 && cond4 ) { s_brep.Add(Prism(node, f_H , cube_width, cond4, tol)); } // Prism or "skewd" prism foundation depending on condition
            

            else if (cond3 && !cond4) { s_brep.Add(Prism(node, f_H , cube_width, cond4, tol)); } // Prism or "skewd" prism foundation depending on condition

            else { s_brep.Add(Cube(node, f_H , cube_width, tol)); }

            // ---------------------------
            // 3D BREP STEP 3: Add support
            // ---------------------------
            
            // Add the brep to the node.

            // Small prism
            node.Z -= f_H ;
            // The node was lowered by f_H to the foundation's bottom. A cylinder of radius
            // cube_width and depth prism_width is drawn when flag 5 is off; a thin cube of the
            // same depth is drawn when it is on.
            if (!cond5)
            { s_brep.Add(CylRz(node, cube_width, prism_width).ToBrep(true,true)); } // Cylinder
            else
            { s_brep.Add(Cube(node, prism_width, cube_width, tol)); } // cube

            // cube
            node.Z -= prism_width;
            // Each layer starts at the current node Z and extends downward, so node.Z is lowered
            // after each one to stack the next layer directly below.
            s_brep.Add(Cube(node, cyl_r, cube_width, tol)); // shorter cube

            // half cube or "cylinders" used as hinges:
            node.Z -= cyl_r;

            // With X, Y and Z all fixed, a flat cube closes the stack.
            if (cond0 && cond1 && cond2) // fx, fy, fz
            {
                s_brep.Add(Cube(node, prism_length, cube_width, tol));
            }
            else if ((cond0 && !cond1 || !cond0 && cond1) && cond2) // fx or fy, and fz=true
            {
                // With exactly one of X or Y fixed, two roller cylinders of radius cyl_h are set
                // sphere_r lower, half a cube_width to either side of the centre.
                node.Z -= sphere_r;
                Point3d b_node = node;
                if (cond1) // fy==true
                {
                    b_node.X += cube_width / 2;
                }
                else
                {
                    b_node.Y += cube_width / 2;
                }

                // When flag 1 is set, the offsets run along X and CylXY turns the cylinders about
                // X, so their axes lie along Y. Otherwise the offsets run along Y and the axes lie
                // along X.
                s_brep.Add(CylXY(node, b_node, cyl_h, cube_width, cond1).ToBrep(true, true));

                if (cond1)
                {
                    b_node.X -= cube_width;
                }
                else
                {
                    b_node.Y -= cube_width;
                }

                s_brep.Add(CylXY(node, b_node, cyl_h, cube_width, cond1).ToBrep(true, true));
            }
            else if (!cond0 && !cond1 || !cond2) // the rest produces small spheres
            {
                // With neither X nor Y fixed, four spheres of radius cyl_h are placed at the
                // corners (±cube_width/2, ±cube_width/2), sphere_r below.
                node.Z -= sphere_r; // change the position after the z-axis
                node.X += cube_width / 2;
                node.Y += cube_width / 2;

                s_brep.Add(new Sphere(node, cyl_h).ToBrep());

                node.X -= cube_width;
                s_brep.Add(new Sphere(node, cyl_h).ToBrep());

                node.Y -= cube_width;
                s_brep.Add(new Sphere(node, cyl_h).ToBrep());

                node.X += cube_width;
                s_brep.Add(new Sphere(node, cyl_h).ToBrep());
            }
            #endregion

            // ------------BOOLEAN
            if (s_brep.Count > 1)
            {
                Brep[] u_brep;
                // The union needs more than one piece, which holds here because at least three
                // pieces are always added. If the union does not yield exactly one Brep, sup stays
                // the empty Brep.
                u_brep = Brep.CreateBooleanUnion(s_brep, tol);
                if (u_brep.Length == 1) { sup = u_brep[0]; }
            }
            else
            {
                throw new Exception("Supports ::: Not able to join Breps" + GH_RuntimeMessageLevel.Error.ToString());
            }

            if (supp.hasLocalCoosys)
            {
                Brep s_gen = sup;
                Plane p = new Plane(supp.position.Convert(), worldX, worldY);
                // The symbol is turned from the world XY plane at the support onto the plane
                // spanned by the local X and Y axes. The Z direction follows as their cross
                // product.
                s_gen.Transform(Transform.PlaneToPlane(p, new Plane(supp.position.Convert(), supp.local_coosys.XAxis.Convert(), supp.local_coosys.YAxis.Convert())));
                return s_gen;
            }
            else
                return sup;
        }

        /// <summary>
        /// Draws a line load as a rail on the beam, a second rail offset by -q*scale, and arrows at
        /// evenly spaced points with their tips on the beam and their tails on the offset rail.
        /// Solid style returns the union of pipes and 3D arrows, which may be several Breps; curve
        /// style returns the curves. l_per_seg must be positive: zero gives an infinite ratio, and
        /// Convert.ToInt32 rejects it with an OverflowException.
        /// </summary>
        private static GeometryBase[] LineLoad(Point3d p0, Point3d p1, Vector3d q, double l_per_seg, bool style, double scale)
        {
            // LineLoad
            Line line = new Line(p0, p1);
            NurbsCurve line0 = line.ToNurbsCurve();
            // The offset equals the arrow length |q|*scale, so each arrow's tail touches this
            // rail.
            Line second = new Line(p0 - q * f_length * scale, p1 - q * f_length * scale);
            NurbsCurve line2 = second.ToNurbsCurve();
            // The segment count rounds up. For example, a 5-unit beam with l_per_seg 2 gives
            // ceil(2.5) = 3 segments.
            int num = Convert.ToInt32(Math.Ceiling(line0.GetLength() / l_per_seg));
            Point3d[] pts;
            // With the end points included, DivideByCount returns num+1 points: 4 points at 0,
            // 1.667, 3.333 and 5 in the example above.
            line0.DivideByCount(num, true, out pts);
            if (style)
            {
                List<Brep> lbrep = new List<Brep>();
                // PipeCapMode.Round closes the rail ends so the pieces can be joined into solids
                // by the union.
                lbrep.AddRange(Brep.CreatePipe(line0, a_pipe_width, false, PipeCapMode.Round, false, tol, tol));
                foreach (Point3d p in pts)
                {
                    lbrep.Add(Arrow3D(p, q, scale));
                }
                lbrep.AddRange(Brep.CreatePipe(line2, a_pipe_width, false, PipeCapMode.Round, false, tol, tol));

                GeometryBase[] geoBases;
                geoBases = Brep.CreateBooleanUnion(lbrep, tol);
                return geoBases;
            }
            else
            {
                List<GeometryBase> lp = new List<GeometryBase>();
                lp.Add(line0);
                foreach (Point3d p in pts)
                {
                    lp.Add(Arrow2D(p, q, scale));
                }
                lp.Add(line2);
                return lp.ToArray();
            }
        }

        /// <summary>
        /// Returns one polyline arrow whose tip is at p0 and whose tail is |force|*scale behind it,
        /// opposite the force. Example: force length 2 and scale 1 give a 2-unit shaft and a head
        /// 0.057 deep and 0.029 wide to each side.
        /// </summary>
        private static Curve Arrow2D(Point3d p0, Vector3d force, double scale)
        {
            // The force length is multiplied by the scale here; callers hand the force unscaled.
            double l1 = force.Length * scale; // Arrow lenght

            double w2 = l1 / 35; // width2
            double tipwidth = l1 / 70;

            // represent points between p0 and p1
            Point3d[] a = new Point3d[11];

            // vector defines movement from on point to another
            Vector3d vP = new Vector3d(0, 0, -w2);

            // start & end 
            a[0] = p0;
            // The outline is traced as one polyline: tip, head base, one head corner, back to the
            // tip, and so on for the four corners, ending at the tail a[10]. The result is a
            // four-fin head on a single shaft.
            a[3] = p0;
            a[7] = p0;

            a[1] = p0 + vP;
            a[5] = a[1];
            a[9] = a[1];

            vP.X = tipwidth;
            vP.Z = 0;

            a[2] = a[1] + vP;
            a[4] = a[1] - vP;

            // a corner
            vP.X = 0;
            vP.Y = tipwidth;
            a[6] = a[1]- vP;
            a[8] = a[1]+ vP;

            vP.X = 0;
            vP.Y = 0;
            vP.Z = -l1;

            a[10] = p0 + vP;


            // The arrow is built along −Z below p0. Mapping world Z onto the force direction puts
            // the tail on the side opposite the force.
            Plane renderPlane = new Plane(p0, worldZ);
            Plane curPlane = new Plane(p0, force);
            Polyline rectangle0 = new Polyline(a);
            rectangle0.Transform(Transform.PlaneToPlane(renderPlane, curPlane));

            Curve newCurve = rectangle0.ToPolylineCurve();
            return newCurve;
        }

        /// <summary>
        /// Builds a solid arrow of total length |force|*scale, with its cone apex at p0 and its
        /// shaft extending on the side opposite the force.
        /// </summary>
        private static Brep Arrow3D(Point3d p0, Vector3d force, double scale)
        {
            double l1 = force.Length * scale; // Arrow lenght

            double w2 = l1 / 200;
            double rBase = l1 / 12;
            double rTop = l1 / 22;

            // prepare boolean brep
            Brep myBrep = new Brep();
            List<Brep> m_brp = new List<Brep>();

            // (1) wire plane
            Plane renderPlane = new Plane(p0, worldZ);
            // The target normal is −force, so the +Z extent of the model ends up behind the tip.
            Plane curPlane = new Plane(p0, force * -1);

            // (2) the cone
            Cone myCn = new Cone(renderPlane, rBase, rTop);
            // Cone takes height then radius, with its apex at the plane origin. The head is
            // therefore l1/12 long with base radius l1/22; for l1 = 12, that is 1 long and 0.545
            // wide.
            m_brp.Add(myCn.ToBrep(true)); // Captop

            // (3) the cylinder
            Circle myC2 = new Circle(myCn.BasePoint, w2);
            // The shaft starts at the cone base and runs l1 − l1/12, so cone and shaft together
            // measure exactly l1.
            Cylinder myCyl = new Cylinder(myC2, l1 - rBase);
            m_brp.Add(myCyl.ToBrep(true, true));

            if (m_brp.Count > 1)
            {
                Brep[] u_brep;
                u_brep = Brep.CreateBooleanUnion(m_brp, tol);
                // If the union does not return exactly one Brep, the empty Brep is transformed and
                // returned.
                if (u_brep.Length == 1) { myBrep = u_brep[0]; }
            }
            else
            {
                throw new Exception("Loads ::: Not able to join Breps");
            }

            myBrep.Transform(Transform.PlaneToPlane(renderPlane, curPlane));
            return myBrep;

        }

        /// <summary>
        /// Returns a 270° arc of radius |m|*scale/20 with a small four-fin arrowhead at its start,
        /// laid in the plane whose normal is m. The sign of m's component sum decides the direction
        /// of the arc.
        /// </summary>
        private static Curve Moment2D(Point3d p0, Vector3d m, double scale)
        {
            double cr = m.Length * scale;
            double rA = cr / 20;
            double hArr = cr / 35; // h_arrow
            double rArr = cr / 70; // r_arrow

            Vector3d d = new Vector3d(0, 0, 1);

            // rho initiation
            Plane temp1 = new Plane(p0, d);
            Plane temp = new Plane(p0, m);

            // Circle, 
            double angle = (2 * Math.PI - Math.PI / 2);
            // 2π − π/2 gives a three-quarter circle, leaving a gap that shows the direction of
            // rotation.
            Arc arc = new Arc(temp1, rA, angle);

            // Check if reverse arc orientation is needed is needed for the 3 main axies
            double dCheck = (m.X + m.Y + m.Z);

            Vector3d tanArc = arc.TangentAt(0);

            // For a moment along one axis, the component sum is that component, so a negative
            // moment reverses the arc. For example, m = (0,-4,0) gives −4 and a reversed arc.
            if (dCheck < 0)
            {
                arc.Reverse();
            }

            // Arrow
            Plane temp2 = new Plane(arc.PointAt(0), tanArc * -1);
            // The head plane sits on the arc start, facing against the tangent, and is pulled back
            // one head length along the tangent.
            temp2.Transform(Transform.Translation(tanArc * (-hArr)));

            // polycurve to hold shape
            PolyCurve lm = new PolyCurve();

            lm.Append(arc);
            // MArrow builds the head at p0 in temp1 and maps it into temp2, so the head's apex
            // lands on temp2's origin.
            lm.Append(MArrow(p0, hArr, rArr, temp1, temp2));

            // The arc and head are built in world XY at p0, then turned so their normal follows m.
            lm.Transform(Transform.PlaneToPlane(temp1, temp));

            return lm.ToNurbsCurve();
        }

        /// <summary>
        /// Solid version of Moment2D: a piped 270° arc with a cone head, built in world XY and
        /// turned so its normal is −m. Returns null when |m|*scale is zero.
        /// </summary>
        private static Brep Moment3D(Point3d p0, Vector3d m, double scale)
        {
            double cr = m.Length * scale;
            if (cr == 0) return null;
            // Example with |m| = 10 and scale 1: arc radius 0.5, pipe radius 0.05, head length
            // 0.286 and head radius 0.143.
            double h = cr / 20;
            double r_wire = cr / 200;
            double r_arrow = cr / 35;
            double r_top = cr / 70;


            List<Brep> prep = new List<Brep>();
            Plane temp1 = new Plane(p0, worldZ);
            // m is negated in place, so both the reversal test and the target plane use −m.
            Plane temp = new Plane(p0, m = m * -1);

            // Circle, 
            double angle = (2 * Math.PI - Math.PI / 2);
            Arc arc = new Arc(temp1, h, angle);

            // Check if reverse arc orientation is needed is needed for the 3 main axies
            double dCheck = (m.X + m.Y + m.Z);

            Vector3d tanArc = arc.TangentAt(0);

            // For example, m = (0,0,5) becomes (0,0,-5); the sum is −5, so the arc is reversed.
            if (dCheck < 0)
            {
                arc.Reverse();
            }

            // Create Arc
            Brep[] pipe = Brep.CreatePipe(arc.ToNurbsCurve(), r_wire, false, PipeCapMode.Flat, false, tol, tol);
            // CreatePipe can return several pieces, and all of them go into the union list.
            foreach (Brep b in pipe)
            {
                prep.Add(b);
            }

            // Arrow
            Plane arrowTemp = new Plane(arc.PointAt(0), tanArc);
            // The cone's apex sits one head length back along the tangent, with its base on the
            // arc's start point.
            arrowTemp.Transform(Transform.Translation(tanArc * (-r_arrow)));
            Cone temp2 = new Cone(arrowTemp, r_arrow, r_top);

            // add array to brep
            prep.Add(temp2.ToBrep(true));



            Brep myBrep = new Brep();
            // A single piece is used as is; if a union returns anything but one Brep, the empty
            // Brep is kept.
            if (prep.Count > 1)
            {
                Brep[] u_brep;
                u_brep = Brep.CreateBooleanUnion(prep, tol);
                if (u_brep.Length == 1) { myBrep = u_brep[0]; }
            }
            else
            {
                myBrep = prep[0];
            }

            myBrep.Transform(Transform.PlaneToPlane(temp1, temp));
            return myBrep;
        }

        /// <summary>
        /// Builds the solid joint symbol from six flags, with translations at indices 0–2 and
        /// rotations at 3–5. All three rotations set give one sphere. Otherwise each set rotation
        /// adds a disc whose axis lies along the matching X, Y or Z direction, and each set
        /// translation adds a long thin cylinder along that direction. The union is returned.
        /// Without any flag, an empty Brep is returned.
        /// </summary>
        private static Brep Joint3D(Point3d p0, bool[] condition, bool has_localCoSys, Plane local_CoSys, double scale)
        {
            // fx, fy, fz, ax, my, az

            List<Brep> s_brep = new List<Brep>();

            Plane myPlane = new Plane(p0, worldX, worldY);
            if (condition[3] || condition[4] || condition[5])  // rotational
            {
                if (condition[3] && condition[4] && condition[5]) // RxRyRz
                {
                    // The sphere is centred on p0 with radius 0.5*scale and is not transformed,
                    // since it looks the same in any frame.
                    s_brep.Add(new Sphere(p0, r_joint_rot * scale).ToBrep());
                }
                else // Rotational
                {
                    if (condition[3])
                    {
                        // Passing worldY with z false turns the disc's normal from Z onto X, so
                        // the rotation about X is shown as a disc facing along X.
                        Brep jntCyl = JointCyl_RxRyRz(p0, myPlane, worldY, scale, false);
                        if (has_localCoSys)
                        {
                            jntCyl.Transform(Transform.PlaneToPlane(myPlane, local_CoSys));
                        }
                        s_brep.Add(jntCyl);
                    }
                    if (condition[4])
                    {
                        // Turning about world X puts the disc's normal along the Y line.
                        Brep jntCyl2 = JointCyl_RxRyRz(p0, myPlane, worldX, scale, false);
                        if (has_localCoSys)
                        {
                            jntCyl2.Transform(Transform.PlaneToPlane(myPlane, local_CoSys));
                        }
                        s_brep.Add(jntCyl2);
                    }
                    if (condition[5])
                    {
                        // condition[5] is true inside this block, so the disc keeps its Z normal
                        // and is not turned.
                        Brep jntCyl3 = JointCyl_RxRyRz(p0, myPlane, worldZ, scale, condition[5]);
                        if (has_localCoSys)
                        {
                            jntCyl3.Transform(Transform.PlaneToPlane(myPlane, local_CoSys));
                        }
                        s_brep.Add(jntCyl3);
                    }
                }
            }
            if (condition[0] || condition[1] || condition[2]) // Translation x,y,z
            {
                if (condition[0])
                {
                    // The translation cylinder lies along the world axis, or along the local
                    // frame's axis when a frame is given. No plane mapping is applied to it
                    // afterwards.
                    Vector3d vd = myPlane.XAxis;
                    if (has_localCoSys)
                    {
                        vd = local_CoSys.XAxis;
                    }
                    s_brep.Add(JointCyl_TxTyTz(p0, myPlane, vd, scale));
                }
                if (condition[1])
                {
                    Vector3d vd = myPlane.YAxis;
                    if (has_localCoSys)
                    {
                        vd = local_CoSys.YAxis;
                    }
                    s_brep.Add(JointCyl_TxTyTz(p0, myPlane, vd, scale));
                }
                if (condition[2])
                {
                    Vector3d vd = myPlane.ZAxis;
                    if (has_localCoSys)
                    {
                        vd = local_CoSys.ZAxis;
                    }
                    s_brep.Add(JointCyl_TxTyTz(p0, myPlane, vd, scale));
                }
            }
            Brep jntBrep = new Brep();
            // Unlike the other builders, a union that does not give exactly one Brep throws here.
            if (s_brep.Count > 1)
            {
                Brep[] u_brep;
                u_brep = Brep.CreateBooleanUnion(s_brep, tol);
                if (u_brep.Length == 1) { jntBrep = u_brep[0]; }
                else
                {
                    throw new Exception(":: Joints3D - Not able to join Breps");
                }
            }
            else if (s_brep.Count == 1)
            {
                jntBrep = s_brep[0];
            }
            return jntBrep;
        }
        #endregion
        #region static brep methods

        /// <summary>
        /// Builds a box whose top face is a square of half-width width centred on p, extending
        /// length downward. Example: width 0.3 and length 0.6 give a 0.6 × 0.6 × 0.6 cube hanging
        /// below p.
        /// </summary>
        private static Brep Cube(Point3d p, double length, double width, double tol)
        {
            // Create a new table with all points of the 3d-brep
            Point3d[] pts = new Point3d[8];

            // Vector to move points around
            Vector3d right = new Vector3d() { X = width, Y = width, Z = 0 };

            // start point, bottom
            pts[0] = p + right;

            // first key point
            right.X = -2.0 * width;
            right.Y = 0;
            pts[1] = pts[0] + right;

            // second key point
            right.X = 0;
            right.Y = -2.0 * width;
            pts[2] = pts[1] + right;

            // third key point
            right.X = 2.0 * width;
            right.Y = 0;
            pts[3] = pts[2] + right;

            // Up to foundation level
            right.X = 0;
            right.Y = 0;
            right.Z = -length;

            // repeat the process 4 times
            pts[4] = pts[0] + right;
            pts[5] = pts[1] + right;
            pts[6] = pts[2] + right;
            pts[7] = pts[3] + right;

            // The six faces are joined with tolerance 0.001. If they do not form exactly one
            // solid, an empty Brep is returned.
            Brep[] s_brep = Brep.CreateSolid(new Brep[] {
                Brep.CreateFromCornerPoints(pts[0], pts[1], pts[2], pts[3], tol),
                Brep.CreateFromCornerPoints(pts[3], pts[2], pts[6], pts[7], tol),
                Brep.CreateFromCornerPoints(pts[0], pts[3], pts[7], pts[4], tol),
                Brep.CreateFromCornerPoints(pts[0], pts[1], pts[5], pts[4], tol),
                Brep.CreateFromCornerPoints(pts[1], pts[2], pts[6], pts[5], tol),
                Brep.CreateFromCornerPoints(pts[4], pts[5], pts[6], pts[7], tol)
            }, 0.001);

            Brep sup = new Brep();
            if (s_brep.Length == 1)
            {
                sup = s_brep[0];
            }

            return sup;
        }

        /// <summary>
        /// Builds a triangular prism with its top ridge through p along Y, running from p−width to
        /// p+width, and a 2·width square base length below. When ry is true, it is turned a quarter
        /// turn about Z through p, so the ridge runs along X.
        /// </summary>
        private static Brep Prism(Point3d p, double length, double width, bool ry, double tol)
        {
            // Create a new table with all points of the 3d-brep
            Point3d[] pts = new Point3d[6];

            // Vector to move points around
            Vector3d right = new Vector3d() { X = 0, Y = width, Z = 0 };

            // Create start and end points
            pts[0] = p + right;
            pts[1] = p - right;

            // Create a diagonal line up to the base level
            right.X = width;
            right.Y = 0;
            right.Z = -length;

            pts[2] = pts[1] + right;
            pts[4] = pts[0] + right;

            right.X = -width;
            right.Y = 0;
            right.Z = -length;

            pts[3] = pts[1] + right;
            pts[5] = pts[0] + right;


            // Five faces: two sloped rectangles, two triangular ends and the bottom rectangle. If
            // they do not join into exactly one solid, the Brep stays empty; a rotation when ry is
            // set is then applied to the empty Brep.
            Brep[] s_brep = Brep.CreateSolid(new Brep[] {
                Brep.CreateFromCornerPoints(pts[0], pts[1], pts[2], pts[4], tol),
                Brep.CreateFromCornerPoints(pts[5], pts[3], pts[1], pts[0], tol),
                Brep.CreateFromCornerPoints(pts[0], pts[4], pts[5], tol),
                Brep.CreateFromCornerPoints(pts[1], pts[3], pts[2], tol),
                Brep.CreateFromCornerPoints(pts[3], pts[5], pts[4], pts[2], tol),
            }, tol);

            Brep sup = new Brep();
            if (s_brep.Length == 1)
            {
                sup = s_brep[0];
            }
            if (ry) { sup.Rotate(Math.PI / 2, worldZ, p); }
            return sup;
        }

        /// <summary>
        /// Builds a four-sided pyramid with its apex at p and a square base at (±width, ±width)
        /// length below. offset equals width because tan(π/4) is 1. Example: width 0.3 and length
        /// 0.6 give a 0.6-wide base 0.6 below the apex.
        /// </summary>
        private static Brep Pyramid(Point3d p, double length, double width, double tol)
        {
            // 45 degrees / pi/4
            double offset = width*Math.Tan(Math.PI / 4);

            Point3d[] pts = new Point3d[6];

            Vector3d right = new Vector3d();

            // set start pt
            pts[0] = p;

            // lower right point
            right.X = width;
            right.Y = offset;
            right.Z = -length;
            pts[1] = p + right;

            // lower left point
            right.X = -width;
            pts[2] = p + right;

            // point on x-lower-axis
            right.X = 0;
            right.Y = 0;
            pts[3] = p + right;

            // right upper point
            right.X = -width;
            right.Y = -offset;
            pts[4] = p + right;

            // left upper point
            right.X = width;
            pts[5] = p + right;

            // Four triangles from the apex and the base quad are joined; the Brep stays empty
            // unless exactly one solid results.
            Brep[] s_brep = Brep.CreateSolid(new Brep[] {
                Brep.CreateFromCornerPoints(p, pts[1], pts[2], tol),
                Brep.CreateFromCornerPoints(p, pts[2], pts[4], tol),
                Brep.CreateFromCornerPoints(p, pts[4], pts[5], tol),
                Brep.CreateFromCornerPoints(p, pts[5], pts[1], tol),
                Brep.CreateFromCornerPoints(pts[1], pts[2], pts[4], pts[5], tol)
            }, tol);

            Brep sup = new Brep();
            if (s_brep.Length == 1)
            {
                sup = s_brep[0];
            }

            return sup;
        }

        /// <summary>
        /// The circle lies parallel to world XY at p. With Height1 set to −height, the cylinder
        /// runs from p down by height.
        /// </summary>
        private static Cylinder CylRz(Point3d p, double radius, double height)
        {
            Circle myC = new Circle(p, radius);
            Cylinder myCyl = new Cylinder(myC);
            myCyl.Height1 = -height;
            return myCyl;
        }

        /// <summary>
        /// The circle is centred on tp, then turned a quarter turn about X (y true) or Y through p.
        /// An offset of tp along that same axis is kept. The cylinder spans ±width along the new
        /// normal, 2·width long in total.
        /// </summary>
        private static Cylinder CylXY(Point3d p, Point3d tp, double radius, double width, bool y)
        {
            Circle myC = new Circle(tp, radius);
            if (y)
            {
                myC.Transform(Transform.Rotation(Math.PI / 2, worldX, p));
            }
            else
            {
                myC.Transform(Transform.Rotation(Math.PI / 2, worldY, p));
            }
            Cylinder myCyl = new Cylinder(myC);
            myCyl.Height1 = -width;
            myCyl.Height2 = width;
            return myCyl;
        }

        /// <summary>
        /// Builds a small four-fin arrowhead polyline with its apex at p and its base h_arrow below
        /// along −Z. Spokes of length r_arrow run to ±X and ±Y and back to the apex. The result is
        /// then mapped from temp1 to temp3.
        /// </summary>
        private static Curve MArrow(Point3d p, double h_arrow, double r_arrow, Plane temp1, Plane temp3)
        {
            Point3d[] tPts = new Point3d[8];

            Vector3d vDir = new Vector3d();
            vDir.Z = -h_arrow;
            // Start
            tPts[0] = p + vDir;

            vDir.X = r_arrow;
            vDir.Z = 0;
            tPts[1] = tPts[0] + vDir;
            tPts[2] = p;

            vDir.X = 0;
            vDir.Y = r_arrow;
            tPts[3] = tPts[0] + vDir;

            vDir.Y = -r_arrow;
            tPts[4] = tPts[0] + vDir;
            tPts[5] = p;

            vDir.X = -r_arrow;
            vDir.Y = 0;
            tPts[6] = tPts[0] + vDir;
            tPts[7] = tPts[0];

            Polyline m_arrow = new Polyline(tPts);

            m_arrow.Transform(Transform.PlaneToPlane(temp1, temp3));

            return m_arrow.ToNurbsCurve();
        }

        /// <summary>
        /// Builds a disc of radius 0.5*scale and thickness 0.25*scale centred on p0, with its
        /// normal along the plane's Z axis.
        /// </summary>
        private static Brep JointCyl_RxRyRz(Point3d p0, Plane plane, Vector3d axis, double scale, bool z)
        {
            Circle circ = new Circle(plane, p0, r_joint_rot * scale);
            Cylinder jntCyl = new Cylinder(circ);
            jntCyl.Height1 = -h_joint_rot * scale;
            jntCyl.Height2 = h_joint_rot * scale;
            Brep jCyl = jntCyl.ToBrep(true, true);
            // When the z release is set, a cylinder whose circle lies in the XY plane keeps its Z
            // axis; otherwise it is turned a quarter turn about the given axis.
            if (!z)
                jCyl.Transform(Transform.Rotation(Math.PI / 2, axis, p0));
            // When z is false, the disc is turned a quarter turn about axis through p0. For axis =
            // worldY, the normal moves from Z to X.
            return jCyl;
        }

        /// <summary>
        /// Builds a cylinder of radius 0.125*scale and length 6*scale centred on p0. PlaneToPlane
        /// turns its axis from the plane's normal onto axis.
        /// </summary>
        private static Brep JointCyl_TxTyTz(Point3d p0, Plane plane, Vector3d axis, double scale)
        {
            Circle circ = new Circle(plane, p0, r_joint_trans * scale);
            Cylinder jntCyl = new Cylinder(circ);
            jntCyl.Height1 = -h_joint_trans * scale;
            jntCyl.Height2 = h_joint_trans * scale;
            Brep jCyl = jntCyl.ToBrep(true, true);
            jCyl.Transform(Transform.PlaneToPlane(plane, new Plane(p0, axis)));
            return jCyl;
        }

        #endregion

    }
}
