using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quadaria.Utilities
{
    /// <summary>
    /// A list whose reads past its end give the last item (see ExtendedList); used for per-face data.
    /// </summary>
    [Serializable]
    public class InfiniteList<T> : ExtendedList<T>
    {
        public InfiniteList(T item) : base(item) { }

        public InfiniteList(List<T> items) : base(items) { }

        public InfiniteList(InfiniteList<T> other) : base(other) { }

        protected InfiniteList(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
