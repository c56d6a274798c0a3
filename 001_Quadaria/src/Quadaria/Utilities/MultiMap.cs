/*
 * Groups values under keys and creates an empty list the first time a key is read, so every Add
 * overload and AddUnique go through the indexer and never fail on a new key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quadaria.Utilities
{
    /// <summary>
    /// A dictionary from keys to lists of values; reading a missing key adds it with an empty list.
    /// </summary>
    [Serializable]
    public class MultiMap<K, V>
    {
        readonly Dictionary<K, List<V>> _map = new Dictionary<K, List<V>>();

        public MultiMap() { }

        /// <summary>
        /// Each list is copied, so adding to the copy leaves the source lists untouched; the values
        /// themselves are not cloned.
        /// </summary>
        public MultiMap(MultiMap<K, V> other)
        {
            foreach (var kv in other._map)
                _map[kv.Key] = new List<V>(kv.Value);
        }

        public List<V> this[K key]
        {
            get
            {
                // The lock makes a first read of a missing key insert a single list even when
                // threads race.
                lock (_map)
                {
                    if (!_map.TryGetValue(key, out List<V> values))
                        _map[key] = values = new List<V>();
                    return values;
                }
            }
        }

        public IEnumerable<K> Keys => _map.Keys;

        public void Add(K key) { _ = this[key]; }

        public void Add(K key, V value) { this[key].Add(value); }

        public void Add(K key, List<V> values) { this[key].AddRange(values); }

        public void AddUnique(K key, V value)
        {
            if (!this[key].Contains(value)) this[key].Add(value);
        }

        /// <summary>
        /// Unlike the indexer, ContainsKey and TryGetValue never add a key.
        /// </summary>
        public bool ContainsKey(K key) { return _map.ContainsKey(key); }

        public bool TryGetValue(K key, out List<V> values) { return _map.TryGetValue(key, out values); }

        public IEnumerable<K> KeysWithZeroItems() { return _map.Where(kv => kv.Value.Count == 0).Select(kv => kv.Key); }
    }
}
