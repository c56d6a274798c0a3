// Stand-in for the visual-programming host's components, written from the plug-in's calls: registration, iterations, data access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public interface IGH_DataAccess
    {
        int Iteration { get; }
        GH_Path ParameterTargetPath(int index);
        bool GetData<T>(int index, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool GetDataList<T>(string name, List<T> list);
        bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo;
        bool GetDataTree<T>(string name, out GH_Structure<T> tree) where T : IGH_Goo;
        bool SetData(int index, object data);
        bool SetData(string name, object data);
        bool SetDataList(int index, IEnumerable data);
        bool SetDataList(string name, IEnumerable data);
        bool SetDataTree(int index, IGH_DataTree tree);
        bool SetDataTree(int index, IGH_Structure tree);
    }

    public class GH_ComponentParamServer
    {
        readonly GH_Component m_owner;

        public GH_ComponentParamServer(GH_Component owner) { m_owner = owner; }

        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();
        public bool RegisterInputParam(IGH_Param param) => RegisterInputParam(param, Input.Count);
        public bool RegisterOutputParam(IGH_Param param) => RegisterOutputParam(param, Output.Count);
        public bool RegisterInputParam(IGH_Param param, int index) { Input.Insert(index, param); return Own(param); }
        public bool RegisterOutputParam(IGH_Param param, int index) { Output.Insert(index, param); return Own(param); }
        public void OnParametersChanged() { }

        public bool UnregisterInputParameter(IGH_Param param)
        {
            param.RemoveAllSources();
            return Input.Remove(param);
        }

        public bool UnregisterOutputParameter(IGH_Param param)
        {
            foreach (IGH_Param recipient in param.Recipients.ToArray())
                recipient.RemoveSource(param);
            return Output.Remove(param);
        }

        bool Own(IGH_Param param)
        {
            ((GH_DocumentObject)param).m_owner = m_owner;
            return true;
        }
    }

    public abstract class GH_Component : GH_ActiveObject, IGH_Component, IGH_PreviewObject
    {
        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
            Params = new GH_ComponentParamServer(this);
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
            CreateAttributes();
        }

        public GH_ComponentParamServer Params { get; }
        public bool Hidden { get; set; }
        public virtual bool IsPreviewCapable => true;
        /// <summary>
        /// Draws nothing in this stub; Grasshopper's default draws the preview geometry of the
        /// component's outputs.
        /// </summary>
        public virtual void DrawViewportWires(IGH_PreviewArgs args) { }
        public virtual void DrawViewportMeshes(IGH_PreviewArgs args) { }
        /// <summary>
        /// A fixed 0.001 in this stub; Grasshopper returns the absolute tolerance of the active
        /// Rhino document.
        /// </summary>
        public double DocumentTolerance() => 0.001;
        public override void CreateAttributes() => m_attributes = new GH_ComponentAttributes(this);
        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);
        protected virtual void BeforeSolveInstance() { }
        protected virtual void AfterSolveInstance() { }
        protected virtual void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) { }

        public override bool AppendMenuItems(ToolStripDropDown menu)
        {
            // Only the component's own items are added in this stub; Grasshopper also adds its
            // standard entries such as Preview, Enabled and Bake.
            AppendAdditionalComponentMenuItems(menu);
            return true;
        }

        public virtual BoundingBox ClippingBox
        {
            get
            {
                BoundingBox box = BoundingBox.Empty;
                foreach (IGH_Param param in Params.Output)
                    foreach (IGH_GeometricGoo goo in param.VolatileData.AllData(true).OfType<IGH_GeometricGoo>())
                        box.Union(goo.Boundingbox);
                return box;
            }
        }

        public override void ClearData()
        {
            ClearRuntimeMessages();
            foreach (IGH_Param param in Params.Output)
                param.ClearData();
        }

        // Inputs that were expired (new sources, new persistent data, upstream changes) collect again.
        public override void CollectData()
        {
            foreach (IGH_Param param in Params.Input)
                if (!(param is GH_ActiveObject obj) || obj.m_expired)
                    param.CollectData();
        }

        // Runs SolveInstance once per iteration: branches in step, item inputs matched by longest list.
        public override void ComputeData()
        {
            ClearData();
            m_expired = false;
            IGH_Param missing = Params.Input.FirstOrDefault(p => !p.Optional && p.VolatileDataCount == 0);
            if (missing != null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input parameter " + missing.NickName + " failed to collect data");
                return;
            }
            s_solving++;
            try
            {
                BeforeSolveInstance();
                var da = new GH_DataAccess(this);
                List<IGH_Param> inputs = Params.Input.Where(p => p.Access != GH_ParamAccess.tree).ToList();
                int branches = inputs.Select(p => p.VolatileData.PathCount).DefaultIfEmpty(1).Max();
                for (da.m_branch = 0; da.m_branch < Math.Max(1, branches); da.m_branch++)
                {
                    da.m_count = Math.Max(1, inputs.Where(p => p.Access == GH_ParamAccess.item).Select(p => da.Branch(p).Count).DefaultIfEmpty(1).Max());
                    for (da.m_item = 0; da.m_item < da.m_count; da.m_item++, da.Iteration++)
                    {
                        try
                        {
                            SolveInstance(da);
                        }
                        catch (Exception e)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + e.Message);
                        }
                    }
                }
                AfterSolveInstance();
            }
            finally
            {
                s_solving--;
            }
        }

        internal override IEnumerable<GH_ActiveObject> Downstream() => Params.Output.SelectMany(p => p.Recipients).OfType<GH_ActiveObject>();

        public class GH_InputParamManager
        {
            readonly GH_Component m_owner;

            public GH_InputParamManager(GH_Component owner) { m_owner = owner; }

            public IGH_Param this[int index] => m_owner.Params.Input[index];
            public int ParamCount => m_owner.Params.Input.Count;

            public int AddParameter(IGH_Param param)
            {
                m_owner.Params.RegisterInputParam(param);
                return ParamCount - 1;
            }

            public int AddParameter(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
            {
                param.Name = name; param.NickName = nickname; param.Description = description; param.Access = access;
                return AddParameter(param);
            }

            int Add<T>(GH_PersistentParam<T> param, string name, string nickname, string description, GH_ParamAccess access, object defaultValue) where T : class, IGH_Goo
            {
                param.SetPersistentData(defaultValue);
                return AddParameter(param, name, nickname, description, access);
            }

            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Boolean(), name, nickname, description, access);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool defaultValue) => Add(new Param_Boolean(), name, nickname, description, access, defaultValue);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, IEnumerable<bool> defaultValues) => Add(new Param_Boolean(), name, nickname, description, access, defaultValues);
            public int AddBrepParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Brep(), name, nickname, description, access);
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Colour(), name, nickname, description, access);
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Curve(), name, nickname, description, access);
            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_GenericObject(), name, nickname, description, access);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Integer(), name, nickname, description, access);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int defaultValue) => Add(new Param_Integer(), name, nickname, description, access, defaultValue);
            public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Interval(), name, nickname, description, access);
            public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Line(), name, nickname, description, access);
            public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Mesh(), name, nickname, description, access);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Number(), name, nickname, description, access);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double defaultValue) => Add(new Param_Number(), name, nickname, description, access, defaultValue);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Plane(), name, nickname, description, access);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane defaultValue) => Add(new Param_Plane(), name, nickname, description, access, defaultValue);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Point(), name, nickname, description, access);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_String(), name, nickname, description, access);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access, string defaultValue) => Add(new Param_String(), name, nickname, description, access, defaultValue);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Vector(), name, nickname, description, access);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access, Vector3d defaultValue) => Add(new Param_Vector(), name, nickname, description, access, defaultValue);
        }

        public class GH_OutputParamManager
        {
            readonly GH_Component m_owner;

            public GH_OutputParamManager(GH_Component owner) { m_owner = owner; }

            public IGH_Param this[int index] => m_owner.Params.Output[index];
            public int ParamCount => m_owner.Params.Output.Count;

            public int AddParameter(IGH_Param param)
            {
                m_owner.Params.RegisterOutputParam(param);
                return ParamCount - 1;
            }

            public int AddParameter(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
            {
                param.Name = name; param.NickName = nickname; param.Description = description; param.Access = access;
                return AddParameter(param);
            }

            public void RegisterParam(IGH_Param param, string name, string nickname, string description) => AddParameter(param, name, nickname, description, GH_ParamAccess.item);
            public void RegisterParam(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access) => AddParameter(param, name, nickname, description, access);
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Curve(), name, nickname, description, access);
            public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Geometry(), name, nickname, description, access);
            public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Mesh(), name, nickname, description, access);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Number(), name, nickname, description, access);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_String(), name, nickname, description, access);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Vector(), name, nickname, description, access);
            public void Register_BooleanParam(string name, string nickname, string description) => RegisterParam(new Param_Boolean(), name, nickname, description);
            public void Register_ColourParam(string name, string nickname, string description) => RegisterParam(new Param_Colour(), name, nickname, description);
            public void Register_CurveParam(string name, string nickname, string description) => RegisterParam(new Param_Curve(), name, nickname, description);
            public void Register_DoubleParam(string name, string nickname, string description) => RegisterParam(new Param_Number(), name, nickname, description);
            public void Register_GenericParam(string name, string nickname, string description) => RegisterParam(new Param_GenericObject(), name, nickname, description);
            public void Register_IntegerParam(string name, string nickname, string description) => RegisterParam(new Param_Integer(), name, nickname, description);
            public void Register_IntegerParam(string name, string nickname, string description, GH_ParamAccess access) => RegisterParam(new Param_Integer(), name, nickname, description, access);
            public void Register_LineParam(string name, string nickname, string description) => RegisterParam(new Param_Line(), name, nickname, description);
            public void Register_MeshParam(string name, string nickname, string description) => RegisterParam(new Param_Mesh(), name, nickname, description);
            public void Register_MeshParam(string name, string nickname, string description, GH_ParamAccess access) => RegisterParam(new Param_Mesh(), name, nickname, description, access);
            public void Register_PlaneParam(string name, string nickname, string description) => RegisterParam(new Param_Plane(), name, nickname, description);
            public void Register_PointParam(string name, string nickname, string description) => RegisterParam(new Param_Point(), name, nickname, description);
            public void Register_StringParam(string name, string nickname, string description) => RegisterParam(new Param_String(), name, nickname, description);
            public void Register_StringParam(string name, string nickname, string description, GH_ParamAccess access) => RegisterParam(new Param_String(), name, nickname, description, access);
            public void Register_VectorParam(string name, string nickname, string description) => RegisterParam(new Param_Vector(), name, nickname, description);
        }
    }

    internal class GH_DataAccess : IGH_DataAccess
    {
        readonly GH_Component m_component;
        internal int m_branch, m_item, m_count;

        internal GH_DataAccess(GH_Component component) { m_component = component; }

        public int Iteration { get; internal set; }
        List<IGH_Param> Inputs => m_component.Params.Input;
        List<IGH_Param> Outputs => m_component.Params.Output;

        internal IList Branch(IGH_Param param)
        {
            IGH_Structure data = param.VolatileData;
            return data.PathCount == 0 ? new object[0] : data.get_Branch(data.Paths[Math.Min(m_branch, data.PathCount - 1)]);
        }

        // The branch path of the input with the most branches leads; list outputs of several iterations get one branch each.
        public GH_Path ParameterTargetPath(int index)
        {
            IGH_Structure lead = Inputs.Where(p => p.Access != GH_ParamAccess.tree).Select(p => p.VolatileData).OrderByDescending(d => d.PathCount).FirstOrDefault();
            GH_Path path = lead == null || lead.PathCount == 0 ? new GH_Path(0) : lead.Paths[Math.Min(m_branch, lead.PathCount - 1)];
            return Outputs[index].Access == GH_ParamAccess.list && m_count > 1 ? path.AppendElement(m_item) : path;
        }

        bool Cast<T>(IGH_Goo goo, out T target)
        {
            if (goo is T t)
                target = t;
            else if (!goo.CastTo(out target))
            {
                if (!GH_Convert.To(goo, typeof(T), out object r))
                {
                    m_component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data conversion failed from " + goo.TypeName + " to " + typeof(T).Name);
                    return false;
                }
                target = (T)r;
            }
            return true;
        }

        public bool GetData<T>(int index, ref T destination)
        {
            IGH_Param param = Inputs[index];
            IList branch = Branch(param);
            if (branch.Count == 0 || !(branch[param.Access == GH_ParamAccess.item ? Math.Min(m_item, branch.Count - 1) : 0] is IGH_Goo goo) || !Cast(goo, out T value))
                return false;
            destination = value;
            return true;
        }

        public bool GetDataList<T>(int index, List<T> list)
        {
            IList branch = Branch(Inputs[index]);
            list.Clear();
            foreach (IGH_Goo goo in branch)
                if (goo == null)
                {
                    if (default(T) == null)
                        list.Add(default(T));
                }
                else if (Cast(goo, out T value))
                    list.Add(value);
            return branch.Count > 0;
        }

        public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
        {
            IGH_Structure data = Inputs[index].VolatileData;
            tree = data as GH_Structure<T>;
            if (tree != null)
                return true;
            tree = new GH_Structure<T>();
            foreach (GH_Path path in data.Paths)
            {
                List<T> branch = tree.EnsurePath(path);
                foreach (IGH_Goo goo in data.get_Branch(path))
                    branch.Add(goo != null && Cast(goo, out T value) ? value : default(T));
            }
            return true;
        }

        int In(string name) => Inputs.FindIndex(p => p.Name == name || p.NickName == name);
        int Out(string name) => Outputs.FindIndex(p => p.Name == name || p.NickName == name);
        public bool GetDataList<T>(string name, List<T> list) => GetDataList(In(name), list);
        public bool GetDataTree<T>(string name, out GH_Structure<T> tree) where T : IGH_Goo => GetDataTree(In(name), out tree);
        public bool SetData(string name, object data) => SetData(Out(name), data);
        public bool SetDataList(string name, IEnumerable data) => SetDataList(Out(name), data);
        public bool SetDataTree(int index, IGH_DataTree tree) => Merge(index, (IGH_Branches)tree);
        public bool SetDataTree(int index, IGH_Structure tree) => Merge(index, (IGH_Branches)tree);

        // The item of this iteration: setting it again in the same iteration replaces it.
        public bool SetData(int index, object data)
        {
            Outputs[index].AddVolatileData(ParameterTargetPath(index), m_item, data);
            return true;
        }

        public bool SetDataList(int index, IEnumerable data)
        {
            GH_Path path = ParameterTargetPath(index);
            Outputs[index].VolatileData.EnsurePath(path);
            foreach (object item in data)
                Outputs[index].AddVolatileData(path, -1, item);
            return true;
        }

        bool Merge(int index, IGH_Branches tree)
        {
            foreach (KeyValuePair<GH_Path, IList> branch in tree.AllBranches)
            {
                Outputs[index].VolatileData.EnsurePath(branch.Key);
                foreach (object item in branch.Value)
                    Outputs[index].AddVolatileData(branch.Key, -1, item);
            }
            return true;
        }
    }
}
