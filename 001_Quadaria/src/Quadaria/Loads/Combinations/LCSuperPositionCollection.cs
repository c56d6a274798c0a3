/*
 * Holds an upper and a lower list of superpositions, built by scaling one input list with up to
 * two factors. Or merges another collection by appending both of its lists to upper. ToList
 * returns upper followed by lower.
 */
namespace Quadaria.Loads.Combinations
{
  using System;
  using System.Collections.Generic;

  public class LCSuperPositionCollection
  {
    /// <summary>
    /// Factors whose magnitude is below this are treated as zero.
    /// </summary>
    const double Tolerance = 1e-10;

    readonly List<LCSuperPosition> lower_;
    readonly List<LCSuperPosition> upper_;

    public LCSuperPositionCollection()
    {
      upper_ = new List<LCSuperPosition>();
      lower_ = new List<LCSuperPosition>();
    }

    public LCSuperPositionCollection(LCSuperPositionCollection other)
    {
      // Copies both lists, so Or on the copy does not grow the source, though the superposition
      // objects themselves are shared.
      this.upper_ = new List<LCSuperPosition>(other.upper_);
      this.lower_ = new List<LCSuperPosition>(other.lower_);
    }

    public LCSuperPositionCollection(
      List<LCSuperPosition> superImp,
      LCSuperPositionFactor factors)
    {
      double fa = factors.Facs.Item1;

      // A near-zero factor yields one default superposition instead of scaled copies, e.g. a
      // factor of 1e-12 with three inputs still gives a single entry.
      if (Math.Abs(fa) < Tolerance)
      {
        this.upper_ = new List<LCSuperPosition>
          {
            new LCSuperPosition(),
          };
      }
      else
      {
        this.upper_ = new List<LCSuperPosition>();
        foreach (LCSuperPosition l in superImp)
          this.upper_.Add(l.Scale(fa));
      }

      this.lower_ = new List<LCSuperPosition>();
      // Without a second factor lower stays empty, so ToList returns only the upper entries.
      if (!factors.Facs.Item2.HasValue)
        return;

      var facs2 = factors.Facs;
      fa = facs2.Item2.Value;

      if (Math.Abs(fa) < Tolerance)
      {
        this.lower_ = new List<LCSuperPosition>
          {
            new LCSuperPosition(),
          };
      }
      else
      {
        this.lower_ = new List<LCSuperPosition>();
        foreach (LCSuperPosition l in superImp)
          this.lower_.Add(l.Scale(fa));
      }
    }

    public LCSuperPositionCollection(List<LCSuperPosition> superImp)
    {
      // Keeps the given list itself, not a copy, so later Or calls also grow the caller's list.
      this.upper_ = superImp;
      this.lower_ = new List<LCSuperPosition>();
    }

    public IReadOnlyList<LCSuperPosition> upper
    {
      get { return this.upper_; }
    }

    public IReadOnlyList<LCSuperPosition> lower
    {
      get { return this.lower_; }
    }

    public void Or(LCSuperPositionCollection other)
    {
      // Both lists of the other collection land in upper, so the lower list of this one is never
      // extended.
      this.upper_.AddRange(other.upper_);
      this.upper_.AddRange(other.lower_);
    }

    public List<LCSuperPosition> ToList()
    {
      List<LCSuperPosition> r = new List<LCSuperPosition>(this.upper_);
      r.AddRange(this.lower_);
      return r;
    }
  }
}
