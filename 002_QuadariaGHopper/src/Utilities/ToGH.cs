/*
 * Wraps Quadaria model objects and geometry into Grasshopper goo types so components can output
 * them. Each Values overload takes a read-only list and sizes the result to the input count. It
 * then wraps item by item, sending Quadaria geometry through ToRhino.Convert first. Flat inputs
 * give flat lists. Nested inputs give either a list of lists or a DataTree, where each inner list
 * becomes one branch under a caller-given base path. Null handling differs by overload: some drop
 * nulls, which shortens the output and breaks index alignment with the input, and the beam
 * overload keeps a null placeholder instead.
 */
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

using Grasshopper.Kernel.Data;

using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Loads;
using Quadaria.GHopper.Joints;
using Quadaria.GHopper.Supports;
using Quadaria.GHopper.Elements;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.CrossSections;

using Quadaria.Elements;
using Quadaria.Supports;
using Quadaria.CrossSections;
using Quadaria.Loads;
using Quadaria.Geometry;
using Quadaria.Joints;
using Quadaria.Materials;


namespace Quadaria.GHopper.Utilities {

    /// <summary>
    /// Extension overloads are picked at compile time by the list's element type. Because
    /// IReadOnlyList&lt;T&gt; is covariant, a List&lt;Mesh3&gt; fits both the Mesh3 and IMesh
    /// overloads, and overload resolution takes the more specific Mesh3 one.
    /// </summary>
    public static class ToGH {
        /// <summary>
        /// No filtering happens here, so the output has exactly as many numbers as the input, in
        /// the same order.
        /// </summary>
        public static List<Grasshopper.Kernel.Types.GH_Number> Values(this IReadOnlyList<double> in_list) {
            List<Grasshopper.Kernel.Types.GH_Number> out_list =
                new List<Grasshopper.Kernel.Types.GH_Number>(in_list.Count);
            foreach (double num in in_list) {
                out_list.Add(new Grasshopper.Kernel.Types.GH_Number(num));
            }
            return out_list;
        }

        /// <summary>
        /// There is no null check, so a null string still produces a wrapper entry and output index
        /// i matches input i.
        /// </summary>
        public static List<Grasshopper.Kernel.Types.GH_String> Values(this IReadOnlyList<string> in_list) {
            List<Grasshopper.Kernel.Types.GH_String> out_list =
                new List<Grasshopper.Kernel.Types.GH_String>(in_list.Count);
            foreach (string str in in_list) {
                out_list.Add(new Grasshopper.Kernel.Types.GH_String(str));
            }
            return out_list;
        }

        public static List<Grasshopper.Kernel.Types.GH_Vector> Values(this IReadOnlyList<Vector3> in_list) {
            List<Grasshopper.Kernel.Types.GH_Vector> out_list =
                new List<Grasshopper.Kernel.Types.GH_Vector>(in_list.Count);
            foreach (Vector3 vec in in_list) {
                out_list.Add(new Grasshopper.Kernel.Types.GH_Vector(
                    ToRhino.Convert(vec)));
            }
            return out_list;
        }

        /// <summary>
        /// Null planes are skipped, so the preallocated capacity is only an upper bound and
        /// positions can shift. For example, [p0, null, p2] gives two planes.
        /// </summary>
        public static List<Grasshopper.Kernel.Types.GH_Plane> Values(this IReadOnlyList<Plane3> in_list) {
            List<Grasshopper.Kernel.Types.GH_Plane> out_list =
                new List<Grasshopper.Kernel.Types.GH_Plane>(in_list.Count);
            foreach (Plane3 pln in in_list) {
                if (pln != null)
                    out_list.Add(new Grasshopper.Kernel.Types.GH_Plane(
                        ToRhino.Convert(pln)));
            }
            return out_list;
        }

        public static List<Grasshopper.Kernel.Types.GH_Point> Values(this IReadOnlyList<Point3> in_list) {
            List<Grasshopper.Kernel.Types.GH_Point> out_list =
                new List<Grasshopper.Kernel.Types.GH_Point>(in_list.Count);
            foreach (Point3 pt in in_list) {
                out_list.Add(new Grasshopper.Kernel.Types.GH_Point(
                    ToRhino.Convert(pt)));
            }
            return out_list;
        }

