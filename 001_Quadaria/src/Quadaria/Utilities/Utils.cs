/*
 * Collects static helpers shared across the plug-in. They cover parsing load-case and id strings,
 * padding lists to a target size, and turning solver error codes into exceptions. Others attach
 * element ids to cross-sections, build quad meshes for beam hulls and caps, and build plug-in
 * folder paths. The rest convert between native feb vectors or axes and managed types. Apart from
 * the public verticality_tol field, the class keeps no state of its own, and several helpers
 * change the lists they receive in place.
 */
using Quadaria.Geometry;
using Quadaria.Elements;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Quadaria.Loads;
using System.IO;
using System.Windows.Forms;
using Quadaria.CrossSections;
using System;
using System.Security.Cryptography;
using System.Text;
using feb;

namespace Quadaria.Utilities
{
  
  public static class Utils
  {

    /// <summary>
    /// Load case descriptions that parse into a real number are returned as the nearest integer
    /// in string form. All other strings are returned without modification.
    /// </summary>
    public static string InterpretLCInput(string lc_input)
    {
      double double_input;
      // NumberStyles.Any with the invariant culture accepts e.g. "1,000" as 1000. Convert.ToInt32
      // rounds to the nearest integer with ties to even, so "3.7" gives "4" and "2.5" gives "2".
      // Values beyond the int range throw OverflowException.
      if (!double.TryParse(lc_input, NumberStyles.Any, 
        CultureInfo.InvariantCulture.NumberFormat, out double_input))
        return lc_input;
      int int_input = Convert.ToInt32(double_input);
      return int_input.ToString();
    }

    public static string PluginPath()
    {
      // CodeBase is a file URI; going through Uri.LocalPath yields a plain file path, and its
      // directory is that of this assembly.
      return Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
    }

    public static string PluginPathExe()
    {
      // The Plug-ins folder inside the parent of the directory that holds the running executable.
      return Path.Combine(
          Directory.GetParent(Path.GetDirectoryName(Application.ExecutablePath)).FullName,
          "Plug-ins");
    }

    /// <summary>
    /// Pads in place with copies of the last item until the count reaches s; e.g. [a, b] with s = 4
    /// becomes [a, b, b, b]. Longer lists stay unchanged, and a list that must grow needs at least
    /// one item to copy.
    /// </summary>
    public static void blowUp<T>(List<T> l, int s)
    {
      if (l.Count < s)
      {
        T last = l[l.Count - 1];
        for (int i = l.Count; i < s; i++)
          l.Add(last);
      }
    }
    #region blow up
    public static void blowUp<T>(List<T> l, T default_item, int s)
    {
      // Seeding the default first lets an empty list grow, e.g. [] with s = 3 becomes [d, d, d].
      if (l.Count == 0) l.Add(default_item);

      if (l.Count < s)
      {
        T last = l[l.Count - 1];
        for (int i = l.Count; i < s; i++)
          l.Add(last);
      }
    }

    /// <summary>
    /// This is an advanced way of blowing up lists. Especially lists of geometry should not 
    /// be blown up by copying another item. Rather, the location determines the number of copies made.
    /// </summary>
    public static List<T> blowUp<T, U>(IEnumerable<T> s, IEnumerable<IEnumerable<U>> t)
    {
      // Repeats each item of s once per element of the matching inner sequence of t and stops when
      // either runs out. E.g. s = [a, b] and t = [[1, 2, 3], [4]] give [a, a, a, b].
      List<T> ret = new List<T>();
      if (s == null) return ret;
      if (!s.Any()) return ret;
      if (!t.Any()) return ret;

      IEnumerator<IEnumerable<U>> enum_t = t.GetEnumerator();

      foreach (T item_s in s)
      {
        if (!enum_t.MoveNext()) break;
        // An empty inner sequence contributes no copies of its item.
        for (int i = 0; i < enum_t.Current.Count(); ++i)
          ret.Add(item_s);
      }
      return ret;
    }

    /// <summary>
    /// Blows up a list with items of type T.
    /// 
    /// @param l the list to blow up
    /// @param tree a data tree structure. The list is blown up to the number of branches of this data tree.
    /// </summary>
    public static void blowUp<T>(List<T> l, DataTreeStructure tree)
    {
      // Same padding as the size-based overload, with the target taken from tree.Count().
      if (l.Count < tree.Count())
      {
        T last = l[l.Count - 1];
        for (int i = l.Count; i < tree.Count(); i++)
          l.Add(last);
      }
    }

