using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace feb.kernel
{
    /// <summary>
    /// Kernel base of cloning with a pointer map (original -> clone), so shared referents are cloned once.
    /// </summary>
    public class DeepCloneable
    {
        sealed class RefEq : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        public static Dictionary<object, object> newMap() { return new Dictionary<object, object>(new RefEq()); }

        // A copy of this object whose referents are cloned through deepclone(map); subclasses override it.
        public virtual DeepCloneable clone(Dictionary<object, object> map) { return new DeepCloneable(); }

        public DeepCloneable clone() { return clone(newMap()); }

        // The clone already in the map, else a new one recorded there.
        public DeepCloneable deepclone(Dictionary<object, object> map)
        {
            if (map.TryGetValue(this, out object c)) return (DeepCloneable)c;
            DeepCloneable r = clone(map);
            map[this] = r;
            return r;
        }

        public DeepCloneable deepclone() { return deepclone(newMap()); }

        // Helper for members: null stays null.
        public static T dc<T>(T o, Dictionary<object, object> map) where T : DeepCloneable { return o == null ? null : (T)o.deepclone(map); }
    }
}
