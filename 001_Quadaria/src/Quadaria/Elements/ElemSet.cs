using System;
using System.Collections.Generic;
using System.Drawing;

namespace Quadaria.Elements
{
    /// <summary>
    /// A named set of element ids; elements in it get the set id as secondary id and its colour if set.
    /// </summary>
    [Serializable]
    public class ElemSet
    {
        public ElemSet(string id, IEnumerable<string> elem_ids, Color? color = null)
        {
            this.id = id;
            this.elem_ids = new List<string>(elem_ids);
            this.color = color;
        }

        public string id { get; }

        public IEnumerable<string> elem_ids { get; }

        public Color? color { get; }

        public bool colorIsSet => color.HasValue;
    }
}
