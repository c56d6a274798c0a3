/*
 * Colours result meshes built by a parallel element visit. VisitElements must run first: it resets
 * the per-element item dictionary, lets every selected element fill it from several threads, and
 * records the selection order. result then derives the colour range from those values and the
 * render limits, and builds the legend. It then recolours each item's meshes in parallel and
 * returns the meshes in the recorded element order.
 */
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace Quadaria.Results
{
  public class ColoredMeshResultsVisitorParallel : ColoredMeshResultsVisitor
  {
    protected List<ModelElement> res_elements_;
    /// <summary>
    /// Filled concurrently during VisitElements, one entry per element that produced results.
    /// </summary>
    protected ConcurrentDictionary<ModelElement, ColoredMeshResultsParallel_Item> res_items_;

    public ColoredMeshResultsVisitorParallel(Model model, LCSuperPosition lcSuperImp, int layer_ind, double l_factor, string l_header, string legend_number_fmt, ResultsRenderLimits render_lims)
      : base(model, lcSuperImp, layer_ind, l_factor, l_header, legend_number_fmt, render_lims)
    {
    }

    public override void result(List<IMesh> meshes, ref List<string> legendTags, ref List<Color> legendColors)
    {
      // Both bounds start at zero, so in percentage mode the range always contains zero; values
      // from 2 to 8 give 0 to 8.
      double num1 = 0.0;
      double num2 = 0.0;
      if (this._render_lims.AsPercentage)
      {
        foreach (ColoredMeshResultsParallel_Item resItem in this.res_items_.Values)
        {
          if (resItem.values.Count != 0)
          {
            double num3 = resItem.values.Min();
            double num4 = resItem.values.Max();
            num2 = (num2 < num3 ? num2 : num3);
            num1 = (num1 > num4 ? num1 : num4);
          }
        }
        // The range also spans the base class's _min_res and _max_res, and percentages map onto
        // it: min -2, max 8, UpperLimit 90 and LowerLimit 10 give upper 7 and lower -1.
        double num5 = num2 < this._min_res ? num2 : this._min_res;
        double num6 = num1 > this._max_res ? num1 : this._max_res;
        double num7 = num6 - num5;
        num1 = num5 + num7 * this._render_lims.UpperLimit / 100.0;
        num2 = num5 + num7 * this._render_lims.LowerLimit / 100.0;
      }
      else
      {
        // Absolute limits are divided by _l_factor, the same factor the legend labels multiply by
        // below.
        num1 = this._render_lims.UpperLimit / this._l_factor;
        num2 = this._render_lims.LowerLimit / this._l_factor;
      }
      // Widening each bound by a relative 1e-13 keeps values lying exactly on a limit inside the
      // range.
      double num8 = num1 + 1E-13 * Math.Abs(num1);
      double num9 = num2 - 1E-13 * Math.Abs(num2);
      int numberOfIntervals = INIReader.Instance().asInt("legend_num_colors", 20);
      bool centerColorRangeOnZero = INIReader.Instance().asBool("center_color_range_on_zero", true);
      ColorRange coloredNumberRange = new ColorRange(num9, num8, centerColorRangeOnZero, ColorRange.Colors(this._model, this._color_scheme));
      List<double> doubleList = coloredNumberRange.intervalLimits(numberOfIntervals);
      this._legend_colors = coloredNumberRange.intervalColors(numberOfIntervals);
      legendTags = new List<string>(this._legend_colors.Count);
      // The legend holds the header, one label per interval limit and a trailing empty entry.
      legendTags.Add(this._l_header);
      for (int index = 0; index < doubleList.Count; ++index)
        legendTags.Add(string.Empty + string.Format(this._legend_number_fmt, doubleList[index] * this._l_factor));
      legendTags.Add(string.Empty);
      Parallel.ForEach(this.res_items_.Values, res_item =>
      {
        List<IMesh> meshes1 = res_item.meshes;
        List<double> values = res_item.values;
        // One counter runs across all of an item's meshes, so its values list is read in
        // mesh-then-vertex order.
        int num10 = 0;
        foreach (IMesh iMesh in meshes1)
        {
          if (iMesh != null)
          {
            iMesh.ClearVertexColors();
            for (int index = 0; index < iMesh.Vertices.Count; ++index)
            {
              try
              {
                iMesh.AddVertexColor(coloredNumberRange.colorAt(values[num10++]));
              }
              catch
              {
                // When the lookup throws, for instance because values has fewer entries than there
                // are vertices, the last value is used, or 0 if the list is empty.
                iMesh.AddVertexColor(coloredNumberRange.colorAt(values.LastOrDefault()));
              }
            }
            iMesh.ComputeNormals();
          }
        }
      });
      // Collecting in res_elements_ order makes the output order independent of thread scheduling;
      // elements without an item are skipped.
      foreach (ModelElement resElement in this.res_elements_)
      {
        ColoredMeshResultsParallel_Item resultsParallelItem;
        if (this.res_items_.TryGetValue(resElement, out resultsParallelItem))
          meshes.AddRange(resultsParallelItem.meshes);
      }
      legendColors = this._legend_colors;
    }

    public override void VisitElements(List<string> ids = null)
    {
      this.res_items_ = new ConcurrentDictionary<ModelElement, ColoredMeshResultsParallel_Item>();
      // A null or empty ids list selects every model element.
      if (ids == null || ids.Count == 0)
      {
        Parallel.ForEach<ModelElement>(this._model.elems, elem => elem.Accept(this));
        this.res_elements_ = new List<ModelElement>(this._model.elems);
      }
      else
      {
        // ids are resolved to element indexes, and the same indexes fix the result order below.
        List<int> source = this._model.element_selector.Select(ids);
        Parallel.ForEach<int>(source, elem_ind => this._model.elems[elem_ind].Accept(this));
        this.res_elements_ = new List<ModelElement>(source.Count);
        foreach (int index in source)
          this.res_elements_.Add(this._model.elems[index]);
      }
    }
  }
}
