// Stand-in for the visual-programming host's parameters, written from the plug-in's calls: wires, persistent and volatile data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public abstract class GH_Param<T> : GH_ActiveObject, IGH_Param where T : class, IGH_Goo
    {
        public GH_Structure<T> m_data = new GH_Structure<T>();
        readonly List<IGH_Param> m_sources = new List<IGH_Param>();
        readonly List<IGH_Param> m_recipients = new List<IGH_Param>();

        protected GH_Param(IGH_InstanceDescription tag) : base(tag) { }

        public GH_ParamAccess Access { get; set; }
        public bool Optional { get; set; }
        public IList<IGH_Param> Sources => m_sources;
        public IList<IGH_Param> Recipients => m_recipients;
        public IGH_Structure VolatileData => m_data;
        public int VolatileDataCount => m_data.DataCount;
        protected virtual T InstantiateT() => Activator.CreateInstance<T>();
        protected virtual T PreferredCast(object data) => null;
        public override void ClearData() => m_data.Clear();
        public override void ComputeData() => m_expired = false;
        internal virtual void CollectLocal() { }

        // New wires or new own data expire the parameter and what depends on it (not during a solution).
        internal void Changed()
        {
            m_expired = true;
            if (s_solving == 0)
                Expire(new List<GH_ActiveObject>());
        }

        public void AddSource(IGH_Param source)
        {
            m_sources.Add(source);
            source.Recipients.Add(this);
            Changed();
        }

        public void RemoveSource(IGH_Param source)
        {
            m_sources.Remove(source);
            source.Recipients.Remove(this);
            Changed();
        }

        public void RemoveAllSources()
        {
            foreach (IGH_Param source in m_sources.ToArray())
                RemoveSource(source);
        }

        // The cast the host applies to every item entering the parameter.
        internal bool Cast(object data, out T result)
        {
            result = data as T;
            if (result != null)
                return true;
            if ((result = PreferredCast(data is IGH_Goo goo ? goo.ScriptVariable() : data)) != null)
                return true;
            if (data is IGH_Goo g && g.CastTo(out result))
                return true;
            result = InstantiateT();
            if (result != null && result.CastFrom(data))
                return true;
            result = null;
            return false;
        }

        public void AddVolatileData(GH_Path path, int index, object data)
        {
            List<T> branch = m_data.EnsurePath(path);
            T item = null;
            if (data != null && !Cast(data, out item))
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data conversion failed from " + (data is IGH_Goo g ? g.TypeName : data.GetType().Name) + " to " + typeof(T).Name);
            if (index >= 0 && index < branch.Count)
                branch[index] = item;
            else
                branch.Add(item);
        }

        // Data comes from the sources (solved first) or else from the parameter's own data.
        public override void CollectData()
        {
            m_data.Clear();
            ClearRuntimeMessages();
            foreach (IGH_Param source in m_sources)
            {
                (source as GH_ActiveObject)?.Solve();
                foreach (GH_Path path in source.VolatileData.Paths)
                {
                    m_data.EnsurePath(path);
                    foreach (object item in source.VolatileData.get_Branch(path))
                        AddVolatileData(path, -1, item);
                }
            }
            if (m_sources.Count == 0)
                CollectLocal();
            m_expired = false;
        }

        internal override void Expire(List<GH_ActiveObject> expired)
        {
            m_expired = true;
            if (m_owner == null)
                base.Expire(expired);
            else
                m_owner.Expire(expired);
        }

        internal override IEnumerable<GH_ActiveObject> Downstream() => m_recipients.OfType<GH_ActiveObject>();

        internal override void Solve()
        {
            if (m_owner != null && m_owner.Params.Output.Contains(this))
                m_owner.Solve();
            else
                base.Solve();
        }
    }

    public abstract class GH_PersistentParam<T> : GH_Param<T> where T : class, IGH_Goo
    {
        protected GH_PersistentParam(IGH_InstanceDescription tag) : base(tag) { }

        public GH_Structure<T> PersistentData { get; } = new GH_Structure<T>();
        /// <summary>
        /// These defaults return cancel without prompting and leave the value untouched; the host's
        /// persistent parameters ask the user to pick the data in the Rhino document.
        /// </summary>
        protected virtual GH_GetterResult Prompt_Singular(ref T value) => GH_GetterResult.cancel;
        protected virtual GH_GetterResult Prompt_Plural(ref List<T> values) => GH_GetterResult.cancel;

        public void SetPersistentData(params object[] values)
        {
            PersistentData.Clear();
            foreach (object value in values.SelectMany(v => v is IEnumerable e && !(v is string) ? e.Cast<object>() : new[] { v }))
                if (Cast(value, out T item))
                    PersistentData.Append(item, new GH_Path(0));
            Changed();
        }

        internal override void CollectLocal()
        {
            foreach (GH_Path path in PersistentData.Paths)
                m_data.AppendRange(PersistentData.get_Branch(path).Select(g => g == null ? null : (T)g.Duplicate()), path);
        }
    }

    public abstract class GH_PersistentGeometryParam<T> : GH_PersistentParam<T> where T : class, IGH_GeometricGoo
    {
        protected GH_PersistentGeometryParam(IGH_InstanceDescription tag) : base(tag) { }

        public BoundingBox Preview_ComputeClippingBox()
        {
            BoundingBox box = BoundingBox.Empty;
            foreach (T goo in m_data)
                if (goo != null)
                    box.Union(goo.Boundingbox);
            return box;
        }

        /// <summary>
        /// Each item is drawn in black at thickness 1, whereas the host takes the wire colour and
        /// thickness from the preview arguments.
        /// </summary>
        public void Preview_DrawWires(IGH_PreviewArgs args)
        {
            foreach (T goo in m_data)
                (goo as IGH_PreviewData)?.DrawViewportWires(new GH_PreviewWireArgs(args.Viewport, args.Display, Color.Black, 1));
        }
    }
}

