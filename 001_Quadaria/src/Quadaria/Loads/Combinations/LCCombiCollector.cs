using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using Quadaria.Utilities;

namespace Quadaria.Loads.Combinations
{
  /// <summary>
  /// Holds load case ids with their positions, named combination rules and the superpositions
  /// evaluated from them.
  /// </summary>
  [Serializable, DataContract]
  public class LCCombiCollector : ISerializable
  {
    #region fields

    string warning_;

    readonly List<string> load_case_ids_ = new List<string>();

    readonly Dictionary<string, int> load_case_inds_ = new Dictionary<string, int>();

    readonly List<string> load_combi_ids_ = new List<string>();

    readonly Utilities.MultiMap<string, CombinationSentence> id_2_expr
      = new Utilities.MultiMap<string, CombinationSentence>();

    /// <summary>
    /// Reassigned when rules are evaluated and on deserialization, so it is not readonly.
    /// </summary>
    Utilities.MultiMap<string, LCSuperPosition> id_2_super
      = new Utilities.MultiMap<string, LCSuperPosition>();

    #endregion fields

    #region initialization

    public LCCombiCollector() { }

    #endregion initialization

    #region access methods

    public string warning { get { return this.warning_; } }

    public IReadOnlyList<string> load_case_ids
    {
      get { return this.load_case_ids_; }
    }

    /// <summary>
    /// Number of load cases which are calculated from load tracks
    /// collected in this load collector.
    /// </summary>
    public int lc_num { get { return this.load_case_ids_.Count; } }

    public IReadOnlyList<string> load_combi_ids
    {
      get { return this.load_combi_ids_; }
    }

    public IReadOnlyList<string> load_ids
    {
      get
      {
        List<string> ret = new List<string>(this.load_case_ids_);
        ret.AddRange(this.load_combi_ids_);
        return ret;
      }
    }

    public int numberOfLoadCombinations { get { return this.load_combi_ids.Count; } }
    public int numberOfLoadCases { get { return this.load_case_ids.Count; } }

    /// <summary>
    /// A null id or any negative integer id means all load cases; other ids denote a single case.
    /// </summary>
    public static bool id_stands_for_all(string load_case_id)
    {
      if (load_case_id == null)
        return true;

      int id;
      if (!int.TryParse(load_case_id, out id))
        return false;

      return id < 0;
    }

    /// <summary>
    /// For a given loadcase id (LoadID) the position in the LoadCollector is returned
    /// </summary>
    public int lc_ind(string id)
    {
      try
      {
        // An id meaning all cases gives -1; an unknown id is rethrown with the id named in the
        // message.
        return id_stands_for_all(id) ? -1 : this.load_case_inds_[id];
      }
      catch (KeyNotFoundException)
      {
        throw new KeyNotFoundException(
          "unknown load-case '" + id + "' encountered.");
      }
    }

    public IEnumerable<int> lc_inds(string id)
    {
      // For an id meaning all cases every index from 0 to the case count minus 1 is returned.
      return id_stands_for_all(id)
        ? Enumerable.Range(0, this.load_case_ids_.Count).Select(x => x)
        : new int[] { this.lc_ind(id) };
    }

    /// <summary>
    /// Sorts the load case identifiers and renumbers their positions accordingly.
    /// </summary>
    public void sortLcInds()
    {
      // Sorting changes the order of load_case_ids_, so every stored position is rewritten to stay
      // consistent with it.
      this.load_case_ids_.Sort(new LoadCaseIdComparer());
      int ind = 0;
      foreach (string id in this.load_case_ids_)
        this.load_case_inds_[id] = ind++;
    }

    /// <summary>
    /// Indexes are concatenated in input order, and duplicates are kept if ids repeat or overlap
    /// with an id meaning all.
    /// </summary>
    public IEnumerable<int> lc_inds(List<string> ids)
    {
      IEnumerable<int> ret = new List<int>();
      foreach (string id in ids)
        ret = ret.Concat(this.lc_inds(id));

      return ret;
    }

    /// <summary>
    /// An id with no stored superposition yields an empty list rather than throwing.
    /// </summary>
    public List<LCSuperPosition> superPositions(string id)
    {
      if (!this.id_2_super.ContainsKey(id))
        return new List<LCSuperPosition>();
      return this.id_2_super[id];
    }

    #endregion access methods

    #region setting methods

