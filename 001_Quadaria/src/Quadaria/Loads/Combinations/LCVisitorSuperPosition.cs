/*
 * Evaluates parsed combination sentences into lists of alternative load superpositions, keyed by
 * name. Visit seeds every load case with itself at factor 1, then evaluates each combination. A
 * reference to a combination not yet evaluated is evaluated on demand from id_2_expr_. AND forms
 * every sum across operands, OR collects alternatives, and AND-LF pairs each operand's upper
 * alternatives with the lower ones of the others. Each name is registered before its expression is
 * evaluated, so a reference back to it finds an empty entry and is reported as circular.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Quadaria.Utilities;

namespace Quadaria.Loads.Combinations {
  /// <summary>
  /// Visitor that creates a dict of load super-position arrays from an AST of load super-position names.
  /// </summary>
  public class LCVisitorSuperPosition : CombiVisitor<LCSuperPositionCollection> {
    readonly IReadOnlyList<string> load_case_ids_;
    MultiMap<string, LCSuperPosition> id_2_super_;
    MultiMap<string, CombinationSentence> id_2_expr_ = new MultiMap<string, CombinationSentence>();
    /// <summary>
    /// The default, stop, makes an undefined name throw unless the caller chooses the warning mode.
    /// </summary>
    readonly RecoveryMode recovery_mode_ = RecoveryMode.stop;
    string warning_ = string.Empty;

    //-------------------------------------------
    // Constructors
    //-------------------------------------------
    /// <summary>
    /// Visitor constructor.
    /// </summary>
    /// <param name="recovery_mode">What to do upon encountering an undefined load-case name/identifier?
    ///   Either throw an exception or continue and issue a warning.</param>
    public LCVisitorSuperPosition(IReadOnlyList<string> load_case_ids, RecoveryMode recovery_mode = RecoveryMode.stop) {
      this.recovery_mode_ = recovery_mode;
      this.load_case_ids_ = load_case_ids;
    }

    /// <summary>
    /// Any warnings that may have been issued during the visitation process.
    /// </summary>
    public string warning
      { get { return this.warning_; } }

    public MultiMap<string, LCSuperPosition> Visit(MultiMap<string, CombinationSentence> id_2_expr) {
      this.id_2_super_ = new MultiMap<string, LCSuperPosition>();
      this.id_2_expr_ = id_2_expr;
      foreach (var loadCaseName in this.load_case_ids_)
        this.id_2_super_.Add(loadCaseName, new LCSuperPosition(loadCaseName));

      foreach (var superPositionName in id_2_expr.Keys) {
        // A combination already visited through a reference from an earlier one is not added again.
        if (this.id_2_super_.ContainsKey(superPositionName) && !this.load_case_ids_.Contains(superPositionName))
          continue;
        // All sentences sharing a name are collected as alternatives of that name (each sentence adds its own).
        VisitSentences(id_2_expr[superPositionName]);
      }

      return this.id_2_super_;
    }

    public override LCSuperPositionCollection VisitAND(ANDCombination combi) {
      List<LCSuperPositionCollection> terms = new List<LCSuperPositionCollection>();
      foreach (var operand in combi.loadCombis) {
        terms.Add(operand.accept(this));
      }
      // Example: operands with alternatives {G} and {Q1, Q2} give {G+Q1, G+Q2}.
      return new LCSuperPositionCollection(this.VisitANDHelper(terms));
    }

    public override LCSuperPositionCollection VisitANDLF(ANDLFCombination combi) {
      List<LCSuperPositionCollection> terms = new List<LCSuperPositionCollection>();
      foreach (var operand in combi.loadCombis) {
        terms.Add(operand.accept(this));
      }
      if (terms.Count == 0)
        return new LCSuperPositionCollection();
      if (terms.Count == 1)
        return new LCSuperPositionCollection(new List<LCSuperPosition>(terms[0].upper));

      List<LCSuperPosition> up_up = new List<LCSuperPosition>();
      // Rotation: the first term is taken out as the one contributing upper alternatives, the rest
      // contribute lower ones, and then it is appended at the end. After Count passes each term
      // has been upper once and the original order is back. For A & B this yields A.upper with
      // B.lower, followed by B.upper with A.lower.
      for (int i = 0; i < terms.Count; ++i) {
        var up_i = terms[0];
        terms.RemoveAt(0);
        // A copy is passed because the helper removes items from its list.
        var up_low_n = this.VisitANDLFHelper(new List<LCSuperPositionCollection>(terms));
        up_up.AddRange(LCSuperPosition.And(up_i.upper, up_low_n));
        terms.Add(up_i);
      }
      return new LCSuperPositionCollection(up_up);
    }

    public override LCSuperPositionCollection VisitFACT(FactoredCombi combi) {
      if (this.id_2_super_.TryGetValue(combi.Name, out List<LCSuperPosition> term)) {
        // An entry with no items is a name whose evaluation is still in progress, so the reference
        // closes a cycle.
        if (term.Count == 0)
          throw new Exception("The names '" +
                              string.Join(", ", this.id_2_super_.KeysWithZeroItems().ToArray()) +
                              "' are part of a circular reference.");
        return new LCSuperPositionCollection(term, combi.Facs);
      }
      // Forward reference: a combination that is defined but not yet evaluated is evaluated now
      // and scaled by this term's factors.
      if (this.id_2_expr_.TryGetValue(combi.Name, out List<CombinationSentence> sentences))
        return new LCSuperPositionCollection(this.VisitSentences(sentences).ToList(), combi.Facs);
      if (this.recovery_mode_ == RecoveryMode.stop)
        throw new Exception("The name '" + combi.Name + "' needs to be defined before use.");
      this.warning_ += "The name '" + combi.Name + "' was not defined before use.\n";
      // In warning mode the undefined name is kept as a single load case with the upper factor,
      // plus a second alternative with the lower factor when one was given.
      List<LCSuperPosition> res = new List<LCSuperPosition> { new LCSuperPosition(combi.Name, combi.Facs.Upper) };
      if (combi.Facs.Lower != null)
        res.Add(new LCSuperPosition(combi.Name, (double) combi.Facs.Lower));
      return new LCSuperPositionCollection(res);
    }

    public override LCSuperPositionCollection VisitOR(ORCombination combi) {
      var res = new LCSuperPositionCollection();
      foreach (var operand in combi.loadCombis) {
        res.Or(operand.accept(this));
      }
      return res;
    }

    public override LCSuperPositionCollection VisitSentence(CombinationSentence sentence) {
      // The name is registered with no items first, so a self reference during evaluation is
      // detected as circular.
      this.id_2_super_.Add(sentence.exprName);
      LCSuperPositionCollection term = sentence.expr.accept(this);
      this.id_2_super_.Add(sentence.exprName, term.ToList());
      return term;
    }

    public override LCSuperPositionCollection VisitSentences(List<CombinationSentence> sentences) {
      var res = new LCSuperPositionCollection();
      foreach (var sentence in sentences)
        res.Or(VisitSentence(sentence));
      return res;
    }

//-------------------------------
// Helper methods
//-------------------------------
    List<LCSuperPosition> VisitANDHelper(List<LCSuperPositionCollection> terms) {
      // Right fold: the first term is combined with the AND of all the others; RemoveAt consumes
      // the list, so callers pass a list they own.
      var f = terms[0];
      if (terms.Count == 1)
        return new List<LCSuperPosition>(f.ToList());
      terms.RemoveAt(0);
      List<LCSuperPosition> c_1 = VisitANDHelper(terms);

      return LCSuperPosition.And(f.ToList(), c_1);
    }

    List<LCSuperPosition> VisitANDLFHelper(List<LCSuperPositionCollection> terms) {
      var lup = terms[0];
      // Works like VisitANDHelper, but only over the lower alternatives.
      if (terms.Count == 1)
        return new List<LCSuperPosition>(lup.lower);
      terms.RemoveAt(0);
      var lft = this.VisitANDLFHelper(terms);
      return LCSuperPosition.And(lup.lower, lft);
    }
  }
}
