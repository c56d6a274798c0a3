/*
 * Parameter interval whose ends t0 and t1 may be stored in either order; Min, Max and
 * IncludesParameter sort them, while Length and Mid use them as stored.
 */
using Quadaria.Utilities;
using Quadaria.Geometry;

namespace Quadaria.Geometry
{
  public struct Interval3 : IInterval
  {
    public Interval3(double t0, double t1)
    {
      _t0 = t0;
      _t1 = t1;
    }

    public double Min
    {
      get { return _t0 > _t1 ? _t1 : _t0; }
    }
    public double Max
    {
      get { return _t0 > _t1 ? _t0 : _t1; }
    }
    /// <summary>
    /// Signed: for t0 = 3, t1 = 1 this gives -2, while Min and Max give 1 and 3.
    /// </summary>
    public double Length
    {
      get { return _t1 - _t0; }
    }
    public double Mid
    {
      get { return 0.5 * (_t0 + _t1); }
    }

    public double T0
    {
      get { return _t0; }
      set { _t0 = value; }
    }
    public double T1
    {
      get { return _t1; }
      set { _t1 = value; }
    }

    /// <summary>
    /// Index 0 maps to T0 and 1 to T1; any other index throws IndexOutOfRangeException on both get
    /// and set.
    /// </summary>
    public double this[int index]
    {
      get
      {
        switch (index)
        {
          case 0: return _t0;
          case 1: return _t1;
        }
        throw new System.IndexOutOfRangeException();
      }

      set
      {
        switch (index)
        {
          case 0:
            _t0 = value;
            return;
          case 1:
            _t1 = value;
            return;
        }
        throw new System.IndexOutOfRangeException();
      }
    }

    /// <summary>
    /// Inclusive at both ends regardless of order, so (3, 1) includes 1, 2 and 3.
    /// </summary>
    public bool IncludesParameter(double t)
    {
      return (t >= Min) && (t <= Max);
    }

    public override string ToString()
    {
      // InvariantCulture keeps the decimal separator the same under any locale.
      return string.Format("(t0: {0}; t1: {1})", _t0.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                   _t1.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    private double _t0;
    private double _t1;
  }
}