    /// <summary>
    /// Blowing up lists of lists.
    /// </summary>
    /// <typeparam name="T">a custom type</typeparam>
    /// <param name="list">a list of lists of custom items</param>
    /// <param name="default_item">A default item that is put into list items of size 0</param>
    /// <param name="s">The data tree structure by which the branch structure is blown up.</param>
    public static void blowUp<T>(List<List<T>> list, T default_item, DataTreeStructure s)
    {
      // Missing branches are filled with copies of the last branch, or with empty lists when there
      // is none. Each copy is a new list, so later padding of one branch leaves the others alone.
      if (list.Count < s.Count())
      {
        List<T> last_l = new List<T>();
        if (list.Count > 0)
          last_l = list[list.Count - 1];

        for (int i = list.Count; i < s.Count(); i++)
          list.Add(new List<T>(last_l));
      }

      // Each branch i is then padded to s.Count(i) with its own last item, or with default_item
      // when it is empty; e.g. an empty branch of target size 2 becomes [d, d].
      for (int i = 0; i < list.Count; i++)
      {
        if (list[i].Count < s.Count(i))
        {
          T last_p = default_item;
          if (list[i].Count > 0)
            last_p = list[i][list[i].Count - 1];

          for (int j = list[i].Count; j < s.Count(i); j++)
            list[i].Add(last_p);
        }

      }

    }

    public static string removeNonVisibleCharacters(string item)
    {

      // Keeps only characters from space to 0x7F; tabs, line breaks and all non-ASCII characters
      // are removed.
      return Regex.Replace(item, @"[^\x20-\x7F]", string.Empty);
    }
    #endregion

    public static List<string> removeNonVisibleCharacters(List<string> in_list)
    {
      var tmp = new List<string>();
      foreach (var item in in_list)
      {
        var ni = removeNonVisibleCharacters(item);
        // Items left empty after stripping are dropped, so the result can be shorter than the
        // input.
        if (ni != string.Empty)
          tmp.Add(ni);
      }

      return tmp;
    }


    #region handle error          

    /** Handle the error code returned by model.solve and similar function calls. 
     * @see feb::Deform::solve feb::Deform::solve_eigenmodes feb::Deform::solve_stability
     * 
     * @param error_flg the flg returned by model.solve or related functions
     * @param analysis the fe analysis that was performed
     */
    public static void handleError(int error_flg, feb.Deform analysis)
    {
      string error_mess;
      // Code 0 means success. Every other code throws with a message, and only codes 11 and 21
      // query the analysis object for detail.
      switch (error_flg)
      {
        case 0:
          return;
      
        case 11:
          // The number of kinematic modes reported by the analysis decides between singular and
          // plural wording.
          int n = analysis.nKinematicModes();
          if (n == 1)
            error_mess = "\n---\n There is one rigid body mode in the system.\n---\n";
          else
            error_mess = "\n---\n There are " + n.ToString() + " rigid body modes in the system.\n---\n";

          const string a11 = " This means some parts can move freely without causing deformation.\n Try to use the 'Eigen Modes'-component and activate the display of local coordinate axes: The first eigen-mode will be the rigid body motion.\n If this does not help, check whether you have a pinned support directly attached to a hinge. A hinge introduces an extra node which may cause the problem.\n When analyzing a flat shell structure one has to lock the rotation perpendicular to the plate in at least one node.\n";
          error_mess += a11;
          throw new Exception(error_mess); 

        case 12:
          error_mess = "\n---\n The structural system buckles under the given loads.\n---\n";
          const string a12 = "Reduce the compressive normal forces.\n";
          error_mess += a12;
          throw new Exception(error_mess);

        case 21:
          Int64 nEqus = analysis.stiffness_numequ();
          error_mess = "Memory allocation error. The equations for solving the static system do not fit into your computer. ";
          error_mess += "The matrix to be allocated has " + nEqus.ToString() + " rows. Try to increase the amount virtual memory.";
          throw new Exception(error_mess); 

        case 31:
          error_mess = "There are no active elements in the system.";
          throw new Exception(error_mess);

        case 41:
          error_mess = "The model response has already been evaluated. Use model.touch() in case you want to reevaluate it.";
          throw new Exception(error_mess); 
   
        case 51:
          error_mess = "The model has no second order forces NII defined for which a buckling load factor could be computed.";
          throw new Exception(error_mess);

        case 61:
          error_mess = "Invalid input. Are there e.g. enough degrees of freedom in the system to do the analysis?";
          throw new Exception(error_mess);

        default:
          throw new Exception("Unknown error occurred while solving for the structural response of the system.");
      }
    }

