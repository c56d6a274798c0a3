/*
 * Turns scalar results gathered during element visits into colored meshes and a legend. Visits
 * append meshes, plus one value per vertex in vertex order, to shared lists. The result method
 * then fixes the value range from the render limits, builds a color range and legend tags, and
 * colors each vertex by walking the values in step with the meshes. Finally it caps the meshes in
 * pairs before appending them to the caller's list. ColoredMeshResultsParallel_Item holds the same
 * pair of lists for a single element.
 */
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads;
using Quadaria.Materials;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Quadaria.Loads.Combinations;

namespace Quadaria.Results
{
  public class ColoredMeshResultsParallel_Item
  {
    public List<IMesh> meshes = new List<IMesh>();

    public List<double> values = new List<double>();
  }

  public class ColoredMeshResultsVisitor : MeshResultsVisitor
  {
    protected double _l_factor;
    protected string _l_header;

    /// <summary>
    /// Starts below every real value, so in the result method it never widens the observed range on
    /// its own.
    /// </summary>
    protected double _max_res = Double.MinValue;

    protected double _min_res = Double.MaxValue;

    protected string _legend_number_fmt;
    protected ResultsRenderLimits _render_lims;

    protected bool _center_color_range_on_zero = true;
    protected string _color_scheme;
    protected List<Color> _legend_colors;
    protected List<string> _legend_tags;
    protected List<double> _res_values;

    public ColoredMeshResultsVisitor(Model model, LCSuperPosition lcSuperImp, int layer_ind,
      double l_factor, string l_header, string legend_number_fmt,
      ResultsRenderLimits render_lims, bool? center_color_range_on_zero = null) :
      base(model, lcSuperImp, layer_ind)
    {
      _color_scheme = "legend_colors";
      _legend_colors = new List<Color>();
      _legend_tags = new List<string>();
      _res_values = new List<double>();
      _l_factor = l_factor;
      _l_header = l_header;
      _render_lims = render_lims;
      _legend_number_fmt = legend_number_fmt;
      _center_color_range_on_zero = center_color_range_on_zero ?? INIReader.Instance().asBool("center_color_range_on_zero", true);
    }

    #region result

    public override void result(List<IMesh> meshes, ref List<string> legend_tags, ref List<Color> legend_colors)
    {
      double max_res = 0;
      double min_res = 0;
      // In percentage mode the limits are fractions of the observed span. Values from 2 to 12 with
      // limits 10 and 90 give 2 + 10·0.1 = 3 and 2 + 10·0.9 = 11. Otherwise the limits are in
      // display units, and dividing by _l_factor brings them back to raw values.
      if (_render_lims.AsPercentage)
      {
        if (_res_values.Count != 0)
        {
          min_res = _res_values.Min();
          max_res = _res_values.Max();
        }
        min_res = (min_res < _min_res) ? min_res : _min_res;
        max_res = (max_res > _max_res) ? max_res : _max_res;
        double length = max_res - min_res;
        max_res = min_res + length * _render_lims.UpperLimit / 100;
        min_res = min_res + length * _render_lims.LowerLimit / 100;
      }
      else
      {
        max_res = _render_lims.UpperLimit / _l_factor;
        min_res = _render_lims.LowerLimit / _l_factor;
      }
      // Widens both ends by a relative 1e-13 so values equal to a limit still fall inside the
      // color range.
      max_res += 1e-13 * Math.Abs(max_res);
      min_res -= 1e-13 * Math.Abs(min_res);

      int num_colors = INIReader.Instance().asInt("legend_num_colors", 20);
      ColorRange col_range = new ColorRange(min_res, max_res, _center_color_range_on_zero, ColorRange.Colors(_model, _color_scheme));
      List<double> number_tags = col_range.intervalLimits(num_colors);
      _legend_colors = col_range.intervalColors(num_colors);

      // announce legend colors and numeric tags
      legend_tags = new List<string>(_legend_colors.Count);
      // Tags start with the header and are followed by one number per interval limit, scaled back
      // to display units by _l_factor.
      legend_tags.Add(_l_header);

      for (int j = 0; j < number_tags.Count; j++)
        legend_tags.Add(string.Empty + string.Format(_legend_number_fmt, (number_tags[j] * _l_factor)));
      legend_tags.Add(string.Empty); // additional text to be edited later by the caller

      // create vertex colors
      List<IMesh> visited_meshes = new List<IMesh>();
      // A single running index spans all meshes: the n-th vertex overall takes the n-th value, and
      // null meshes are skipped without consuming any values.
      int res_ind = 0;
      foreach (Mesh3 mesh in _meshes)
      {
        if (mesh == null)
          continue;

        mesh.ClearVertexColors();
        for (int i = 0; i < mesh.Vertices.Count; i += 1)
        {
          try
          {
            mesh.AddVertexColor(col_range.colorAt(_res_values[res_ind++]));
          }
          catch
          {
            // When the values run out, the exception is caught and the vertex takes the last
            // value, or 0 when the list is empty.
            mesh.AddVertexColor(col_range.colorAt(_res_values.LastOrDefault()));
          }
        }
        mesh.ComputeNormals();
        visited_meshes.Add(mesh);
      }

      legend_colors = _legend_colors;

      // add caps
      AddCaps(visited_meshes);
      meshes.AddRange(visited_meshes);
    } // result

    #endregion result
  } // ColoredMeshResultsVisitor

}