        /// <summary>
        /// Unlike the other model-object overloads, this one keeps alignment with the input.
        /// </summary>
        public static List<GH_Element> Values(this IReadOnlyList<BuilderBeam> in_list) {
            List<GH_Element> out_list =
                new List<GH_Element>(in_list.Count);
            foreach (BuilderBeam el in in_list) {
                // A null beam becomes a null entry rather than being dropped. For example, [b0,
                // null, b2] gives [GH(b0), null, GH(b2)], count 3, so downstream code that pairs
                // beams by index still lines up.
                if (el != null)
                    out_list.Add(new GH_Element(el));
                else
                    out_list.Add(null);
            }
            return out_list;
        }

        public static List<GH_Element> Values(this IReadOnlyList<BuilderShell> in_list) {
            List<GH_Element> out_list =
                new List<GH_Element>(in_list.Count);
            foreach (BuilderShell el in in_list) {
                // Null shells are dropped, so the output can be shorter than the input, unlike the
                // beam overload above.
                if (el != null)
                    out_list.Add(new GH_Element(el));
            }
            return out_list;
        }

        public static List<GH_Support> Values(this IReadOnlyList<Support> in_list) {
            List<GH_Support> out_list =
                new List<GH_Support>(in_list.Count);
            foreach (Support s in in_list) {
                // The same skip-null pattern is repeated for supports, cross sections, joints,
                // loads and materials. Output order follows input order minus the nulls.
                if (s != null)
                    out_list.Add(new GH_Support(s));
            }
            return out_list;
        }

        public static List<GH_CrossSection> Values(this IReadOnlyList<CroSec> in_list) {
            List<GH_CrossSection> out_list =
                new List<GH_CrossSection>(in_list.Count);
            foreach (CroSec cs in in_list) {
                if (cs != null)
                    out_list.Add(new GH_CrossSection(cs));
            }
            return out_list;
        }

        public static List<GH_Joint> Values(this IReadOnlyList<Joint> in_list) {
            List<GH_Joint> out_list =
                new List<GH_Joint>(in_list.Count);
            foreach (Joint j in in_list) {
                if (j != null)
                    out_list.Add(new GH_Joint(j));
            }
            return out_list;
        }

        public static List<GH_Load> Values(this IReadOnlyList<Load> in_list) {
            List<GH_Load> out_list =
                new List<GH_Load>(in_list.Count);
            foreach (Load l in in_list) {
                if (l != null)
                    out_list.Add(new GH_Load(l));
            }
            return out_list;
        }

        public static List<Grasshopper.Kernel.Types.GH_Mesh> Values(this IReadOnlyList<Mesh3> in_list) {
            List<Grasshopper.Kernel.Types.GH_Mesh> out_list =
                new List<Grasshopper.Kernel.Types.GH_Mesh>(in_list.Count);
            foreach(Mesh3 m in in_list) {
                if (m != null)
                    out_list.Add(new Grasshopper.Kernel.Types.GH_Mesh(ToRhino.Convert(m)));
            }
            return out_list;
        }

        /// <summary>
        /// Handles meshes only known through the interface by checking their concrete type before
        /// converting.
        /// </summary>
        public static List<Grasshopper.Kernel.Types.GH_Mesh> Values(this IReadOnlyList<IMesh> in_list) {
            List<Grasshopper.Kernel.Types.GH_Mesh> out_list =
                new List<Grasshopper.Kernel.Types.GH_Mesh>(in_list.Count);
            foreach (IMesh i_m in in_list) {
                if (i_m != null) {
                    // Only Mesh3 and RhinoMesh are recognised. Any other IMesh implementation
                    // falls through both branches and is left out of the output without notice.
                    if (i_m is Mesh3 m)
                        out_list.Add(new Grasshopper.Kernel.Types.GH_Mesh(ToRhino.Convert(m)));
                    else if (i_m is GHopper.Geometry.RhinoMesh rm)
                        out_list.Add(new Grasshopper.Kernel.Types.GH_Mesh(ToRhino.Convert(rm)));
                }
            }
            return out_list;
        }