namespace Grasshopper.Kernel.Parameters
{
    internal static class Tag
    {
        /// <summary>
        /// Every parameter is placed under Params, Primitive here, geometry ones included; the host
        /// files its geometry parameters under a Geometry subcategory.
        /// </summary>
        internal static GH_InstanceDescription Of(string name, string nickname) => new GH_InstanceDescription(name, nickname, name, "Params", "Primitive");
        /// <summary>
        /// The ids are built from a running number, so they do not match the ids the host's own
        /// parameters carry.
        /// </summary>
        internal static Guid Id(int n) => new Guid(n, 0x6768, 0, new byte[8]);
    }

    public class Param_Number : GH_PersistentParam<GH_Number> { public Param_Number() : base(Tag.Of("Number", "Num")) { } public override Guid ComponentGuid => Tag.Id(1); }
    public class Param_Integer : GH_PersistentParam<GH_Integer> { public Param_Integer() : base(Tag.Of("Integer", "Int")) { } public override Guid ComponentGuid => Tag.Id(2); }
    public class Param_Boolean : GH_PersistentParam<GH_Boolean> { public Param_Boolean() : base(Tag.Of("Boolean", "Bool")) { } public override Guid ComponentGuid => Tag.Id(3); }
    public class Param_String : GH_PersistentParam<GH_String> { public Param_String() : base(Tag.Of("Text", "Txt")) { } public override Guid ComponentGuid => Tag.Id(4); }
    public class Param_Colour : GH_PersistentParam<GH_Colour> { public Param_Colour() : base(Tag.Of("Colour", "Col")) { } public override Guid ComponentGuid => Tag.Id(5); }
    public class Param_Interval : GH_PersistentParam<GH_Interval> { public Param_Interval() : base(Tag.Of("Domain", "Dom")) { } public override Guid ComponentGuid => Tag.Id(6); }
    public class Param_Vector : GH_PersistentParam<GH_Vector> { public Param_Vector() : base(Tag.Of("Vector", "Vec")) { } public override Guid ComponentGuid => Tag.Id(7); }
    public class Param_Point : GH_PersistentGeometryParam<GH_Point> { public Param_Point() : base(Tag.Of("Point", "Pt")) { } public override Guid ComponentGuid => Tag.Id(8); }
    public class Param_Line : GH_PersistentGeometryParam<GH_Line> { public Param_Line() : base(Tag.Of("Line", "Ln")) { } public override Guid ComponentGuid => Tag.Id(9); }
    public class Param_Plane : GH_PersistentGeometryParam<GH_Plane> { public Param_Plane() : base(Tag.Of("Plane", "Pln")) { } public override Guid ComponentGuid => Tag.Id(10); }
    public class Param_Curve : GH_PersistentGeometryParam<GH_Curve> { public Param_Curve() : base(Tag.Of("Curve", "Crv")) { } public override Guid ComponentGuid => Tag.Id(11); }
    public class Param_Mesh : GH_PersistentGeometryParam<GH_Mesh> { public Param_Mesh() : base(Tag.Of("Mesh", "M")) { } public override Guid ComponentGuid => Tag.Id(12); }
    public class Param_Brep : GH_PersistentGeometryParam<GH_Brep> { public Param_Brep() : base(Tag.Of("Brep", "B")) { } public override Guid ComponentGuid => Tag.Id(13); }

