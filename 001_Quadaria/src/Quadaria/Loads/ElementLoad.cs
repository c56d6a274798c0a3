using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Nodes;
using Quadaria.Utilities;


namespace Quadaria.Loads
{
    /// <summary>
    /// A Quadaria-Load affects a number of elements. This class is a base class
    /// for Quadaria-Elements that can be added to a number of elements specified
    /// by id or guid.
    /// 
    /// This class is thread save as long as there are no elements added to it, while
    /// it is being processed by Quadaria.
    /// </summary>
    [Serializable(), DataContract]
    public abstract class ElementLoad : Load, ISerializable
    {
        /// <summary>
        /// A internal list of the element ids affected by the load
        /// </summary>
        [DataMember]
        public List<string> ElementIds { get; protected set; } = new List<string>();

        /// <summary>
        /// A internal list of the element guids affected by the load
        /// </summary>
        [DataMember]
        public List<Guid> ElementGuids { get; protected set; } = new List<Guid>();

        /// <summary>
        /// Deserialisation constructor
        /// </summary>
        protected ElementLoad(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The keys "Orient", "ElemIDs" and "ElemGuids" must match those written in
            // GetObjectData, or older saved data can no longer be read.
            LoadOrientation = (LoadOrientation)info.GetValue("Orient", typeof(LoadOrientation));
            ElementIds = (List<string>)info.GetValue("ElemIDs", typeof(List<string>));
            ElementGuids = (List<Guid>)info.GetValue("ElemGuids", typeof(List<Guid>));
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="elementIds">A list of element ids to be affected by the load</param>
        /// <param name="elementGuids">A list of element guids to be affected by the load</param>
        /// <param name="lcName">Quadaria load-case number of the load</param>
        protected ElementLoad(List<string> elementIds, List<Guid> elementGuids, string lcName) : base(lcName)
        {
            // The lists are stored by reference, so later changes made by the caller show up in
            // this load.
            ElementIds = elementIds;
            ElementGuids = elementGuids;
        }

        /// <summary>
        /// Default constructor with only element ids
        /// </summary>
        /// <param name="elementIds">A list of element ids to be affected by the load</param>
        /// <param name="lcName">Quadaria load-case number of the load</param>
        protected ElementLoad(List<string> elementIds, string lcName) : base(lcName)
        {
            ElementIds = elementIds;
            ElementGuids = new List<Guid>();
        }

        /// <summary>
        /// Default constructor with only one element id
        /// </summary>
        /// <param name="elementId">An element id to be affected by the load</param>
        /// <param name="lcName">Quadaria load-case number of the load</param>
        protected ElementLoad(string elementId, string lcName) : base(lcName)
        {
            ElementIds = new List<string>{elementId};
            ElementGuids = new List<Guid>();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        protected ElementLoad(ElementLoad other) : base(other)
        {
            // The copy shares its id and guid lists with the source; adding an id to one adds it
            // to both.
            ElementIds = other.ElementIds;
            ElementGuids = other.ElementGuids;
        }

        /// <summary>
        /// A bounding box containing the whole load (a cube with fixed dimensions).
        /// </summary>
        public override BoundingBox3 BoundingBox => new BoundingBox3(0, 0, 0, 5, 5, 5);

        /// <summary>
        /// Element load orientation: global or local
        /// </summary>
        [DataMember]
        public LoadOrientation LoadOrientation { get; protected set; }

        /// <summary>
        /// Adds the load to the elements it refers to by id or guid and returns their number.
        /// </summary>
        public virtual int AddToElement(List<ModelElement> elems, List<Node> nodes, IdMapper elem_id2ind, Dictionary<Guid, List<int>> elem_guid2ind, ref string warning)
        {
            // The indexer throws KeyNotFoundException for a guid that is missing from
            // elem_guid2ind.
            IEnumerable<int> element_ids =
                elem_id2ind.Select(ElementIds)
                    .Concat(ElementGuids.SelectMany(guid => elem_guid2ind[guid]));

            int cnt = 0;
            foreach (var i in element_ids)
            {
                elems[i].add(this);
                cnt++;
            }

            return cnt;
        }

        /// <summary>
        /// Gets the element load values (in all load-cases) and adds it to the feb-element
        /// </summary>
        /// <param name="febElement">Base Quadaria-element (e.g. of type element27)</param>
        /// <param name="febElementLength">Length of the element</param>
        /// <param name="lcIndexer">Used for recalculating the Quadaria load-cases into their base</param>
        public virtual void AddToFebElement(feb.Element febElement, double febElementLength, LCCombiCollector lcIndexer)
        {
            // One load case name can expand to several feb load-case indices, and the load is
            // added once for each.
            foreach (int i in lcIndexer.lc_inds(LcName))
            {
                AddToFebElementInLC(febElement, febElementLength, i);
            }
        }

        /// <param name="fe_elem">Element</param>
        /// <param name="fe_elem_length">Element length</param>
        /// <param name="lc">Load-case</param>
        protected abstract void AddToFebElementInLC(feb.Element fe_elem, double fe_elem_length, int lc);

        /// <summary>
        /// tests if the load belongs to elements with one of ids. Each id in ids is only
        /// valied element-id and no group-id.
        /// </summary>
        public bool MatchIds(List<string> ids)
        {
            return Utils.Match(ElementIds, ids);
        }

        /// <summary>
        /// Writes the keys that the deserialisation constructor reads back.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Orient", LoadOrientation);
            info.AddValue("ElemIDs", ElementIds);
            info.AddValue("ElemGuids", ElementGuids);
        }
    }
}
