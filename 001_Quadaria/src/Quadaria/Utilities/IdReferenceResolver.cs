/*
 * Newtonsoft.Json reference resolver that numbers objects by identity with ObjectIDGenerator and
 * maps those numbers back to objects when reading.
 */
using Newtonsoft.Json.Serialization;
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Quadaria.Utilities
{
    public class IdReferenceResolver : IReferenceResolver
    {
        private readonly ObjectIDGenerator idGenerator = new ObjectIDGenerator();
        private readonly IDictionary<long, object> _items = new Dictionary<long, object>();

        public object ResolveReference(object context, string reference)
        {
            object value;
            // Unknown ids give null; a non-numeric reference makes Convert.ToInt64 throw.
            _items.TryGetValue(Convert.ToInt64(reference), out value);
            return value;
        }

        public string GetReference(object context, object value)
        {
            bool _;
            var oid = idGenerator.GetId(value, out _);
            _items[oid] = value;

            return oid.ToString();
        }

        public bool IsReferenced(object context, object value)
        {
            bool firstTime;
            // GetId assigns an id on the first call for an object, so the first check returns
            // false and later checks return true. Unlike GetReference, this does not store the
            // object.
            idGenerator.GetId(value, out firstTime);
            return !firstTime;
        }

        public void AddReference(object context, string reference, object value)
        {
            _items[Convert.ToInt64(reference)] = value;
        }
    }
}
