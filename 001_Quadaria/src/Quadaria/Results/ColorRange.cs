using System;
using System.Collections.Generic;
using System.Drawing;
using Quadaria.Utilities;

namespace Quadaria.Results
{
  /// <summary>
  /// Maps result values between a lower and an upper limit onto a colour gradient and gives the legend's limits and colours.
  /// </summary>
  public class ColorRange
  {
    private readonly double _min;
    private readonly double _max;
    private readonly bool _centerOnZero;
    private readonly List<Color> _colors;

    public ColorRange(double min, double max, bool centerOnZero, List<Color> colors)
    {
      _min = min;
      _max = max;
      _centerOnZero = centerOnZero && min < 0 && max > 0;
      _colors = colors;
    }

    // The model's plot colours if set, else the INI list of the scheme, else a blue-to-red gradient.
    public static List<Color> Colors(Quadaria.Models.Model model, string scheme)
    {
      if (model.dp.basic.plotColors.Count > 0)
        return model.dp.basic.plotColors;
      List<Color> colors = INIReader.Instance().asColorList(scheme, new List<Color>());
      return colors.Count > 0 ? colors : new List<Color> { Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red };
    }

    public Color colorAt(double value)
    {
      double t = _max > _min ? (value - _min) / (_max - _min) : 0.5;
      if (_centerOnZero)
        t = value < 0 ? 0.5 * (value - _min) / -_min : 0.5 + 0.5 * value / _max;
      t = Math.Max(0, Math.Min(1, t)) * (_colors.Count - 1);
      int i = Math.Min((int)t, _colors.Count - 2);
      if (i < 0)
        return _colors[0];
      double f = t - i;
      Color a = _colors[i], b = _colors[i + 1];
      return Color.FromArgb((int)Math.Round(a.R + f * (b.R - a.R)), (int)Math.Round(a.G + f * (b.G - a.G)), (int)Math.Round(a.B + f * (b.B - a.B)));
    }

    // The num + 1 limits of num equal intervals from the lower to the upper limit.
    public List<double> intervalLimits(int num)
    {
      var res = new List<double>(num + 1);
      for (int k = 0; k <= num; k++)
        res.Add(_min + k * (_max - _min) / num);
      return res;
    }

    // One colour per legend row: the header, each of the num + 1 limits, and the closing row.
    public List<Color> intervalColors(int num)
    {
      var res = new List<Color>(num + 3);
      for (int k = -1; k <= num + 1; k++)
        res.Add(colorAt(_min + k * (_max - _min) / num));
      return res;
    }
  }
}
