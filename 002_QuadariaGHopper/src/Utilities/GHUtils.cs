using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Elements;
using Quadaria.GHopper.Geometry;
using ToSynoRo = Quadaria.GHopper.Geometry.ToSynoRo;
using Quadaria.GHopper.Materials;
using Quadaria.GHopper.Models;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Materials;
using Quadaria.Models;
using Quadaria.Utilities;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Quadaria.GHopper.Utilities
{
    public class GHUtils
    {
        #region input

        /// <summary>
        /// Parameter curve will be converted into a series of lines of
        /// given maximum angle changes and maximum edge length.
        /// </summary>
        /// <param name="curve">   The curve to be converted. </param>
        /// <param name="maxAngleRadians">
        /// Maximum angle used for polyline discretisation of non-linear curves.
        /// </param>        
        /// <param name="tolerance">
        /// For non-linear curves:  Maximum absolute distance between curve and
        /// polyline. Must be larger than RhinoMath.Sqrt(Rhino.RhinoMath.ZeroTolerance)
        ///  Default = 0.1 
        /// </param>
        /// <param name="maxEdgeLength">
        /// For non-linear curves: Maximum segment length.
        /// If 0, the segment length is not limited.
        /// </param>        
        /// <returns>converted Quadaria.Geometry.Line3 items</returns>
        public static IEnumerable<Line3> GetLineInput(
            Curve curve, 
            double maxAngleRadians, 
            double tolerance, 
            double maxEdgeLength)
        {
            List<Line3> result = new List<Line3>();
            Polyline po;
            // Curves that already are polylines, including polyline-shaped NURBS, keep their exact
            // vertices and are not resampled.
            if (curve.TryGetPolyline(out po))
            {
                result.AddRange(po.GetSegments().Select((Line i) =>
                {
                    return ToSynoRo.Convert(i);
                }));
            }
            else if (!curve.IsLinear())
            {
                // The value 0.1 is the maximum chord length ratio, the zero after it leaves the
                // aspect ratio unconstrained, and the zero before maxEdgeLength leaves the minimum
                // edge length unbounded. The final true keeps the curve's start and end points in
                // the polyline.
                PolylineCurve pc = curve.ToPolyline(0, 0, 
                                                    maxAngleRadians, 
                                                    0.1, 0.0, 
                                                    tolerance, 0.0, 
                                                    maxEdgeLength, 
                                                    true);
                // A polyline of n points gives n-1 segments; a polyline with fewer than two points
                // adds nothing.
                for (int i = 1; i < pc.PointCount; i++)
                {
                    Line3 l = new Line3(ToSynoRo.Convert(pc.Point(i - 1)), 
                                        ToSynoRo.Convert(pc.Point(i)));
                    result.Add(l);
                }
            }
            else
            {
                // A linear curve becomes a single chord from start to end, whatever its control
                // points are.
                result.Add(new Line3(ToSynoRo.Convert(curve.PointAtStart), 
                                     ToSynoRo.Convert(curve.PointAtEnd)));
            }
            return result;
        }


        ///
        /// Read Element IDs or Element GUIDs.
        ///
        public static void ReadGenericElemIDInputList(int plugInd, IGH_DataAccess DA, out List<string> elemIds, out List<Guid> elemGuids, string default_id = "")
        {
            elemIds = new List<string>();
            elemGuids = new List<Guid>();

            List<IGH_Goo> gooElements = new List<IGH_Goo>();
            // == true: unempty plug
            if (DA.GetDataList<IGH_Goo>(plugInd, gooElements))
            {
                for (int i = 0; i < gooElements.Count; i++)
                {
                    var item = gooElements[i];
                    if (item == null)
                    {
                        // A null item yields the default id unless default_id is null; the
                        // empty-string default refers to all elements, matching the
                        // readCroSecDataFromComponent_deprecated docs.
                        if (default_id != null)
                        {
                            elemIds.Add(default_id);
                        }
                        continue;
                    }

                    // The checks run in order string, element, integer. Strings are checked first
                    // so id text is cleaned of non-visible characters before any other type is
                    // tried.
                    GH_String gooGuid = item as GH_String;
                    if (gooGuid != null)
                    {
                        elemIds.Add(Utils.removeNonVisibleCharacters(gooGuid.Value));
                        continue;
                    }

                    GH_Element gooElem = item as GH_Element;
                    if (gooElem != null)
                    {
                        // Elements are referenced by guid, which goes into a separate list from
                        // the string ids, so the order between the two lists is lost.
                        elemGuids.Add(gooElem.Value.guid);
                        continue;
                    }

                    GH_Integer gooIndex = item as GH_Integer;
                    if (gooIndex != null)
                    {
                        elemIds.Add(gooIndex.Value.ToString());
                        continue;
                    }
                    // Any other goo type aborts the whole read; items collected earlier are
                    // discarded by the throw.
                    throw new Exception($"Input-plug 'Elems|Ids': Input item number { i}: " +
                                          "is neither an element identifier (string), index (integer) or an element.");
                }
            }
            else // input plug remains empty
            {
                // An empty plug gives one default id, so callers always receive at least one entry
                // unless default_id is null.
                if (default_id != null)
                {
                    elemIds.Add(default_id);
                }
            }
        }

        ///
        /// Read Element id or guids
        ///
        public static void ReadGenericElemIDInputItem(int plugInd, IGH_DataAccess DA, out List<string> elemIds, out List<Guid> elemGuids, string default_id = "")
        {
            elemIds = new List<string>();
            elemGuids = new List<Guid>();

            // get items in incoming Grashopper data stream
            IGH_Goo gooElem = null;
            if (DA.GetData<IGH_Goo>(plugInd, ref gooElem)) // plug is not empty
            {
                GH_String gooGuid = gooElem as GH_String;
                if (gooGuid != null)
                {
                    elemIds.Add(Utils.removeNonVisibleCharacters(gooGuid.Value));
                    return;
                }

                GH_Element gooElement = gooElem as GH_Element;
                if (gooElement != null)
                {
                    elemGuids.Add(gooElement.Value.guid);
                    return;
                }

                GH_Integer gooIndex = gooElem as GH_Integer;
                if (gooIndex != null) // incoming data are categorized as an integer number
                {
                    elemIds.Add(gooIndex.Value.ToString());
                    return;
                }
                throw new Exception("Input-plug 'Elem|Id': Input item is neither " +
                                  "an element identifier (string), index (integer) or an element.");
            }
            else // plug remains empty
            {
                if (default_id != null)
                {
                    elemIds.Add(default_id);
                }
            }
        }

        public static List<string> ReadElemIDInput(int plugInd, IGH_DataAccess DA, string default_id = "")
        {
            List<GH_String> in_gh_target_elem = new List<GH_String>();
            List<string> result = new List<string>();
            if (DA.GetDataList(plugInd, in_gh_target_elem))
            {
                result = Utils.removeNonVisibleCharacters(FromGH.Values(in_gh_target_elem));
            }
            // Unlike the other readers, this adds default_id even when it is null, and even when
            // the plug had data that became empty after cleaning.
            if (result.Count == 0)
            {
                result.Add(default_id);
            }
            return result;
        }

        public static int? ReadNodeIndexItem(int plugInd, IGH_DataAccess DA, Model model)
        {

            IGH_Goo item_gh = null;
            // The return value is ignored; a missing input leaves item_gh null and the method
            // returns null, meaning no node was given.
            DA.GetData(plugInd, ref item_gh);

            if (item_gh == null)
            {
                return null;
            }

            int pos_ind = 0;
            Point3 position = new Point3();

            // The integer test comes first, so a numeric string like "3" is treated as an index
            // and never as a point.
            if (convert(item_gh, ref pos_ind))
            {
                if (pos_ind < 0 || pos_ind >= model.nodes.Count)
                {
                    throw new Exception($"Node-index {DA.Iteration}: Input plug 'Pos|Ind': " +
                                          $"node-index {pos_ind} is out of bounds.");
                }
            }
            else if (convert(item_gh, ref position))
            {
                // Snapping distance for matching a point to an existing node; it falls back to
                // 0.005 when the setting is absent.
                double dist = INIReader.Instance().asDouble("limit_dist", 0.005);
                // NodeInd returns a negative value when no node lies within dist; that case is
                // turned into an exception.
                pos_ind = model.NodeInd(position, dist);
                if (pos_ind < 0)
                {
                    throw new Exception($"Node {DA.Iteration}: Input plug 'Pos|Ind': " +
                                          $"could not find node at {position}.");
                }
            }
            else
            {
                throw new Exception($"Node {DA.Iteration}: Input plug 'Pos|Ind': " +
                                      $"could not convert values to an integer or point.");
            }
            return pos_ind;
        }

        public static List<int> ReadNodeIndexList(int plugInd, IGH_DataAccess DA, Model model)
        {
            List<int> result = new List<int>();
            List<IGH_Goo> item_gh_list = new List<IGH_Goo>();
            // An empty or missing plug gives an empty list; unlike ReadNodeIndexItem there is no
            // null return.
            DA.GetDataList(plugInd, item_gh_list);
            foreach (IGH_Goo item_gh in item_gh_list)
            {
                int pos_ind = 0;
                Point3 position = new Point3();
                if (convert(item_gh, ref pos_ind))
                {
                    if (pos_ind < 0 || pos_ind >= model.nodes.Count)
                    {
                        // DA.Iteration names the component iteration, not the position within the
                        // list.
                        throw new Exception($"Node-index {DA.Iteration}: Input plug 'Pos|Ind': " +
                                              $"node-index {pos_ind} is out of bounds.");
                    }
                }
                else if (convert(item_gh, ref position))
                {
                    double dist = INIReader.Instance().asDouble("limit_dist", 0.005);
                    pos_ind = model.NodeInd(position, dist);
                    if (pos_ind < 0)
                    {
                        throw new Exception($"Node {DA.Iteration}: Input plug 'Pos|Ind': " +
                                              $"could not find node at {position}.");
                    }
                }
                else
                {
                    throw new Exception($"Node {DA.Iteration}: Input plug 'Pos|Ind': " +
                                          $"could not convert values to an integer or point.");
                }
                result.Add(pos_ind);
            }
            return result;
        }

        /// <summary>
        /// read in an input field loadcase name or it's index 
        /// </summary>
        /// <param name="plugInd"> gh component input plug index </param>
        /// <param name="DA"> Grasshopper document data access </param>
        /// <param name="lccombi">Load case collection of the Karmba model</param>
        /// <param name="lcIndDefault"> 
        /// Default value index value in case no data comes in on the input plug
        /// </param>
        /// <returns>wanted load case string or null</returns>
        public static string ReadLCInput(int plugInd, IGH_DataAccess DA, LCCombiCollector lccombi, int lcIndDefault = 0)
        {

            int loadCase = lcIndDefault;
            IGH_Goo loadCase_gh = null;
            DA.GetData(plugInd, ref loadCase_gh); // load case name or load case index

            if (loadCase_gh == null)
            {
                // With no input the default index is used; a negative default yields the sentinel
                // "-1" instead of a lookup. A default past the end of load_case_ids throws.
                return (loadCase >= 0) ? lccombi.load_case_ids[loadCase] : "-1";
            }

            // Exact type comparison, so subclasses of these goo types fall through to the null
            // return. A number is truncated to an int index, so 1.9 selects load case 1.
            if (loadCase_gh.GetType() == typeof(GH_Number))
            {
                loadCase = (int)((GH_Number)loadCase_gh).Value;
            }
            else if (loadCase_gh.GetType() == typeof(GH_Integer))
            {
                loadCase = ((GH_Integer)loadCase_gh).Value;
            }
            else if (loadCase_gh.GetType() == typeof(GH_String))
            {
                // A string is returned unchecked as a load-case name; it is not looked up in
                // lccombi.
                return ((GH_String)loadCase_gh).Value;
            }
            else
            {
                return null;
            }

            // loadCase is set to indicate a load case id
            return (loadCase >= 0) ? lccombi.load_case_ids[loadCase] : "-1";
        }

        public static List<int> uniqueVertexIndexes(List<Point3d> points, double LTol)
        {
            if (points.Count == 0)
            {
                return new List<int>();
            }

            // Points are inserted in input order, so the returned indexes refer to positions in
            // the points list.
            feb.NKDTree nkd = new feb.NKDTree(points.Count);
            foreach (Point3d p in points)
            {
                nkd.insert(p.X, p.Y, p.Z);
            }

            // Points closer together than LTol are merged by the tree; the result maps each input
            // point to a shared vertex index.
            feb.VectIndexes qInd = nkd.order(LTol);
            List<int> result = new List<int>(qInd.Count);
            result.AddRange(qInd);

            return result;
        }
        #endregion

        #region data readout

        ///
        /// Read material data from Cyvebex model file "MaterialProperties.csv" .
        ///
        public static List<GH_FemMaterial> readDefaultMaterialTable()
        {
            string mat_prop_pfad = System.IO.Path.Combine(Utils.materialsPath(), "MaterialProperties.csv");

            List<FemMaterial> tbl = FemMaterial.readMaterialTable(mat_prop_pfad);
            return ToGH.Values(tbl);
        }
        public 

        ///
        /// Read Cross Sections From Default Catalog.
        ///
        static List<Quadaria.GHopper.CrossSections.GH_CrossSection> readDefaultCrosecTable()
        {
            return GHopper.CrossSections.Default_CroSec_Table.Instance.gh_crosecs;
        }


        public static void readMaterialDataFromComponent(IGH_Goo in_gh_material, out string material_id, out FemMaterial material)
        {
            material_id = string.Empty;
            material = null;
            // Both conversions are tried on the same item. A string yields an id with material
            // left null, and a material goo yields a material with the id left empty.
            convert(in_gh_material, ref material_id);
            convert(in_gh_material, ref material);
        }

        public static void readMaterialDataFromComponent(List<IGH_Goo> in_gh_materials, out List<string> material_ids, out List<FemMaterial> materials)
        {
            material_ids = new List<string>();
            materials = new List<FemMaterial>();

            foreach (IGH_Goo in_gh_material in in_gh_materials)
            {
                string id;
                FemMaterial m;
                // The two output lists stay parallel, one entry per input item, even when an item
                // converts to neither.
                readMaterialDataFromComponent(in_gh_material, out id, out m);
                material_ids.Add(id);
                materials.Add(m);
            }
        }

        ///
        /// Read beam ids from grasshopper component plug.
        ///
        public static void readElementIDs(IGH_Goo in_gh_target_elem, out List<string> beamIDs, bool add_all_by_default = true)
        {
            // A null single item is wrapped into a one-element list, so it reaches the type checks
            // and throws instead of taking the all-elements default.
            readElementIDs(new List<IGH_Goo>(1) { in_gh_target_elem }, out beamIDs, add_all_by_default);
        }


        public static void readElementIDs(List<IGH_Goo> in_gh_target_elem, out List<string> beamIDs, bool add_all_by_default = true)
        {
            beamIDs = new List<string>();

            if (in_gh_target_elem.Count == 0)
            {
                if (add_all_by_default)
                {
                    // An empty list yields string.Empty, which refers to all elements; with
                    // add_all_by_default false the result stays empty.
                    beamIDs.Add(string.Empty);
                }
                return;
            }

            for (int i = 0; i < in_gh_target_elem.Count; ++i)
            {
                GH_String gh_str = in_gh_target_elem[i] as GH_String;
                if (gh_str != null)
                {
                    beamIDs.Add(gh_str.Value);
                    continue;
                }

                GH_Integer gh_int = in_gh_target_elem[i] as GH_Integer;
                if (gh_int != null)
                {
                    beamIDs.Add(string.Empty + gh_int.Value);
                    continue;
                }

                GH_Element gh_beam = in_gh_target_elem[i] as GH_Element;
                if (gh_beam == null)
                {
                    throw new Exception("Input-plug 'Elems|Ids': Input item number " + i.ToString() + ": " +
                                          "is neither an element identifier (string), index (integer) or an element.");
                }

                string beamid = gh_beam.Value.id;
                // An element without an id would read as the all-elements marker string.Empty, so
                // it is rejected.
                if (beamid == string.Empty)
                {
                    throw new Exception("Input-plug 'Elems|Ids': Input item number " + i.ToString() + ": " +
                                          "element has no identifier.");
                }
                beamIDs.Add(beamid);
            }
        }

        ///
        /// Convert a GH_Goo list to a string list
        ///
        public static void readStrings(List<IGH_Goo> in_gh_generic,
                                  out List<string> values,
                                  out string msg)
        {
            msg = string.Empty;
            values = new List<string>();

            if (in_gh_generic.Count == 0)
            {
                return;
            }

            for (int i = 0; i < in_gh_generic.Count; ++i)
            {
                //  is the incoming variable a string ? if yes, cast it into a string, add to the result and continue read in process
                GH_String gh_str = in_gh_generic[i] as GH_String;
                if (gh_str != null)
                {
                    values.Add(gh_str.Value);
                    continue;
                }

                // is the incoming variable an integer number?
                // As an indentifier an integer number will be converted into a string. If you putting
                // in a cross section by id from the default table, you are allowed to 
                // put in the rhino plug the number number index of the cross section
                // alternatively to the complete cross section name 
                GH_Integer gh_int = in_gh_generic[i] as GH_Integer;
                if (gh_int != null)
                {
                    values.Add(string.Empty + gh_int.Value);
                    continue;
                }

                // On the first unsupported item, reading stops and msg is set; values keeps only
                // the items before it, and no exception is thrown.
                msg = "Input item number " + i.ToString() + ": element is no string or integer number.";
                return;
            }
        }


        /// <summary>
        /// Read {element.id, element parameters<double[]>, crossection family<string>, crosssection name<string}
        /// </summary>
        /// 
        /// <param name="DA">Data access facility of different plugs in a quadaria rhino component.</param>
        /// <param name="default_values">
        /// Is an array of default parameters (dim >= 1) for rectangle a double[3]{height, width, setback_factor}. 
        /// The length of the array indicates the number of cross-section parameters expected and delivered
        /// back in param "double[] in_params." 
        /// </param>
        /// 
        /// <param name="beamIDs">
        /// Selected beam ids of which the cross section is attended to be altered.
        /// If beamIDs is assigned to string.Empty than all beams will be referenced.
        ///  </param>
        /// 
        /// <param name="in_params"> 
        /// Array of selected cross section parameters. 
        /// See param. "default_values": The two arrays "default_values" and "in_params" have the same length.
        /// </param>
        /// 
        /// <param name="family"> The name of the family of the new cross section </param>
        /// 
        /// <param name="name"> The name of the new cross section </param>
        /// 
        public static void readCroSecDataFromComponent_deprecated(IGH_DataAccess DA, double[] default_values, 
                                                     out List<string> beamIDs, out double[] in_params,
                                                     out string family, out string name)
        {

            //////////////////////////////////////
            // referencing beam ID's of whose' cross sections to be changed

            beamIDs = new List<string>();

            List<GH_String> in_gh_target_elem = new List<GH_String>();
            if (!DA.GetDataList(0, in_gh_target_elem))
            {
                // An empty first plug refers to all beams through string.Empty.
                in_gh_target_elem.Add(new GH_String(string.Empty));
            }

            foreach (GH_String st in in_gh_target_elem)
            {
                beamIDs.Add(st.Value);
            }

            /////////////////////////////////////
            // referencing cross section parameters
            int num_params = default_values.Length;

            in_params = new double[num_params];

            for (int i = 0; i < num_params; ++i)
            {
                // Each parameter starts at its default, so an unconnected plug i+1 keeps it.
                // Parameters occupy plugs 1..n, and family and name follow at n+1 and n+2.
                in_params[i] = default_values[i];
                DA.GetData(i + 1, ref in_params[i]);
            }

            ////////////////////////////////////
            // referencing family and name 
            int last_ind = num_params + 1;
            GH_String in_gh_family = new GH_String(string.Empty);   // cross section family
            DA.GetData(last_ind, ref in_gh_family);
            family = in_gh_family.Value;

            GH_String in_gh_name = new GH_String(string.Empty);      // cross section name
            DA.GetData(last_ind + 1, ref in_gh_name);
            name = in_gh_name.Value;
        }
        #endregion

        #region GooConversion

        /// <summary>
        /// Convert item into int
        /// </summary>
        /// <param name="item">Grasshopper item</param>
        /// <param name="value">int value on success, default(int) on failure</param>
        /// <returns>true on success</returns>
        public static bool convert(IGH_Goo item, ref int value)
        {
            if (item == null)
            {
                return false;
            }

            double d_value = 0;
            if (convert_double(item, ref d_value))
            {
                // The cast truncates toward zero, so 2.9 becomes 2 and -0.5 becomes 0. A negative
                // fraction above -1 therefore passes as index 0, and a string such as "3.7" also
                // yields index 3.
                value = (int)d_value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert item into double
        /// </summary>
        /// <param name="item">Grasshopper item</param>
        /// <param name="value">double value on success, default(double) on failure</param>
        /// <returns>true on success</returns>
        public static bool convert(IGH_Goo item, ref double value)
        {
            return convert_double(item, ref value);
        }

        /// <summary>
        /// Convert item into Point3
        /// </summary>
        /// <param name="item">Grasshopper item</param>
        /// <param name="value">Point3 value on success, default(Point3) on failure</param>
        /// <returns>true on success</returns>
        public static bool convert(IGH_Goo item, ref Point3 value)
        {
            if (item == null)
            {
                return false;
            }

            // Vectors and planes are accepted as points too; a plane contributes only its origin.
            if (item.GetType() == typeof(GH_Vector))
            {
                Vector3d gh_value = default(Vector3d);
                item.CastTo(out gh_value);
                value = new Point3(ToSynoRo.Convert(gh_value));
                return true;
            }
            else if (item.GetType() == typeof(GH_Point))
            {
                Point3d gh_value = default(Point3d);
                item.CastTo(out gh_value);
                value = new Point3(ToSynoRo.Convert(gh_value));
                return true;
            }
            else if (item.GetType() == typeof(GH_Plane))
            {
                Plane gh_value = default(Plane);
                item.CastTo(out gh_value);
                value = new Point3(ToSynoRo.Convert(gh_value.Origin));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert item into Nullable<Vector3>
        /// </summary>
        /// <param name="item">Grasshopper item</param>
        /// <param name="value">Nullable<Vector3> value on success, null on failure</param>
        /// <returns>true on success</returns>
    
        public static bool convert(IGH_Goo item, ref Vector3? value)
        {
            if (item == null)
            {
                return false;
            }

            Vector3 value_tmp = default(Vector3);
            // value is left unchanged on failure, not set to null, despite the summary.
            if (convert(item, ref value_tmp))
            {
                value = value_tmp;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert item into Vector3
        /// </summary>
        /// <param name="item">Grasshopper item</param>
        /// <param name="value">Vector3 value on success, default(Vector3) on failure</param>
        /// <returns>true on success</returns>
        public static bool convert(IGH_Goo item, ref Vector3 value)
        {
            if (item == null)
            {
                return false;
            }

            if (item.GetType() == typeof(GH_Vector))
            {
                Vector3d gh_value = default(Vector3d);
                item.CastTo(out gh_value);
                value = new Vector3(ToSynoRo.Convert(gh_value));
                return true;
            }
            else if (item.GetType() == typeof(GH_Point))
            {
                Point3d gh_value = default(Point3d);
                // A point is read as its position vector from the origin.
                item.CastTo(out gh_value);
                value = new Vector3(ToSynoRo.Convert(gh_value));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert item into Line3
        /// </summary>
        /// <param name="item">Grasshopper item</param>
        /// <param name="value">Line3 value on success, default(Line3) on failure</param>
        /// <returns>true on success</returns>
        public static bool convert(IGH_Goo item, ref Line3 value)
        {
            if (item == null)
            {
                return false;
            }

            if (item.GetType() == typeof(GH_Line))
            {
                Line gh_value = default(Line);
                item.CastTo(out gh_value);
                value = ToSynoRo.Convert(gh_value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert item into Plane3
        /// </summary>
        /// <param name="item">Grasshopper item</param>
        /// <param name="value">Plane3 value on success, default(Plane3) on failure</param>
        /// <returns>true on success</returns>
        public static bool convert(IGH_Goo item, ref Plane3 value)
        {
            if (item == null)
            {
                return false;
            }

            if (item.GetType() == typeof(GH_Plane))
            {
                Plane gh_value = default(Plane);
                item.CastTo(out gh_value);
                value = ToSynoRo.Convert(gh_value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert item into string
        /// </summary>
        /// <param name="item">incoming Grashopper item</param>
        /// <param name="value">
        /// the embedded string value if the item conversion succeded else unchanged
        /// </param>
        /// <returns>> true on success else false</returns>
        public static bool convert(IGH_Goo item, ref string value)
        {
            if (item == null)
            {
                return false;
            }

            if (item.GetType() == typeof(GH_String))
            {
                value = ((GH_String)item).Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert item into FemMaterial
        /// </summary>
        /// <param name="item">incoming Grashopper item</param>
        /// <param name="value">
        /// the embedded material if the item conversion succeded else unchanged
        /// </param>
        /// <returns>
        /// true on success
        /// </returns>
        public static bool convert(IGH_Goo item, ref Quadaria.Materials.FemMaterial value)
        {
            if (item == null)
            {
                return false;
            }

            if (item.GetType() == typeof(GH_FemMaterial))
            {
                value = ((GH_FemMaterial)item).Value;
                return true;
            }
            return false;
        }
        #endregion

        #region messaging

        /// <summary>
        /// Write a warning message to the Rhino command line.
        /// </summary>
        /// <param name="msg">
        /// The content of the warning message
        /// </param>
        public 
        static void issueWarning(string msg)
        {
            RhinoApp.WriteLine("--- Quadaria: WARNING ---");
            RhinoApp.WriteLine(msg);
            RhinoApp.WriteLine("---");
        }


        /// <summary>
        /// Draw result value on Rhino canvas.
        /// </summary>
        /// <param name="args"> 
        /// Provides settings and tools for rendering previews, seen as GhComponent.DrawViewPort(IGH_Preview Args args). 
        /// </param>
        ///
        /// <param name="position">
        /// 3d location on which the valueshould be projected
        /// </param>
        public 
        static void DrawAnnotation(IGH_PreviewArgs args, Point3d position, Transform transform, string num_fmt, double value, Color color, int offset)
        {
            // Only the copy is transformed, so the caller's position is unchanged. The transform
            // is expected to map into screen space, because X and Y are drawn as 2D pixel
            // coordinates.
            Point3d pCloned = new Point3d(position);
            pCloned.Transform(transform);
            string s = string.Format(num_fmt, value);
            // offset shifts the label vertically in screen pixels; the text is drawn centred at
            // size 20.
            args.Display.Draw2dText(s, color, new Point2d(pCloned.X, pCloned.Y + offset), true, 20);
        }

        /// <summary>
        /// Draw result value on Rhino canvas.
        /// </summary>
        /// <param name="args"> 
        /// Provides settings and tools for rendering previews, seen as GhComponent.DrawViewPort(IGH_Preview Args args). 
        /// </param>
        /// 
        /// <param name="position">
        /// 3d location on which the valueshould be projected
        /// </param>
        public 
        static void DrawAnnotation(IGH_PreviewArgs args, Point3d position, Transform transform, string text, Color color, int offset)
        {
            Point3d pCloned = new Point3d(position);
            pCloned.Transform(transform);
            args.Display.Draw2dText(text, color, new Point2d(pCloned.X, pCloned.Y + offset), true, 20);
        }


        public 
        static string AddMessage(string msg1, string msg2)
        {
            // An empty first message returns just msg2, with no leading line break. For example,
            // "a" and "b" give "a\nb", and "" and "b" give "b".
            return msg1 != string.Empty ? (msg1 + "\n" + msg2) : msg2;
        }

        public
        static GH_RuntimeMessageLevel AddMessageLevel(GH_RuntimeMessageLevel level1, GH_RuntimeMessageLevel level2)
        {
            // Picks the more severe level in the order Error, Warning, Blank, then the default.
            // For example, Warning and Error give Error.
            return (level1 == GH_RuntimeMessageLevel.Error) ? level1 :
                      ((level2 == GH_RuntimeMessageLevel.Error) ? level2 :
                      ((level1 == GH_RuntimeMessageLevel.Warning) ? level1 :
                      ((level2 == GH_RuntimeMessageLevel.Warning) ? level2 :
                      ((level1 == GH_RuntimeMessageLevel.Blank) ? level1 :
                      ((level2 == GH_RuntimeMessageLevel.Blank) ? level2 :
                      default(GH_RuntimeMessageLevel))))));
        }
        
        public
        static BoundingBox GetGoundingBox(GH_Model model, List<GH_Mesh> meshes=null, List<GH_Curve> curves=null)
        {
            // The preview geometry is built first so the model's bounding box reflects current
            // geometry.
            model.CreatePreviewGeometry();

            var bb = model.Boundingbox;
            if (meshes != null) {
                // BoundingBox is a struct, so Union updates the local copy that is returned.
                foreach (GH_Mesh mesh in meshes) { bb.Union(mesh.Boundingbox); }
            }
            if (curves != null)
            {
                foreach (GH_Curve curve in curves) { bb.Union(curve.Boundingbox); }
            }

            return bb;
        }

        #endregion

        #region private methods

        private static bool convert_double(IGH_Goo item, ref double value)
        {
            if (item == null)
            {
                return false;
            }

            if (item.GetType() == typeof(GH_Number))
            {
                value = ((GH_Number)item).Value;
                return true;
            }

            if (item.GetType() == typeof(GH_Integer))
            {
                value = ((GH_Integer)item).Value;
                return true;
            }

            if (item.GetType() == typeof(GH_String))
            {
                try
                {
                    // Parses with the invariant culture so "1.5" reads the same on every machine
                    // locale; NumberStyles.Any also accepts thousands separators, currency symbols
                    // and exponents. On a parse failure TryParse sets value to 0 and returns
                    // false.
                    return double.TryParse(
                        ((GH_String)item).Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value);
                }
                catch
                {
                    return false;
                }
            }
            return false;
        }
#endregion
    }

    internal class SubCategoryName
    {
        public static string license()
        {
            // The leading spaces in these names sort these subcategories before the numbered ones
            // in the tab.
            return "  Settings";
        }

        public static string parameter()
        {
            return " Params";
        }

        public static string model()
        {
            return "1.Model";
        }

        public static string load()
        {
            return "2.Load";
        }

        public static string crosec()
        {
            return "3.Cross Section";
        }

        public static string joint()
        {
            return "4.Joint";
        }

        public static string material()
        {
            return "5.Material";
        }

        public static string algorithms()
        {
            return "6.Algorithms";
        }

        public static string results()
        {
            return "7.Results";
        }

        public static string export()
        {
            return "8.Export";
        }

        public static string utilities()
        {
            return "9.Utilities";
        }

        public static string uiparametric()
        {
            return "x1.ParamUI";
        }
    }
}
