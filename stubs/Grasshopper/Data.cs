// Stand-in for the visual-programming host's data trees, written from the plug-in's calls: paths, goo structures, data trees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
    public class GH_Path : IComparable<GH_Path>
    {
        public GH_Path(params int[] indices) { Indices = (int[])indices.Clone(); }

        public int[] Indices { get; }
        public int Length => Indices.Length;
        public int this[int index] => Indices[index];
        public GH_Path AppendElement(int element) => new GH_Path(Indices.Concat(new[] { element }).ToArray());

        public int CompareTo(GH_Path other)
        {
            for (int i = 0; i < Math.Min(Length, other.Length); i++)
                if (Indices[i] != other.Indices[i])
                    return Indices[i].CompareTo(other.Indices[i]);
            return Length.CompareTo(other.Length);
        }

        public override bool Equals(object obj) => obj is GH_Path p && CompareTo(p) == 0;
        public override int GetHashCode() => Indices.Aggregate(17, (h, i) => h * 31 + i);
        public override string ToString() => "{" + string.Join(";", Indices) + "}";
    }

    // Branch access shared by trees and structures when they are handed to outputs.
    internal interface IGH_Branches
    {
        IEnumerable<KeyValuePair<GH_Path, IList>> AllBranches { get; }
    }

    public interface IGH_Structure
    {
        int PathCount { get; }
        int DataCount { get; }
        bool IsEmpty { get; }
        IList<GH_Path> Paths { get; }
        IList get_Branch(GH_Path path);
        IList EnsurePath(GH_Path path);
        IEnumerable<IGH_Goo> AllData(bool skipNulls);
        void Clear();
    }

    public class GH_Structure<T> : IGH_Structure, IGH_Branches, IEnumerable<T> where T : IGH_Goo
    {
        readonly SortedList<GH_Path, List<T>> m_tree = new SortedList<GH_Path, List<T>>();

        public GH_Structure() { }

        public IList<GH_Path> Paths => m_tree.Keys;
        public IList<List<T>> Branches => m_tree.Values;
        public int PathCount => m_tree.Count;
        public int DataCount => m_tree.Values.Sum(b => b.Count);
        public bool IsEmpty => DataCount == 0;
        public List<T> get_Branch(GH_Path path) => m_tree.TryGetValue(path, out List<T> b) ? b : null;
        public List<T> get_DataList(int index) => m_tree.Values[index];
        public void Append(T data) => Append(data, PathCount > 0 ? m_tree.Keys[PathCount - 1] : new GH_Path(0));
        public void Append(T data, GH_Path path) => EnsurePath(path).Add(data);
        public void AppendRange(IEnumerable<T> data) => AppendRange(data, PathCount > 0 ? m_tree.Keys[PathCount - 1] : new GH_Path(0));
        public void AppendRange(IEnumerable<T> data, GH_Path path) => EnsurePath(path).AddRange(data);
        public void Clear() => m_tree.Clear();
        public IEnumerable<IGH_Goo> AllData(bool skipNulls) => this.Cast<IGH_Goo>().Where(g => !skipNulls || g != null);
        public IEnumerator<T> GetEnumerator() => m_tree.Values.SelectMany(b => b).GetEnumerator();

        public List<T> EnsurePath(GH_Path path)
        {
            if (!m_tree.TryGetValue(path, out List<T> b))
                m_tree.Add(path, b = new List<T>());
            return b;
        }

        public GH_Structure<T> Duplicate()
        {
            var s = new GH_Structure<T>();
            foreach (var kv in m_tree)
                s.AppendRange(kv.Value.Select(g => g == null ? g : (T)g.Duplicate()), kv.Key);
            return s;
        }

        IList IGH_Structure.get_Branch(GH_Path path) => get_Branch(path);
        IList IGH_Structure.EnsurePath(GH_Path path) => EnsurePath(path);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        IEnumerable<KeyValuePair<GH_Path, IList>> IGH_Branches.AllBranches => m_tree.Select(kv => new KeyValuePair<GH_Path, IList>(kv.Key, kv.Value));
    }
}

namespace Grasshopper
{
    public interface IGH_DataTree
    {
        int BranchCount { get; }
        IList<GH_Path> Paths { get; }
    }

    public class DataTree<T> : IGH_DataTree, IGH_Branches
    {
        readonly SortedList<GH_Path, List<T>> m_tree = new SortedList<GH_Path, List<T>>();

        public DataTree() { }

        public int BranchCount => m_tree.Count;
        public IList<GH_Path> Paths => m_tree.Keys;
        public List<T> Branch(int index) => m_tree.Values[index];
        public void Add(T data) => Add(data, BranchCount > 0 ? m_tree.Keys[BranchCount - 1] : new GH_Path(0));
        public void Add(T data, GH_Path path) => EnsurePath(path).Add(data);
        public void AddRange(IEnumerable<T> data, GH_Path path) => EnsurePath(path).AddRange(data);

        public List<T> EnsurePath(GH_Path path)
        {
            if (!m_tree.TryGetValue(path, out List<T> b))
                m_tree.Add(path, b = new List<T>());
            return b;
        }

        IEnumerable<KeyValuePair<GH_Path, IList>> IGH_Branches.AllBranches => m_tree.Select(kv => new KeyValuePair<GH_Path, IList>(kv.Key, kv.Value));
    }
}