    #endregion
    #region elements & mesh
       
    #region setting CroSec element identifier


    /// <summary>
    /// Adds a list of element ids to cross-sections. elem_ids[i] is added to the crosecs[i].
    /// </summary>
    /// <param name="crosecs">cross sections representing a beam</param>
    /// <param name="elem_ids">element_ids that combined identify a beam element</param>
    public static void addElemIDsToCroSecs(List<CroSec> crosecs, List<string> elem_ids)
    {
      // Nothing happens if either list is empty. elem_ids is padded in place by copying its last
      // id, so the caller's list grows too.
      if (crosecs.Count == 0 || elem_ids.Count == 0) return;
      blowUp(elem_ids, crosecs.Count);

      // Id i goes to cross-section i after cloneElemIds, and ids beyond the last cross-section all
      // go to that last one. E.g. 2 sections with ids [a, b, c]: section 0 gets a, and section 1
      // gets b and c. With 3 sections and [a], each gets a.
      for (int i = 0; i < crosecs.Count; ++i)
      {
        crosecs[i].cloneElemIds();
        crosecs[i].AddElemId(elem_ids[i]);
      }

      for (int i = crosecs.Count; i < elem_ids.Count; ++i)
        crosecs[crosecs.Count - 1].AddElemId(elem_ids[i]);
    }
    #endregion

    #region setting CroSec element identifier

    public static void setElemIDsAtCroSecs(List<CroSec> crosecs, List<string> elem_ids)
    {
      if (crosecs.Count == 0 || elem_ids.Count == 0) return;
      blowUp(elem_ids, crosecs.Count);

      for (int i = 0; i < crosecs.Count; ++i)
      {
        // Unlike addElemIDsToCroSecs, existing ids are cleared first, so each section ends up with
        // only the ids assigned here.
        crosecs[i].clearElemIds();
        crosecs[i].AddElemId(elem_ids[i]);
      }

      for (int i = crosecs.Count; i < elem_ids.Count; ++i)
        crosecs[crosecs.Count - 1].AddElemId(elem_ids[i]);
      
    }

    #endregion

    #region generate 3d-hull mesh of a beam

    public static void generateBeamMesh(Mesh3 mesh, List<int> groupSizes, int start_ind,
      int n_crosec, List<Boolean> flip_faces, bool withCaps)
    {
      // A group of size segments has size + 1 points, so np is the point count of one
      // cross-section; e.g. groupSizes [4, 2] gives np = 8.
      int np = 0;
      foreach (int i in groupSizes) np += i + 1;
      int index = start_ind; // first point of current cross-section

      // Each pass joins cross-section n to n + 1 with one quad per segment; point k of the next
      // section lies np indices further on.
      for (int n = 0; n < n_crosec - 1; ++n)
      {
        int xi = 0;
        foreach (int size in groupSizes)
        {
          // flip_faces[xi] reverses the vertex order for group xi, so flip_faces needs one entry
          // per group.
          if (flip_faces[xi])
            for (int i = 0; i < size; ++i)
              mesh.AddFace(i + index, i + index + np, i + index + np + 1, i + index + 1);
          else
            for (int i = 0; i < size; ++i)
              mesh.AddFace(i + index + 1, i + index + np + 1, i + index + np, i + index);

          // Skipping size + 1 points per group leaves index at the start of the next cross-section
          // after the last group.
          index += size + 1;
          ++xi;
        }
      }

      // E.g. groupSizes [4] with n_crosec 3: np = 5, and two passes of 4 quads give 8 faces before
      // any caps.
      if (withCaps)
        capBeamMesh(mesh, groupSizes, start_ind, n_crosec);
    }
    #endregion

    #region cap the 3d-hull mesh of a beam

