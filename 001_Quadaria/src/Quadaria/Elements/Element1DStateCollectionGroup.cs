using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Quadaria.Elements
{
    /// <summary>
    /// Contains a collection of <see cref="Element1DStatesCollection"/> grouped in a dictionary, with the element index as the key. 
    /// <para>Typically used, when several 1D elements are given as input a once.</para>
    /// <para>New collections can be added <see cref="Add(int, Element1DStatesCollection)"/>, and existing collection can by retrieved <see cref="this[int]"/>.</para>
    /// </summary>
    public class Element1DStateCollectionGroup : IEnumerable<KeyValuePair<int, Element1DStatesCollection>>
    {
        /// <summary>
        /// Keyed by element index; each index appears at most once, so Add throws on a duplicate.
        /// </summary>
        private readonly Dictionary<int, Element1DStatesCollection> _collectionsByElementIndex;

        /// <summary>
        /// Constructs a new instance of <see cref="Element1DStateCollectionGroup"/>
        /// </summary>
        public Element1DStateCollectionGroup()
        {
            _collectionsByElementIndex = new Dictionary<int, Element1DStatesCollection>();
        }

        /// <summary>
        /// Constructs a new instance of <see cref="Element1DStateCollectionGroup"/>
        /// </summary>
        /// <param name="other">The instance to copy from</param>
        public Element1DStateCollectionGroup(Element1DStateCollectionGroup other)
        {
            var dict = other._collectionsByElementIndex;
            // Shallow copy: the new dictionary is separate, but both groups share the same
            // collection objects, so a UnionWith on a shared collection shows in both.
            _collectionsByElementIndex = new Dictionary<int, Element1DStatesCollection>(dict);
        }

        /// <summary>
        /// Gets the collection associated with the <paramref name="index"/>
        /// </summary>
        /// <param name="index">Element index</param>
        /// <returns>State collection</returns>
        public Element1DStatesCollection this[int index] => _collectionsByElementIndex[index];


        /// <summary>
        /// Adds an element index, and its corresponding <see cref="Element1DStatesCollection"/>
        /// </summary>
        /// <param name="elementIndex">Element index</param>
        /// <param name="collection">State collection</param>
        public void Add(int elementIndex, Element1DStatesCollection collection)
        {
            // Throws ArgumentException if the element index is already present; UnionWith merges
            // instead.
            _collectionsByElementIndex.Add(elementIndex, collection);
        }


        /// <summary>
        /// Determines, whether an element index is stored in this object
        /// </summary>
        /// <param name="elementIndex">Element index</param>
        /// <returns>True, if present</returns>
        public bool ContainsKey(int elementIndex)
        {
            return _collectionsByElementIndex.ContainsKey(elementIndex);
        }


        /// <summary>
        /// Tries to get the corresponding <see cref="Element1DStatesCollection"/>.
        /// </summary>
        /// <param name="elementIndex">Element index</param>
        /// <param name="collection">State collection</param>
        /// <returns>True if element index is present in this object, otherwise false</returns>
        public bool TryGetCollection(int elementIndex, out Element1DStatesCollection collection)
        {
            return _collectionsByElementIndex.TryGetValue(elementIndex, out collection);
        }


        /// <summary>
        /// Performs a union with another <see cref="Element1DStateCollectionGroup"/>, by appending the element indexes and collections to this, if element index is not already present.
        /// </summary>
        /// <param name="other">The other instance to perform union with</param>
        public void UnionWith(Element1DStateCollectionGroup other)
        {
            foreach (KeyValuePair<int, Element1DStatesCollection> pair in other._collectionsByElementIndex)
            {
                int elementIndex = pair.Key;
                var collection = pair.Value;
                // On a shared index, the states from the other collection are merged into this
                // group's collection object, which changes that object in place.
                if (_collectionsByElementIndex.ContainsKey(elementIndex))
                {
                    // Union existing collections with the same element index
                    _collectionsByElementIndex[elementIndex].UnionWith(collection);
                }
                else
                {
                    // The collection is not already present, append it
                    _collectionsByElementIndex.Add(elementIndex, collection);
                }
            }
        }




        public IEnumerator<KeyValuePair<int, Element1DStatesCollection>> GetEnumerator()
        {
            return _collectionsByElementIndex.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
