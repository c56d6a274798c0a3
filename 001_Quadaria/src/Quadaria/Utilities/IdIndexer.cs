/*
 * Gives each new string id the next integer in first-seen order and keeps a reverse map from each
 * index to its names. Looking up "a", "b", then "a" again yields 0, 1, 0.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Runtime.Serialization;

namespace Quadaria.Utilities {
  [Serializable()]
  [DataContract()]
  public class IdIndexer {
    [DataMember()]
    readonly Dictionary<string, int> _id2Index = new Dictionary<string, int>();
    [DataMember()]
    readonly MultiMap<int, string> _index2Id = new MultiMap<int, string>();

    public int Count {
      // Counts only ids indexed through Index, not extra names added under an existing index.
      get { return _id2Index.Count; }
    }

    public void Add(string id)
    {
      Index(id);
    }

    public void Add(string firstName, string sureName)
    {
      int index = Index(firstName);
      // Files sureName under firstName's index without creating a new index.
      _index2Id.AddUnique(index, sureName);
    }

    public List<string> Id(int index) {
      return _index2Id[index];
    }

    public int Index(string id) {
      int index;
      if (_id2Index.TryGetValue(id, out index)) { return index; }
      index = _id2Index.Count;
      _id2Index[id] = index;
      _index2Id.Add(index, id);
      return index;
    }
  }
}
