using System;
using System.Runtime.Serialization;

namespace Quadaria.Elements
{
    /// <summary>
    /// Serializable root of the builder elements; it holds no data of its own.
    /// </summary>
    [Serializable]
    public abstract class BuilderElementBase : ISerializable
    {
        protected BuilderElementBase() { }

        protected BuilderElementBase(SerializationInfo info, StreamingContext context) { }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) { }
    }
}