        public static List<Grasshopper.Kernel.Types.GH_Curve> Values(this IReadOnlyList<Curve> in_list) {
            List<Grasshopper.Kernel.Types.GH_Curve> out_list =
                new List<Grasshopper.Kernel.Types.GH_Curve>(in_list.Count);
            foreach (Curve c in in_list) {
                // The Rhino curve goes into the wrapper as is, with no ToRhino conversion, because
                // it is already a RhinoCommon type.
                if (c != null)
                    out_list.Add(new Grasshopper.Kernel.Types.GH_Curve(c));
            }
            return out_list;
        }

        /// <summary>
        /// Line is a RhinoCommon struct, so there is nothing to null-check and every entry is
        /// wrapped.
        /// </summary>
        public static List<Grasshopper.Kernel.Types.GH_Line> Values(this IReadOnlyList<Line> in_list) {
            List<Grasshopper.Kernel.Types.GH_Line> out_list =
                new List<Grasshopper.Kernel.Types.GH_Line>(in_list.Count);
            foreach (Line l in in_list) {
                out_list.Add(new Grasshopper.Kernel.Types.GH_Line(l));
            }
            return out_list;
        }

        public static List<Grasshopper.Kernel.Types.GH_Line> Values (this IReadOnlyList<Line3> in_list) {
            List<Grasshopper.Kernel.Types.GH_Line> out_list =
                new List<Grasshopper.Kernel.Types.GH_Line>(in_list.Count);
            foreach (Line3 l3 in in_list) {
                out_list.Add(new Grasshopper.Kernel.Types.GH_Line(ToRhino.Convert(l3)));
            }
            return out_list;
        }

        public static List<Grasshopper.Kernel.Types.GH_Curve> Values(this IReadOnlyList<PolyLine3> in_list) {
            List<Grasshopper.Kernel.Types.GH_Curve> out_list =
                new List<Grasshopper.Kernel.Types.GH_Curve>(in_list.Count);
            foreach (PolyLine3 pl in in_list) {
                if (pl != null) {
                  // Interpolating with degree 1 joins consecutive points with straight spans, so
                  // the resulting curve follows the polyline's vertices in their stored order.
                  Rhino.Geometry.Curve c =
                    Rhino.Geometry.Curve.CreateInterpolatedCurve(pl.Points.Select(
                      (Point3 pt) => { return ToRhino.Convert(pt); }), 1);
                    out_list.Add(new Grasshopper.Kernel.Types.GH_Curve(c));
                }
            }
            return out_list;
        }

        /// <summary>
        /// This single-item form dereferences poly.Points directly. Unlike the list overload, it
        /// has no null guard.
        /// </summary>
        public static Grasshopper.Kernel.Types.GH_Curve Value(PolyLine3 poly) {
            return new Grasshopper.Kernel.Types.GH_Curve(Rhino.Geometry.Curve.CreateInterpolatedCurve(poly.Points.Select((Point3 pt) => { return ToRhino.Convert(pt); }), 1));
        }

        /// <summary>
        /// Keeps the outer grouping: one converted list per input sublist, even when a sublist
        /// converts to nothing.
        /// </summary>
        public static List<List<Grasshopper.Kernel.Types.GH_Curve>>
        Values(this IReadOnlyList<List<PolyLine3>> in_list) {
            List<List<Grasshopper.Kernel.Types.GH_Curve>> out_list =
                new List<List<Grasshopper.Kernel.Types.GH_Curve>>(in_list.Count);
            foreach (List<PolyLine3> lst in in_list) {
                // Resolves to the flat PolyLine3 overload. Nulls inside each sublist are dropped
                // there, while the outer count stays equal to in_list.Count.
                out_list.Add(Values(lst));
            }
            return out_list;
        }

