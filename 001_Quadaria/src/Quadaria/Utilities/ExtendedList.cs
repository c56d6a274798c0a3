using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Quadaria.Utilities {
  /// <summary>
  /// This class is based on the List class.  It adds the ability
  /// to retrive elements outside the list range.  These out-of-range
  /// elements are simply copies of the last list entry, hence
  /// the list is longer than allocated.  The out-of-range feature
  /// is used whenever the list does not have enough entries, as when
  /// Rhino allocates colours in the case it does not get enough.
  /// </summary>
  // Индексы за пределами списка ссылаются на последний его элемент.
  [Serializable()]
  [DataContract()]
  public class ExtendedList<T> : ISerializable {

    /// <summary>
    /// Must hold at least one item for out-of-range access; on an empty list DefaultItem and the
    /// indexer throw.
    /// </summary>
    [DataMember()]
    private List<T> _items;    

    public ExtendedList(Int32 capacity = 1) {
      _items = new List<T>(capacity);
    }

    public ExtendedList(T item, Int32 capacity = 1) {
      _items = new List<T>(capacity) { item };
    }

    public ExtendedList(List<T> items) {
      _items = new List<T>(items.Count);
      _items.AddRange(items);
    }

    public ExtendedList(ExtendedList<T> other) {
      _items = new List<T>(other._items);
    }

    
    protected ExtendedList(SerializationInfo info, StreamingContext context) {
      _items = (List<T>)info.GetValue("Items", typeof(List<T>));
    }
  

    /// <summary>
    /// the items of the cllection
    /// </summary>
    public List<T> Items { 
      get { return _items; } 
      set { _items = value; }
    }

    /// <summary>
    /// the last entry added
    /// </summary>
    [JsonIgnore()]
    public T DefaultItem {
      // Throws ArgumentOutOfRangeException when the list is empty.
      get { 
        return _items[_items.Count - 1]; 
      }
    }

    /// <summary>
    /// Reads past the end return the last item. Writes past the end first pad the list with copies
    /// of the last item, e.g. setting index 5 on a 2-item list adds three entries and then sets
    /// index 5. Negative indices are not handled and throw.
    /// </summary>
    public T this[int ind] {
      get { 
        if (ind >= _items.Count) {
          return DefaultItem;
        }
        return _items[ind];
      }
      set {
        if (ind >= _items.Count) {
          T di = DefaultItem;
          for (int i = _items.Count; i <= ind; ++i) {
            _items.Add(di);
          }
        }
        _items[ind] = value;
      }
    }

    // returns id for the case the entry is not there: gives max id
    public int ItemIndex(int ind) {
      if (ind >= _items.Count) {
        return _items.Count - 1;
      }
      return ind;
    }

    /// <summary>
    /// Retrieves the indexed member and checks whether it really exists. T
    /// the case it does not exist nothing is reported
    /// </summary>
    /// <param name="ind"></param>
    /// <param name="res"></param>
    /// <returns></returns>
    public bool TryGet(int ind, out T res) {
      // Only an empty list fails; any index past the end still succeeds and returns the last item.
      if (_items.Count == 0) {
        res = default(T);
        return false;
      }
      res = this[ind];
      return true;
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context) {
      info.AddValue("Items", _items);
    }
  }
}