    /// <summary>
    /// Adds num_lc load cases whose identifiers consist of type_lc and a running number
    /// </summary>
    /// <param name="type_lc">prefix of the load case identifiers</param>
    /// <param name="num_lc">number of load cases to add</param>
    public void AddLoadCase(string type_lc, int num_lc)
    {
      // Ids are the prefix followed by "_#" and 0 to num_lc minus 1, for example "W_#0" and
      // "W_#1".
      for (int i = 0; i < num_lc; i++)
      {
        string id = type_lc + "_#" + i;
        AddLoadCase(id);
      }
    }

    /// <summary>
    /// Add a load case identifier to the collection of load cases.
    /// </summary>
    /// <param name="id"></param>
    /// <returns>false if the identifier denotes a superposition or all load cases, otherwise true</returns>
    public bool AddLoadCase(string id)
    {
      // Ids naming a superposition or meaning all cases are refused; a known id is accepted
      // without being added again.
      if (this.id_2_super.ContainsKey(id) || id_stands_for_all(id))
        return false;

      if (this.load_case_inds_.ContainsKey(id))
        return true;

      this.load_case_ids_.Add(id);
      // The new position equals the count before insertion because the id is not yet a key, so
      // positions stay 0, 1, 2 in insertion order.
      this.load_case_inds_[id] = this.load_case_inds_.Count;
      return true;
    }

    public void AddRules(IEnumerable<string> rules)
    {
      CombiParser parser = new CombiParser();
      var sentences = parser.Parse(rules);

      // A combination name is listed once at its first sentence; later sentences with the same
      // name are appended under it.
      foreach (var s in sentences)
      {
        if (!this.id_2_expr.ContainsKey(s.exprName))
          this.load_combi_ids_.Add(s.exprName);
        this.id_2_expr[s.exprName].Add(s);
      }
    }

    /// <summary>
    /// Evaluates the combination rules and stores the resulting superpositions.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="recovery_mode"></param>
    /// <returns> bool </returns>
    public bool UpdateLoadCombination(
      string id,
      RecoveryMode recovery_mode = RecoveryMode.stop)
    {
      this.warning_ = string.Empty;
      // Any previous superpositions and warnings are discarded before evaluation.
      this.id_2_super = new MultiMap<string, LCSuperPosition>();

      foreach (var lc0 in this.load_case_ids)
        this.id_2_super[lc0].Add(new LCSuperPosition(lc0, 1.0));

      var v = new LCVisitorSuperPosition(this.load_case_ids, recovery_mode);
      // The visitor result replaces id_2_super, including the entries just filled in the loop
      // above.
      this.id_2_super = v.Visit(this.id_2_expr);
      this.warning_ = v.warning;

      // Returns true regardless of the warnings collected.
      return true;
    }
    #endregion setting methods

    #region SerializationInfo

    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      // These keys must match those read by the deserialization constructor; load_case_inds_ is
      // not written and is rebuilt on reading.
      info.AddValue("LoadCaseIDs", this.load_case_ids_);
      info.AddValue("LoadCaseCombiIDs", this.load_combi_ids_);
      info.AddValue("Id2Expr", this.id_2_expr);
      info.AddValue("Id2Super", this.id_2_super);
      info.AddValue("Warning", this.warning_);
    }
    #endregion serializationInfo

    /// <summary>
    /// Initializes a new instance of the LCCombiCollector  class with deserialized data.
    /// </summary>
    protected LCCombiCollector(SerializationInfo info, StreamingContext context)
    {
      this.load_case_ids_ = (List<string>)info.GetValue("LoadCaseIDs", typeof(List<string>));
      // Rebuilds the id-to-position map from the restored ids, which also re-sorts them with
      // LoadCaseIdComparer.
      this.sortLcInds();

      this.load_combi_ids_ = (List<string>)info.GetValue("LoadCaseCombiIDs", typeof(List<string>));
      this.id_2_expr = (Utilities.MultiMap<string, CombinationSentence>)info.GetValue(
        "Id2Expr", typeof(Utilities.MultiMap<string, CombinationSentence>));
      this.id_2_super = (Utilities.MultiMap<string, LCSuperPosition>)info.GetValue(
        "Id2Super", typeof(Utilities.MultiMap<string, LCSuperPosition>));
      this.warning_ = (string)info.GetValue("Warning", typeof(string));
    }
  }
}
