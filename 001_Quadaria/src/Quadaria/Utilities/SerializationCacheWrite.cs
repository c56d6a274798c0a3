/*
 * Serialization helpers: a write-side set that reports whether an object was already seen, a
 * read-side cache from Guids to weakly held objects, and ARGB conversion for color lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quadaria.Utilities {
  /// <summary>
  /// Use to mark an object as serialized to prevent it being serialized again.
  /// </summary>
  /// <typeparam name="T">
  /// Type of objects being written.
  /// </typeparam>
  public class SerializationCacheWrite<T> where T : class {
    private readonly HashSet<T> references = new HashSet<T>();

    /// <summary>
    /// Returns false and records the item on first sight, then true afterwards; equality follows
    /// T's Equals and GetHashCode.
    /// </summary>
    public bool TryGet(T item) {
      if (!references.Contains(item)) {
        references.Add(item);
        return false;
      }
      return true;
    }
  }

  public class SerializationCacheRead<T> where T : class {
    private readonly Dictionary<Guid, WeakReference<T>> guidToRef = new Dictionary<Guid, WeakReference<T>>();

    public bool TryGet(Guid guid, out T item) {
      item = default(T);
      // Also false once the referenced object has been garbage collected.
      return guidToRef.TryGetValue(guid, out WeakReference<T> weakRef) && weakRef.TryGetTarget(out item);
    }

    public void Add(Guid guid, T item) {
      guidToRef[guid] = new WeakReference<T>(item);
    }
  }

  public static class SerializationUtils {
    public static int[] ColorsToArray(List<System.Drawing.Color> colors) {
      return colors.Select(i => i.ToArgb()).ToArray();
    }

    public static List<System.Drawing.Color> ColorsFromArray(int[] argbs) {
      return argbs.Select(System.Drawing.Color.FromArgb).ToList();
    }
  }

  
}
