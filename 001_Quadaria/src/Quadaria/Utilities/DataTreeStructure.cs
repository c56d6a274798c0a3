/*
 * Keeps one item count per branch of a data tree. The list only ever grows, and new branches copy
 * the last count, or 0 when the list is empty. For example, [3] padded to three branches becomes
 * [3,3,3].
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quadaria.Utilities {
  public class DataTreeStructure {
    public List<int> item_count = new List<int>();

    public DataTreeStructure() { }

    public int Count() {
      return item_count.Count;
    }

    public int Count(int ind) {
      // Grows the list first, so any non-negative ind can be read without an out-of-range error.
      setBranchCount(ind + 1);
      return item_count[ind];
    }

    public void setBranchCount(int n) {
      int default_val = 0;
      if (item_count.Count > 0) {
        default_val = item_count[item_count.Count - 1];
      }
      if (n > item_count.Count) {
        for (int i = item_count.Count; i < n; ++i) {
          item_count.Add(default_val);
        }
      }
    }

    public void setItemCount(int n) {
      for (int i = 0; i < item_count.Count; ++i) {
        item_count[i] = n;
      }
    }

    public void update<T>(List<T> list) {
      setBranchCount(list.Count);
      for (int i = 0; i < list.Count; ++i) {
        // Raises counts below 1 to 1, so [0,5] becomes [1,5].
        item_count[i] = item_count[i] > 1 ? item_count[i] : 1;
      }
    }


  }
}
