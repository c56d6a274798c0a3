using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;

namespace Quadaria.Utilities {
  /// <summary>
  /// A general mapper between strings
  /// and any values.  The strings can contain masks with
  /// «?» for a single character wildcard and «*» for
  /// any number of single characters wildcard. The regular expression 
  /// mask must be escaped with a leading «&» character.
  /// The values may not contain commas (','). The selecr-method
  /// splits a comma separated selector string. Multiple
  /// results are returned in a hashset if results appear 
  /// more than once.
  /// </summary>
  [Serializable()]
  [DataContract()]
  public class IdMapper {
    [DataMember()]
    readonly MultiMap<string, int> _map = new MultiMap<string, int>();


    public IdMapper() { }

    public IdMapper(IdMapper old) {
      _map = new MultiMap<string, int>(old._map);
    }

    /// <summary>
    /// Adds pairs of selectors (strings) and indices to this map.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="inds"></param>
    public void Enlist(string key, List<int> inds) {
      _map.Add(key, inds);
    }

    /// <summary>
    /// Adds a pair of a selector (string) and an index to this map.
    /// </summary>
    public void Enlist(string key, int ind) {
      _map.Add(key, ind);
    }

    public void Enlist(IEnumerable<string> keys, int ind) {
      foreach (string key in keys) {
        _map.Add(key, ind);
      }
    }
   
    /// <summary>
    /// Selects a list a of indices by an IEnumerable<string>. The strings
    /// might contain wildcards and regular expressions (escaped with leading "&").
    /// </summary>
      public List<int> Select(string key) {
      return Select(new List<string>() { key });
    }

    /// <summary>
    /// Plain keys are looked up exactly; keys starting with &amp; are regular expressions matched
    /// against every key. Duplicate indices are dropped, and the order of the returned list is not
    /// guaranteed.
    /// </summary>
    public List<int> Select(IReadOnlyList<string> keys) {
      HashSet<int> uniqueResults = new HashSet<int>();

      foreach(string key in keys)
      {
        if (! key.StartsWith("&"))
        {
          foreach(int val in _map[key])
          {
            uniqueResults.Add(val);
          }
          continue;
        }

        // Removes the leading & before compiling.
        string keyRegEx = key.Substring(1,key.Length-1);
        Regex regEx;
        try
        {
          regEx = new Regex(keyRegEx);
        } catch (Exception exc)
        {
          throw new Exception("Error in regular expression '" + keyRegEx + "':\n" + exc.Message);
        }

        foreach( List<int> indices in _map.Keys.AsParallel().AsOrdered()
                                                                     .Where(k => regEx.IsMatch(k))
                                                                     .Select(k => _map[k]))
        {
          foreach (int index in indices)
          {
            uniqueResults.Add(index);
          }
        }
      }
      return uniqueResults.ToList();
    }
  }
}