        public static List<GH_FemMaterial> Values(this IReadOnlyList<FemMaterial> in_list) {
            List<GH_FemMaterial> out_list =
                new List<GH_FemMaterial>(in_list.Count);
            foreach (FemMaterial m in in_list) {
                if (m != null)
                    out_list.Add(new GH_FemMaterial(m));
            }
            return out_list;
        }

        /// <summary>
        /// Builds a tree with one branch per inner list, addressed by appending the list index to
        /// the base path. For example, base {0} with three inner lists gives branches {0;0}, {0;1}
        /// and {0;2}.
        /// </summary>
        public static Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Line>
        Values(this IReadOnlyList<IReadOnlyList<Line3>> in_list, GH_Path out_path0) {
            // inList in Quadaria-path, out_path0 is where we start outputting
            GH_Path GH_out_path0 = out_path0;
            Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Line> out_list =
                new Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Line>();
            for (int i_in = 0; i_in < in_list.Count; i_in++) {
                // each quadaria list is a grasshopper branch
                GH_Path GH_out_path = GH_out_path0.AppendElement(i_in);
                // Creating the branch before adding items means an empty inner list still yields
                // an empty branch. Branch k then always corresponds to inner list k.
                out_list.EnsurePath(GH_out_path);
                // Items keep their order within the branch, and every Line3 is converted and added
                // without a null check.
                foreach (Line3 line3 in in_list[i_in]) {
                    out_list.Add(new Grasshopper.Kernel.Types.GH_Line(ToRhino.Convert(line3)), GH_out_path);
                }
            }
            return out_list;
        }

        /// <summary>
        /// Gives the same branch layout as the Line3 tree, with base path plus sublist index.
        /// </summary>
        public static Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Vector>
        Values(this IReadOnlyList<IReadOnlyList<Vector3>> in_list, GH_Path out_path0) {
            Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Vector> out_list =
                new Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Vector>();
            // The counter advances once per sublist, empty ones included, so branch numbers follow
            // input positions.
            int i = 0;
            foreach (IReadOnlyList<Vector3> subList in in_list) {
                // No EnsurePath call is made here, so an empty sublist leaves no branch in the
                // tree. The next non-empty one still gets its own index, for example {0;0} and
                // {0;2} when sublist 1 is empty.
                GH_Path GH_out_path = out_path0.AppendElement(i++);
                foreach (Vector3 vec in subList) {
                    out_list.Add(new Grasshopper.Kernel.Types.GH_Vector(ToRhino.Convert(vec)), GH_out_path);
                }
            }
            return out_list;
        }

        /// <summary>
        /// Numeric counterpart of the vector tree. Each double becomes one GH_Number in the branch
        /// for its sublist.
        /// </summary>
        public static Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Number>
        Values(this IReadOnlyList<IReadOnlyList<double>> in_list, GH_Path out_path0) {
            Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Number> out_list =
                new Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_Number>();
            int i = 0;
            foreach (IReadOnlyList<double> subList in in_list) {
                // Paths are appended to out_path0 without changing it, so the same base serves
                // every branch.
                GH_Path GH_out_path = out_path0.AppendElement(i++);
                foreach (double d in subList) {
                    out_list.Add(new Grasshopper.Kernel.Types.GH_Number(d), GH_out_path);
                }
            }
            return out_list;
        }

        /// <summary>
        /// Text counterpart of the vector tree. Strings are wrapped without a null check, keeping
        /// the item count per branch equal to the sublist count.
        /// </summary>
        public static Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_String>
        Values(this IReadOnlyList<IReadOnlyList<string>> in_list, GH_Path out_path0) {
            Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_String> out_list =
                new Grasshopper.DataTree<Grasshopper.Kernel.Types.GH_String>();
            int i = 0;
            foreach (IReadOnlyList<string> subList in in_list) {
                // As with the vector and number trees, a branch appears only once a first string
                // is added to it.
                GH_Path GH_out_path = out_path0.AppendElement(i++);
                foreach (string s in subList) {
                    out_list.Add(new Grasshopper.Kernel.Types.GH_String(s), GH_out_path);
                }
            }
            return out_list;
        }
    }
}