    /// <summary>
    /// Closes the first and last cross-sections with faces, giving the second cap the reverse
    /// vertex order of the first. Three layouts are handled; any other groupSizes gets no caps.
    /// </summary>
    public static void capBeamMesh(Mesh3 mesh, List<int> groupSizes, int start_ind, int n_crosec)
    {
      // With more than two groups the sizes are read four at a time, so their count must be a
      // multiple of four.
      if (groupSizes.Count > 2)
      {
        int index = start_ind; // first point of current cross-section
        for (int cap = 0; cap < 2; ++cap)
        {   // caps
          for (int i = 0; i < groupSizes.Count; i += 4)
          {
            int start1 = index;
            // end1 is the last point of the third group. The loop pairs points of the first group
            // with the third group walked backwards, one quad per segment of the first group.
            int end1 = start1 + groupSizes[i] + groupSizes[i + 1] + groupSizes[i + 2] + 2;
            for (int j = 0; j < groupSizes[i]; ++j)
            {
              if (cap == 0)
                mesh.AddFace(start1, end1, end1 - 1, start1 + 1);
              else
                mesh.AddFace(start1 + 1, end1 - 1, end1, start1);
              ++start1;
              --end1;
            }
            // Each block of four groups holds its sizes plus 4 points.
            index += groupSizes[i] + groupSizes[i + 1] + groupSizes[i + 2] + groupSizes[i + 3] + 4;
          }
          // After the groups, index - start_ind is the point count P of one section, so index
          // becomes start_ind + (n_crosec - 1) * P, the first point of the last section. E.g. P =
          // 20 and n_crosec = 5 give start_ind + 80.
          index += (n_crosec - 2) * (index - start_ind);
        }

      }
      else if (groupSizes.Count == 1 && groupSizes[0] > 2) // one isosceles triangle
      {
        int index = start_ind; // first point of current cross-section

        for (int cap = 0; cap < 2; ++cap)
        {   // caps
          int start1 = index;
          // Quads close in from both ends of the single group until fewer than four points span
          // the gap.
          int end1 = start1 + groupSizes[0] - 1;
          if (groupSizes.Count % 2 != 0)
            if (cap == 0)
              mesh.AddFace(start1, end1, end1 - 1, start1 + 1);
            else
              mesh.AddFace(start1 + 1, end1 - 1, end1, start1);
          else
            if (cap == 0)
              mesh.AddFace(start1, end1, start1 + 1);
            else
              mesh.AddFace(start1 + 1, end1, start1);

          while (end1 - start1 > 3)
          {
            ++start1;
            --end1;

            if (cap == 0)
              mesh.AddFace(start1, end1, end1 - 1, start1 + 1);
            else
              mesh.AddFace(start1 + 1, end1 - 1, end1, start1);
          }
          // One section holds groupSizes[0] + 1 points, so this jumps to the first point of the
          // last section.
          index += (n_crosec - 1) * (groupSizes[0] + 1);
        }
      }
      else if (groupSizes.Count == 2 && groupSizes[0] == groupSizes[1]) // one circle
      {
        int index = start_ind; // first point of current cross-section
        for (int cap = 0; cap < 2; ++cap)
        {
          int start1 = index;
          int start2 = start1 + groupSizes[0] + 1;
          // Point i of the first group is joined to point i of the second, which starts
          // groupSizes[0] + 1 indices later.
          for (int i = 0; i < groupSizes[0]; ++i)
          {
            if (cap == 0)
              mesh.AddFace(start2, start2 + 1, start1 + 1, start1);
            else
              mesh.AddFace(start1, start1 + 1, start2 + 1, start2);
            ++start1;
            ++start2;
          }
          // One section holds both groups plus 2 points; this jumps to the last section.
          index += (n_crosec - 1) * (groupSizes[0] + groupSizes[1] + 2);
        }
      }
    }
    #endregion
    #endregion

    public static string removeComment(string line)
    {
      // Everything from the first '#' on is dropped and the rest is trimmed; e.g. "a = 1 # note"
      // gives "a = 1".
      int ind = line.IndexOf('#');
      if (ind != -1) line = line.Substring(0, ind);
      line = line.Trim();
      return line;
    }


    public static String quadariaDir()
    {
      return string.Empty;
    }

    public static String crosssectionsPath()
    {
      return Path.Combine(PluginPath(), quadariaDir(), "CrossSections");
    }

    public static String materialsPath()
    {
      return Path.Combine(PluginPath(), quadariaDir(), "Materials");
    }

    public static string RemoveNonPrintableCharacters(string s)
    {
      var sb = new StringBuilder();
      for (int i = 0; i < s.Length; ++i)
      {
        char c = s[i];
        // Characters below 32 are dropped.
        if ((byte)c >= 32)
          sb.Append(c);
      }
      return sb.ToString();
    }

    public static Vector3[] convert(feb.CooSys coosys)
    {
      // Axes 0, 1 and 2 of the native system become the three vectors, in that order.
      Vector3[] ret = new Vector3[3];
      for (int i = 0; i < 3; ++i)
        ret[i] = new Vector3(coosys.axis(i).x(), coosys.axis(i).y(), coosys.axis(i).z());

      return ret;
    }

