/*
 * Turns lists of Grasshopper goo wrappers into plain lists of the core model's values, and a
 * number tree into one list per branch. Every extension method hands its list to the private Of
 * helper, which drops null wrappers and maps the rest in order. Geometry goo goes through the
 * ToSynoRo converter imported as GhGeometry, while strings, colours and the plug-in's own model
 * goo only unwrap their Value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.GHopper.CrossSections;
using Quadaria.GHopper.Elements;
using Quadaria.GHopper.Joints;
using Quadaria.GHopper.Loads;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Supports;
using Quadaria.Materials;
using Quadaria.Supports;
using GhGeometry = Quadaria.GHopper.Geometry.ToSynoRo;

namespace Quadaria.GHopper.Utilities
{
    /// <summary>
    /// Converters from Grasshopper goo lists to the core's values (counterpart of ToGH); null items are left out.
    /// </summary>
    public static class FromGH
    {
        /// <summary>
        /// Null wrappers are filtered out before mapping, so the result can be shorter than the
        /// input and its indices need not match the input's; an empty input gives an empty list. A
        /// non-null wrapper whose Value is null is still mapped, and its null passes through to the
        /// result.
        /// </summary>
        static List<T> Of<G, T>(IEnumerable<G> in_list, Func<G, T> value) where G : class
            => in_list.Where(g => g != null).Select(value).ToList();

        public static List<string> Values(this List<GH_String> in_list) => Of(in_list, g => g.Value);

        /// <summary>
        /// Points, vectors, lines and meshes are converted from Rhino geometry into the core's own
        /// geometry types, so the result is not the Rhino object itself.
        /// </summary>
        public static List<Point3> Values(this List<GH_Point> in_list) => Of(in_list, g => GhGeometry.Convert(g.Value));

        public static List<Vector3> Values(this List<GH_Vector> in_list) => Of(in_list, g => GhGeometry.Convert(g.Value));

        public static List<Line3> Values(this List<GH_Line> in_list) => Of(in_list, g => GhGeometry.Convert(g.Value));

        /// <summary>
        /// Colours are used as they are, with no conversion.
        /// </summary>
        public static List<Color> Values(this List<GH_Colour> in_list) => Of(in_list, g => g.Value);

        public static List<Mesh3> Values(this List<GH_Mesh> in_list) => Of(in_list, g => GhGeometry.Convert(g.Value));

        /// <summary>
        /// The model goo types (materials, cross sections, elements, sets, supports, loads, joints)
        /// only unwrap the core object they hold.
        /// </summary>
        public static List<FemMaterial> Values(this List<GH_FemMaterial> in_list) => Of(in_list, g => g.Value);

        public static List<CroSec> Values(this List<GH_CrossSection> in_list) => Of(in_list, g => g.Value);

        public static List<BuilderElement> Values(this List<GH_Element> in_list) => Of(in_list, g => g.Value);

        public static List<ElemSet> Values(this List<GH_ElemSet> in_list) => Of(in_list, g => g.Value);

        public static List<Support> Values(this List<GH_Support> in_list) => Of(in_list, g => g.Value);

        public static List<Quadaria.Loads.Load> Values(this List<GH_Load> in_list) => Of(in_list, g => g.Value);

        public static List<Quadaria.Joints.Joint> Values(this List<GH_Joint> in_list) => Of(in_list, g => g.Value);

        /// <summary>One list of numbers per branch.</summary>
        public static List<List<double>> Values(this GH_Structure<GH_Number> in_tree)
            => in_tree.Branches.Select(branch => Of(branch, g => g.Value)).ToList();
    }
}
