/*
 * Wraps a Quadaria load as Grasshopper data (GH_Load) and provides the matching persistent
 * parameter (Param_Load). GH_Load stores its load through ModelSerializer's formatter as a byte
 * array under "Load_byte". When reading, it checks that key first, then a Base64 text under
 * "Load_bin", then DataContract XML under "Load". Param_Load wraps bare Load objects through
 * PreferredCast, creates empty GH_Load instances through InstantiateT, and cancels its interactive
 * prompts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Geometry;
using Quadaria.GHopper.Utilities;
using Quadaria.Utilities;
using Quadaria.Loads;
using Quadaria.Elements;
using Rhino.Display;
using Rhino.Geometry;

namespace Quadaria.GHopper.Loads {

    public class GH_Load : GH_Goo<Quadaria.Loads.Load> {
        /// <summary>
        /// Set only by the Guid constructor, which leaves the value null; no shown member reads it.
        /// </summary>
        System.Guid _ref_id = Guid.Empty;

        public GH_Load() : base() {
        }

        public GH_Load(GH_Load other) : base() {
            if (other == null)
                throw new ArgumentNullException("other");
            // Load is a reference type, so the copy points to the same load object rather than a
            // clone; Duplicate relies on this constructor.
            this.Value = other.Value;
        }

        public GH_Load(Quadaria.Loads.Load gr)
                : base(gr) {
        }

        public GH_Load(System.Guid id) : base() 
        {
            _ref_id = id;
            m_value = null;
        }

        public override bool IsValid 
        {
            get 
            { 
                // A null value and a load that reports itself invalid both count as invalid, and
                // either makes BakeGeometry return false.
                return m_value != null && m_value.IsValid; 
            }
        }

        public override string TypeDescription => "Load";

        public override string TypeName => "Load";

        /// <summary>
        /// Creates no Rhino object: a valid load reports success with an empty Guid, and an invalid
        /// one reports failure.
        /// </summary>
        public bool BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, out System.Guid obj_guid) 
        {
            if (!this.IsValid) 
            {
                obj_guid = System.Guid.Empty;
                return false;
            }

            obj_guid = System.Guid.Empty;

            return true;
        }

        /// <summary>
        /// Rejects every source; bare Load objects enter through Param_Load.PreferredCast instead.
        /// </summary>
        public override bool CastFrom(object source) => false;

        public void DrawViewportWires(Grasshopper.Kernel.GH_PreviewWireArgs args) {
        }

        public void DrawViewportMeshes(Grasshopper.Kernel.GH_PreviewMeshArgs args) {
        }

        /// <summary>
        /// Shallow duplicate: the new goo shares the same Load instance.
        /// </summary>
        public override IGH_Goo Duplicate() => DuplicateGravity();

        public GH_Load DuplicateGravity() {
            return new GH_Load(this);
        }

        public override IGH_GooProxy EmitProxy() {
            return new GH_LoadProxy(this);
        }

        public override bool Read(GH_IReader reader) {
            // backwards compatibility reader
            if (reader.ItemExists("Load_byte")) {
                IFormatter ifrm = ModelSerializer.GetInstance().Formatter;
                MemoryStream ms = new MemoryStream(reader.GetByteArray("Load_byte"));
                this.Value = (Quadaria.Loads.Load)ifrm.Deserialize(ms);
                return base.Read(reader);
            }

            string loadGhID = string.Empty;
            if (reader.TryGetString("Load_bin", ref loadGhID)) {
                // Empty text means no load was stored: Value stays as it was and only the base
                // data is read.
                if (string.Equals(loadGhID, string.Empty))
                    return base.Read(reader);

                IFormatter ifrm = ModelSerializer.GetInstance().Formatter;
                MemoryStream ms = new MemoryStream(Convert.FromBase64String(loadGhID));
                // Invalid Base64 text throws from FromBase64String before this try. A
                // deserialization failure is swallowed and leaves Value unchanged.
                try
                {
                    this.Value = (Quadaria.Loads.Load)ifrm.Deserialize(ms);
                }
                catch (Exception)
                {
                }
            } else if (reader.TryGetString("Load", ref loadGhID)) {
                // The load as DataContract XML text, decoded as UTF-8; exceptions here propagate
                // to the caller.
                System.Runtime.Serialization.DataContractSerializer dcs
                    = new System.Runtime.Serialization.DataContractSerializer(typeof(Quadaria.Loads.Load));
                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(loadGhID));
                this.Value = (Quadaria.Loads.Load)dcs.ReadObject(ms);
            }

            // Also reached when none of the three keys exists, in which case Value is left
            // untouched.
            return base.Read(reader);
        }

        public override bool Write(GH_IWriter writer) {
            try {
                // A null value writes no load key, so a later Read finds none and the value stays
                // as constructed.
                if (this.Value != null) {
                    IFormatter ifrm = ModelSerializer.GetInstance().Formatter;
                    MemoryStream ms = new MemoryStream();
                    ifrm.Serialize(ms, this.Value);
                    writer.SetByteArray("Load_byte", ms.ToArray());
                }
            }
            catch (Exception) {
                // On a serialization failure the base data is not written either, and false
                // reports the failed write.
                return false;
            }
            return base.Write(writer);
        }

        public override string ToString() {
            if (this.Value == null)
                return "Null reference to Load";
            return m_value.ToString();
        }

        public class GH_LoadProxy : GH_GooProxy<GH_Load> {
            public GH_LoadProxy(GH_Load Value)
                : base(Value) {
            }
        }
    }

    public class Param_Load : GH_PersistentParam<GH_Load>
    {

        public Quadaria.Loads.Load gd;
        /// <summary>
        /// Backs the Hidden property and starts as false.
        /// </summary>
        private bool _hidden;

        public Param_Load() : base(new GH_InstanceDescription(
                                                              "Load (CyveBex)",
                                                              "Load",
                                                              "External load for a statical system",
                                                              Quadaria.GHopper.Utilities.CategoryName.name(),
                                                              Quadaria.GHopper.Utilities.SubCategoryName.parameter()))
        {
            _hidden = false;
        }

        public BoundingBox ClippingBox {
            get {
                // A fixed cube from -100 to 100 on each axis, whatever data the parameter holds.
                return new BoundingBox(-100.0, -100.0, -100.0, 100.0, 100.0, 100.0);
            }
        }

        public override Guid ComponentGuid => new Guid("{E5268973-00DA-429C-B8D8-93D22A0AA118}");

        public bool IsBakeCapable {
            get {
                // True as soon as the parameter holds any data item.
                return !this.m_data.IsEmpty;
            }
        }

        public bool IsPreviewCapable {
            get {
                return true;
            }
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        public bool Hidden {
            get {
                return _hidden;
            }
            set {
                _hidden = value;
            }
        }

        protected override Bitmap Internal_Icon_24x24 => Quadaria.Properties.Resources.ParamsPointLoads;

        public void BakeGeometry(Rhino.RhinoDoc doc, System.Collections.Generic.List<System.Guid> obj_ids) {
            // Each item is baked with the document's default attributes; only items whose
            // BakeGeometry reports success contribute an id.
            Rhino.DocObjects.ObjectAttributes att = doc.CreateDefaultAttributes();

            foreach (IGH_BakeAwareData data in this.m_data) {
                System.Guid id = System.Guid.Empty;
                if (data != null && data.BakeGeometry(doc, att, out id))
                    obj_ids.Add(id);
            }
        }

        public void BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, System.Collections.Generic.List<System.Guid> obj_ids) {
            att = doc.CreateDefaultAttributes();

            foreach (IGH_BakeAwareData data in this.m_data) {
                System.Guid id = System.Guid.Empty;
                if (data != null && data.BakeGeometry(doc, att, out id))
                    obj_ids.Add(id);
            }
        }

        public void DrawViewportMeshes(IGH_PreviewArgs args) {
        }

        public void DrawViewportWires(IGH_PreviewArgs args) {
            foreach (var data in this.m_data) { GH_Load gh_load = (GH_Load)data; }
        }

        protected override GH_Load InstantiateT() => new GH_Load();

        protected override GH_Load PreferredCast(object data) {
            // Wraps a bare Load in a new GH_Load; any other type yields null here.
            if (data is Quadaria.Loads.Load) {
                Quadaria.Loads.Load mct = (Quadaria.Loads.Load)data;
                return new GH_Load(mct);
            }
            return null;
        }

        /// <summary>
        /// Both prompts cancel, so the parameter offers no interactive way to set persistent
        /// values.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_Load> values) => GH_GetterResult.cancel;

        protected override GH_GetterResult Prompt_Singular(ref GH_Load value) => GH_GetterResult.cancel;
    }

}