    /// <summary>
    /// Convert a feb::VectReal object into a List of Doubles
    /// </summary>
    public static List<double> VectReal(feb.VectReal vec)
    {
      List<double> ret = new List<double>();
      ret.AddRange(vec);

      return ret;
    }

    /// <summary>
    /// Convert a List of Doubles into a feb::VectReal object
    /// </summary>
    public static VectReal VectReal(List<double> vec)
    {
      VectReal ret = new VectReal();
      foreach (double d in vec)
        ret.Add(d);

      return ret;
    }

    public static feb.ValueDistributionType valueDistributionType(string val)
    {
      // Matching ignores case, and any unrecognised text falls back to average.
      val = val.ToLower();
      switch (val)
      {
        case "maxabs":
          return feb.ValueDistributionType.maxabs;
        case "max":
          return feb.ValueDistributionType.max;
        case "min":
          return feb.ValueDistributionType.min;
        default:
          return feb.ValueDistributionType.average;
      }
    }

    #region Angle Conversions
    public static double ToRad(this double angle)
    {
        // E.g. 180 gives π and 90 gives π/2.
        return angle * Math.PI / 180;
    }
    public static double ToDeg(this double angle)
    {
        return angle * 180 / Math.PI;
    }
    #endregion
    #region string matchings
    /// <summary>
    /// Checks for string matching
    /// </summary>
    /// <param name="set1">if starts with & use regular expression</param>
    public static bool Match(string set1, List<string> set2)
    {
      // A leading '&' turns the rest into a regular expression tested with IsMatch, which is
      // unanchored, so "&beam" matches "beam12". Without it, set1 must equal an entry exactly.
      if (!set1.StartsWith("&"))
      {
        if (set2.Contains(set1))
          return true;
      }
      else
      {
        string exp = set1.Substring(1, set1.Length - 1);
        Regex rx;
        try
        {
          rx = new Regex(exp);
        }
        catch (Exception e)
        {
          // Rethrown with the pattern quoted in the message.
          throw new Exception("Error in regular expression '" + exp + "':\n" + e.Message);
        }
        foreach (var s in set2)
          if (rx.IsMatch(s))
            return true;
      }

      return false;
    }

    /// <summary>
    /// Check for exact string matching entries in two lists of strings.
    /// If one string in set1 yields any exact string matching entries set2 it returns true.
    /// </summary>
    public static bool Match(List<string> set1, List<string> set2)
    {
      // True as soon as any entry of set1 matches, so each entry may be a plain name or a '&'
      // pattern.
      foreach (var s1 in set1)
        if (Match(s1, set2)) return true;

      return false;
    }
    #endregion

    #region sub id handling

    public static ValueTuple<string, int> nameInd(string id)
    {
      if (id.Contains("-"))
      {
        // Only the text between the first and second dash is parsed, and the id itself is returned
        // unchanged. E.g. "b-3" gives ("b-3", 3) and "b-x" gives ("b-x", 0).
        string[] frag = id.Split('-');
        int sub_id;
        if (!int.TryParse(frag[1], out sub_id))
          return new ValueTuple<string, int>(id, 0);

        return new ValueTuple<string, int>(id, sub_id);
      }

      return new ValueTuple<string, int>(id, 0);
    }

    public static List<string> nameInd(string id, int count)
    {
      List<string> ids = new List<string>();
      // Counts below 2 keep the bare id; otherwise e.g. ("b", 3) gives b-0, b-1, b-2.
      if (count < 2)
      {
        ids.Add(id);
        return ids;
      }

      for (int ind = 0; ind < count; ind++)
        ids.Add(id + "-" + ind.ToString());

      return ids;
    }

    #endregion
    #region range checkers

    public static string checkTRange(List<double> ts)
    {
      string ret = string.Empty;
      // An empty result means every t lies in [0, 1]; each out-of-range value adds one line.
      foreach (double t in ts)
        if (t < 0 || t > 1)
          ret += "Parameter value t = " + t.ToString() + " is out of range.\n";
      return ret;
    }

    #endregion

    /// <summary>
    /// This number deviates this much from exact verticality:<br></br>
    /// z-axis: 1.000000007615242, 8.509124341075311E-17, 2.3300899196241013E-08
    /// </summary>
    public static double verticality_tol = 1.000000005;

    static bool testPluginPath(string path)
    {
      if (File.Exists(Path.Combine(path, "quadaria.gha")))
        return true;

      return false;
    }
  }
}