    public class Param_GenericObject : GH_PersistentParam<IGH_Goo>
    {
        public Param_GenericObject() : base(Tag.Of("Data", "D")) { }

        public override Guid ComponentGuid => Tag.Id(14);
        protected override IGH_Goo InstantiateT() => null;
        protected override IGH_Goo PreferredCast(object data) => GH_Convert.Wrap(data);
    }

    public class Param_Geometry : GH_PersistentGeometryParam<IGH_GeometricGoo>
    {
        public Param_Geometry() : base(Tag.Of("Geometry", "Geo")) { }

        public override Guid ComponentGuid => Tag.Id(15);
        protected override IGH_GeometricGoo InstantiateT() => null;
        protected override IGH_GeometricGoo PreferredCast(object data) => GH_Convert.Wrap(data) as IGH_GeometricGoo;
    }
}

namespace Grasshopper.Kernel.Special
{
    public enum GH_ValueListMode { CheckList, DropDown }

    public class GH_ValueListItem
    {
        public GH_ValueListItem(string name, string expression) { Name = name; Expression = expression; }

        public string Name { get; set; }
        public string Expression { get; set; }
        public bool Selected { get; set; }

        // The item's value: a quoted text, an integer, a number, a boolean or else the text itself.
        public IGH_Goo Value
        {
            // Only literal forms are recognised, tried in the order shown, while the host
            // evaluates the expression with its parser. So "2*3" fails the integer, number and
            // boolean parses here and comes back as the text 2*3.
            get
            {
                string e = Expression.Trim();
                if (e.Length > 1 && e[0] == '"' && e[e.Length - 1] == '"')
                    return new GH_String(e.Substring(1, e.Length - 2));
                if (int.TryParse(e, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                    return new GH_Integer(i);
                if (double.TryParse(e, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                    return new GH_Number(d);
                return bool.TryParse(e, out bool b) ? new GH_Boolean(b) : (IGH_Goo)new GH_String(e);
            }
        }
    }

    public class GH_ValueList : GH_Param<IGH_Goo>
    {
        public GH_ValueList() : base(new GH_InstanceDescription("Value List", "List", "Provides a list of preset values to choose from", "Params", "Input")) { }

        public override Guid ComponentGuid => Tag.Id(16);
        public GH_ValueListMode ListMode { get; set; } = GH_ValueListMode.DropDown;
        public List<GH_ValueListItem> ListItems { get; } = new List<GH_ValueListItem>();
        public List<GH_ValueListItem> SelectedItems => ListItems.Where(i => i.Selected).ToList();
        public GH_ValueListItem FirstSelectedItem => ListItems.FirstOrDefault(i => i.Selected) ?? ListItems.FirstOrDefault();
        protected override IGH_Goo InstantiateT() => null;

        public void SelectItem(int index)
        {
            for (int i = 0; i < ListItems.Count; i++)
                ListItems[i].Selected = i == index;
            Changed();
        }

        internal override void CollectLocal()
        {
            IEnumerable<GH_ValueListItem> items = ListMode == GH_ValueListMode.CheckList ? SelectedItems : new[] { FirstSelectedItem }.Where(i => i != null);
            foreach (GH_ValueListItem item in items)
                m_data.Append(item.Value, new GH_Path(0));
        }
    }
}
