/*
 * A load superposition maps load case names to factors, and combinations are built by merging
 * these maps. Add returns a copy in which factors of shared names are summed. And spreads two
 * lists of alternatives into every pairwise sum, Scale multiplies each factor, and lcFactors lays
 * the map out as a native vector in the model's load case order. LCSuperPositionFactor holds the
 * one or two numeric factors a parsed term carries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Quadaria.Models;


namespace Quadaria.Loads.Combinations {

  [Serializable(), DataContract()]
  public class LCSuperPosition {
    /// <summary>
    /// Maps a load case name to its factor; a name without an entry gets factor 0 in lcFactors.
    /// </summary>
    [DataMember]
    readonly Dictionary<string, double> factors_;
    
    public LCSuperPosition() {
      factors_ = new Dictionary<string, double>();
    }

    public LCSuperPosition(LCSuperPosition other) {
      factors_ = new Dictionary<string, double>(other.factors_);
    }

    public LCSuperPosition(string id, double fac = 1.0) {
      factors_ = new Dictionary<string, double> { { id, fac } };
    }

    /// <summary>
    /// Factors are assigned by index to the model's load cases; factors beyond lc_num are ignored,
    /// and load cases past the end of facs get no entry.
    /// </summary>
    public LCSuperPosition(Model model, List<double> facs) {
      factors_ = new Dictionary<string, double>();
      var load_case_ids = model.lc_combinator.load_case_ids;
      for (int i = 0; i < Math.Min(facs.Count, model.lc_combinator.lc_num); ++i)
        factors_[load_case_ids[i]] = facs[i];
    }

    public LCSuperPosition(Model model, double lcFact = 1.0) {
      factors_ = new Dictionary<string, double>();
      foreach (var lci_name in model.lc_combinator.load_case_ids)
        factors_[lci_name] = lcFact;
    }

    public LCSuperPosition(int lc_index, Model model) {
      factors_ = new Dictionary<string, double> {{ model.lc_combinator.load_case_ids[lc_index], 1.0 }};
    }

    public IReadOnlyDictionary<string, double> factors {
      get { return this.factors_; }
    }
        
    public static LCSuperPosition Add(LCSuperPosition su1, LCSuperPosition su2) {
      return su1.Add(su2);
    }

    /// <summary>
    /// Distributes the conjunction of opterands in coll1 and coll2 over the elements. 
    /// </summary>
    public static List<LCSuperPosition> And(IReadOnlyList<LCSuperPosition> coll1,
                                            IReadOnlyList<LCSuperPosition> coll2) {
      // Cartesian distribution: coll1 {A, B} and coll2 {C, D} give A+C, A+D, B+C, B+D. An empty
      // superposition on either side acts as neutral, and an empty list on either side gives an
      // empty result.
      List<LCSuperPosition> fn_and = new List<LCSuperPosition>();
      foreach (LCSuperPosition su1 in coll1) {
        if (su1.isZero())
          fn_and.AddRange(coll2);
        else {
          foreach (LCSuperPosition su2 in coll2) {
            fn_and.Add(su2.isZero() ? su1 : su1.Add(su2));
          }
        }
      }
      return fn_and;
    }

    public double Factor(string lcName, Model model) {
      int lcInd = model.dp.basic.visibleLoadCase;
      // A name that stands for all load cases yields the factor of the visible load case, or the
      // sum of all factors when visibleLoadCase is -1; any other name must be in the map,
      // otherwise the indexer throws KeyNotFoundException.
      return LCCombiCollector.id_stands_for_all(lcName)
        ? lcInd == -1 ? factors.Values.Sum() : factors[model.lc_combinator.load_case_ids[lcInd]]
        : factors[lcName];
    }

    public void Add(string id, double fac) {
      // Mutates this instance; a repeated name accumulates, so Add("G", 1.35) on {G: 1} gives {G:
      // 2.35}.
      if (factors_.TryGetValue(id, out double w))
        factors_[id] = w + fac;
      else
        factors_[id] = fac;
    }

    public LCSuperPosition Add(LCSuperPosition other) {
      LCSuperPosition res = new LCSuperPosition(this);
      foreach (var f in other.factors) {
        res.Add(f.Key, f.Value);
      }
      return res;
    }

    public bool isZero() {
      return factors_.Count == 0;
    }
    
    //-----------------------------------------------------------------------
    // For use with FEBio.
    //-----------------------------------------------------------------------
    public feb.VectReal lcFactors(Model model, double scaling_factor = 1.0) {
      // Positions without an entry stay 0; each named case is written at the index lc_ind gives,
      // scaled by scaling_factor.
      feb.VectReal facs = new feb.VectReal(model.lc_combinator.lc_num);
      for (int i = 0; i < model.lc_combinator.lc_num; ++i) facs.Add(0.0);
      foreach (KeyValuePair<string, double> kvw in this.factors_) {
        int i = model.lc_combinator.lc_ind(kvw.Key);
        facs[i] = kvw.Value * scaling_factor;
      }
      return facs;
    }

    public LCSuperPosition Scale(double fac) {
      LCSuperPosition su = new LCSuperPosition(this);
      foreach (var k in su.factors_.Keys.ToList())
        su.factors_[k] *= fac;
      return su;
    }

    public override string ToString() {
      List<string> terms = new List<string>();
      foreach (KeyValuePair<string, double> kvw in this.factors) {
        // Factor 1 prints the bare name and factor 0 is left out, so {G: 1, Q: 1.5, W: 0} prints
        // as G+1.5*Q.
        if (kvw.Value == 1.0)
          terms.Add(kvw.Key);
        else if (kvw.Value != 0.0)
          terms.Add(kvw.Value+"*" + kvw.Key);
      }
      return string.Join("+", terms.ToArray());
    }
  }

  public class LCSuperPositionFactor {
    (double, double?) facs_;

    public LCSuperPositionFactor(double fac) {
      facs_ = (fac, null);
    }

    public LCSuperPositionFactor(double upper, double? lower) {
      facs_ = (upper, lower);
    }
    
    public (double, double?) Facs {
      get { return this.facs_; }
    }

    public double Upper {
      get { return Facs.Item1; }
    }

    public double? Lower {
      get { return Facs.Item2; }
    }

    public LCSuperPositionFactor Neg() {
      // Negation flips both factors; a missing second factor stays null.
      return new LCSuperPositionFactor(-Facs.Item1, -Facs.Item2);
    }
  }
}
