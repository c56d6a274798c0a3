// Stand-in for the visual-programming host's kernel, written from the plug-in's calls: objects, messages, documents, loading.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public enum GH_Exposure { hidden = -1, primary = 2, secondary = 4, tertiary = 8, quarternary = 16 }
    public enum GH_ParamAccess { item, list, tree }
    public enum GH_RuntimeMessageLevel { Blank, Remark, Warning, Error }
    public enum GH_GetterResult { success, cancel }
    public enum GH_LoadingInstruction { Proceed, Abort }
    public enum GH_LibraryLicense { unset, opensource, trial, commercial, expired }

    public interface IGH_InstanceDescription
    {
        string Name { get; set; }
        string NickName { get; set; }
        string Description { get; set; }
        string Category { get; set; }
        string SubCategory { get; set; }
    }

    public interface IGH_DocumentObject : IGH_InstanceDescription, GH_ISerializable
    {
        Guid ComponentGuid { get; }
        Guid InstanceGuid { get; }
        GH_Exposure Exposure { get; }
        IGH_Attributes Attributes { get; set; }
        void CreateAttributes();
        GH_Document OnPingDocument();
        void ExpireSolution(bool recompute);
        bool AppendMenuItems(ToolStripDropDown menu);
    }

    public interface IGH_ActiveObject : IGH_DocumentObject
    {
        void ClearData();
        void CollectData();
        void ComputeData();
        void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text);
        IList<string> RuntimeMessages(GH_RuntimeMessageLevel level);
        GH_RuntimeMessageLevel RuntimeMessageLevel { get; }
        void ClearRuntimeMessages();
    }

    public interface IGH_Param : IGH_ActiveObject
    {
        GH_ParamAccess Access { get; set; }
        bool Optional { get; set; }
        IList<IGH_Param> Sources { get; }
        IList<IGH_Param> Recipients { get; }
        void AddSource(IGH_Param source);
        void RemoveSource(IGH_Param source);
        void RemoveAllSources();
        IGH_Structure VolatileData { get; }
        int VolatileDataCount { get; }
        void AddVolatileData(GH_Path path, int index, object data);
    }

    public interface IGH_Component : IGH_ActiveObject
    {
        GH_ComponentParamServer Params { get; }
    }

    public interface IGH_PreviewArgs
    {
        RhinoViewport Viewport { get; }
        DisplayPipeline Display { get; }
    }

    public interface IGH_PreviewObject
    {
        bool Hidden { get; set; }
        bool IsPreviewCapable { get; }
        BoundingBox ClippingBox { get; }
        void DrawViewportWires(IGH_PreviewArgs args);
        void DrawViewportMeshes(IGH_PreviewArgs args);
    }

    public interface IGH_PreviewData
    {
        BoundingBox ClippingBox { get; }
        void DrawViewportWires(GH_PreviewWireArgs args);
        void DrawViewportMeshes(GH_PreviewMeshArgs args);
    }

    public interface IGH_BakeAwareData
    {
        bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid);
    }

    public interface IGH_BakeAwareObject
    {
        bool IsBakeCapable { get; }
        void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids);
        void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids);
    }

    public class GH_PreviewWireArgs
    {
        public GH_PreviewWireArgs(RhinoViewport viewport, DisplayPipeline pipeline, Color color, int thickness)
        {
            Viewport = viewport; Pipeline = pipeline; Color = color; Thickness = thickness;
        }

        public RhinoViewport Viewport { get; }
        public DisplayPipeline Pipeline { get; }
        public Color Color { get; }
        public int Thickness { get; }
    }

    public class GH_PreviewMeshArgs { }

    public class GH_InstanceDescription : IGH_InstanceDescription
    {
        public GH_InstanceDescription(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name; NickName = nickname; Description = description; Category = category; SubCategory = subCategory;
        }

        public string Name { get; set; }
        public string NickName { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public string SubCategory { get; set; }
    }

    public abstract class GH_DocumentObject : GH_InstanceDescription, IGH_DocumentObject
    {
        protected IGH_Attributes m_attributes;
        internal GH_Document m_document;
        internal GH_Component m_owner;

        protected GH_DocumentObject(IGH_InstanceDescription tag) : this(tag.Name, tag.NickName, tag.Description, tag.Category, tag.SubCategory) { }
        protected GH_DocumentObject(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        public abstract Guid ComponentGuid { get; }
        public Guid InstanceGuid { get; } = Guid.NewGuid();
        public virtual GH_Exposure Exposure => GH_Exposure.primary;
        protected virtual Bitmap Icon => null;
        protected virtual Bitmap Internal_Icon_24x24 => Icon;
        public Bitmap Icon_24x24 => Internal_Icon_24x24;
        protected virtual string HtmlHelp_Source() => Description;
        public IGH_Attributes Attributes { get => m_attributes; set => m_attributes = value; }
        public virtual void CreateAttributes() { }
        public GH_Document OnPingDocument() => m_document ?? m_owner?.OnPingDocument();
        public virtual void ExpireSolution(bool recompute) { }
        /// <summary>
        /// Does nothing here, whereas the host's ExpirePreview clears the object's preview and,
        /// when redraw is true, has the viewports redraw.
        /// </summary>
        public void ExpirePreview(bool redraw) { }
        public virtual bool Write(GH_IWriter writer) => true;
        public virtual bool Read(GH_IReader reader) => true;
        public virtual bool AppendMenuItems(ToolStripDropDown menu) => true;

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text) => Menu_AppendItem(menu, text, null, null, true, false);
        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click) => Menu_AppendItem(menu, text, click, null, true, false);

        public static ToolStripMenuItem Menu_AppendItem(ToolStrip menu, string text, EventHandler click, Image icon, bool enabled, bool @checked)
        {
            var item = new ToolStripMenuItem(text, icon, click) { Enabled = enabled, Checked = @checked };
            menu.Items.Add(item);
            return item;
        }
    }

    public abstract class GH_ActiveObject : GH_DocumentObject, IGH_ActiveObject
    {
        internal static int s_solving;
        internal bool m_expired = true;
        readonly List<KeyValuePair<GH_RuntimeMessageLevel, string>> m_messages = new List<KeyValuePair<GH_RuntimeMessageLevel, string>>();

        protected GH_ActiveObject(IGH_InstanceDescription tag) : base(tag) { }
        protected GH_ActiveObject(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        public void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text) => m_messages.Add(new KeyValuePair<GH_RuntimeMessageLevel, string>(level, text));
        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level) => m_messages.Where(m => m.Key == level).Select(m => m.Value).ToList();
        public GH_RuntimeMessageLevel RuntimeMessageLevel => m_messages.Count == 0 ? GH_RuntimeMessageLevel.Blank : m_messages.Max(m => m.Key);
        public void ClearRuntimeMessages() => m_messages.Clear();
        public abstract void ClearData();
        public abstract void CollectData();
        public abstract void ComputeData();

        // Expiring marks this object and everything downstream; a recompute then solves them, pulling from upstream first.
        public override void ExpireSolution(bool recompute)
        {
            if (s_solving > 0)
                return;
            var expired = new List<GH_ActiveObject>();
            Expire(expired);
            if (!recompute)
                return;
            GH_Document doc = OnPingDocument();
            if (doc != null)
                doc.NewSolution(false);
            else
                foreach (GH_ActiveObject obj in expired)
                    obj.Solve();
        }

        internal virtual void Expire(List<GH_ActiveObject> expired)
        {
            if (expired.Contains(this))
                return;
            expired.Add(this);
            m_expired = true;
            ClearData();
            foreach (GH_ActiveObject obj in Downstream())
                obj.Expire(expired);
        }

        internal virtual IEnumerable<GH_ActiveObject> Downstream() => Enumerable.Empty<GH_ActiveObject>();

        internal virtual void Solve()
        {
            if (!m_expired)
                return;
            CollectData();
            ComputeData();
        }
    }

    public class GH_Document
    {
        public delegate void GH_ScheduleDelegate(GH_Document doc);

        readonly List<GH_ScheduleDelegate> m_schedule = new List<GH_ScheduleDelegate>();

        public List<IGH_DocumentObject> Objects { get; } = new List<IGH_DocumentObject>();

        public bool AddObject(IGH_DocumentObject obj, bool update)
        {
            ((GH_DocumentObject)obj).m_document = this;
            Objects.Add(obj);
            return true;
        }

        public bool RemoveObject(IGH_DocumentObject obj, bool update)
        {
            ((GH_DocumentObject)obj).m_document = null;
            return Objects.Remove(obj);
        }

        /// <summary>
        /// The delay is ignored here. The callback is queued, and a solution starts at once unless
        /// one is already running. The host instead waits the given number of milliseconds before
        /// solving.
        /// </summary>
        public void ScheduleSolution(int delay, GH_ScheduleDelegate callback)
        {
            m_schedule.Add(callback);
            if (GH_ActiveObject.s_solving == 0)
                NewSolution(false);
        }

        // Runs the scheduled callbacks, then solves every expired object; callbacks scheduled meanwhile run in a new pass.
        public void NewSolution(bool expireAllObjects)
        {
            if (expireAllObjects)
                foreach (GH_ActiveObject obj in Objects.OfType<GH_ActiveObject>())
                    obj.Expire(new List<GH_ActiveObject>());
            do
            {
                GH_ScheduleDelegate[] callbacks = m_schedule.ToArray();
                m_schedule.Clear();
                foreach (GH_ScheduleDelegate callback in callbacks)
                    callback(this);
                foreach (GH_ActiveObject obj in Objects.OfType<GH_ActiveObject>().ToArray())
                    obj.Solve();
            }
            while (m_schedule.Count > 0);
        }
    }

    public abstract class GH_AssemblyInfo
    {
        public virtual string Name => string.Empty;
        public virtual Bitmap Icon => null;
        public virtual string Description => string.Empty;
        public virtual Guid Id => Guid.Empty;
        public virtual string AuthorName => string.Empty;
        public virtual string AuthorContact => string.Empty;
        public virtual string Version => string.Empty;
        public virtual GH_LibraryLicense License => GH_LibraryLicense.unset;
    }

    public abstract class GH_AssemblyPriority
    {
        public abstract GH_LoadingInstruction PriorityLoad();
    }

    public class GH_ComponentServer
    {
        public List<GH_AssemblyInfo> Libraries { get; } = new List<GH_AssemblyInfo>();
        /// <summary>
        /// Both registrations are dropped here, whereas the host's server keeps the icon and symbol
        /// for the named category's tab.
        /// </summary>
        public void AddCategoryIcon(string category, Bitmap icon) { }
        public void AddCategorySymbolName(string category, char symbol) { }
    }
}

namespace Grasshopper
{
    public static class Instances
    {
        public static GH_ComponentServer ComponentServer { get; } = new GH_ComponentServer();
    }
}

// Namespaces the plug-in's files import without naming a type from them.
namespace Grasshopper.Kernel.Geometry { internal static class Namespace { } }
namespace Grasshopper.Kernel.Types.Transforms { internal static class Namespace { } }
namespace Grasshopper.GUI.Canvas.Interaction { internal static class Namespace { } }
namespace Grasshopper.GUI.Canvas.TooltipDisplay { internal static class Namespace { } }
namespace Grasshopper.GUI.Canvas.Snapping { internal static class Namespace { } }
namespace Grasshopper.GUI.Gradient { internal static class Namespace { } }
