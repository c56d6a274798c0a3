/*
 * Gives managed list access to native vectors. VectBase routes size, element access, appends,
 * inserts and enumeration through quadariaPINVOKE, converting items with toK on the way in and
 * fromK on the way out. Number vectors keep the defaults, which pass the value itself. VectPtr
 * overrides both to pass an item's native address and to wrap returned addresses without
 * ownership. Each concrete class only supplies its native constructor and, for object vectors, the
 * ptr and wrap pair.
 */
namespace feb {

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Proxies of the kernel's std::vector types. Items cross as values (numbers) or as object pointers.
/// </summary>
public abstract class VectBase<T> : IDisposable, IEnumerable<T> {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;

  internal VectBase(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(VectBase<T> obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~VectBase() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  /// <summary>
  /// Uses the same guard as the other wrappers: ownership is cleared before delete_Vect and the
  /// handle zeroed after, so repeated calls do nothing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Vect(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  // Item to kernel (a number, or the item's pointer) and back.
  internal virtual object toK(T item) { return item; }

  /// <summary>
  /// For a VectReal the kernel hands back a boxed double and this unboxes it. Unboxing needs the
  /// exact type, so a boxed value of another type would throw InvalidCastException.
  /// </summary>
  internal virtual T fromK(object o) { return (T)o; }

  /// <summary>
  /// Asked of the kernel on every read, so it reflects inserts made through any wrapper of the same
  /// vector.
  /// </summary>
  public int Count {
    get { return quadariaPINVOKE.Vect_size(swigCPtr); }
  }

  /// <summary>
  /// index goes to the kernel unchecked here. Setting an item in a pointer vector stores the new
  /// item's address and frees nothing on this side.
  /// </summary>
  public T this[int index] {
    get { return fromK(quadariaPINVOKE.Vect_getitem(swigCPtr, index)); }
    set { quadariaPINVOKE.Vect_setitem(swigCPtr, index, toK(value)); }
  }

  public void Add(T x) {
    quadariaPINVOKE.Vect_add(swigCPtr, toK(x));
  }

  /// <summary>
  /// values is copied into a List first. If values were this same vector, GetEnumerator would
  /// re-read Count after each Add and never end; a two-item vector would keep growing. The copy
  /// settles the count, here two, before appending.
  /// </summary>
  public void AddRange(IEnumerable<T> values) {
    foreach (T x in new List<T>(values)) Add(x);
  }

  /// <summary>
  /// Passes index and the converted item to the kernel; no bounds check happens here.
  /// </summary>
  public void Insert(int index, T x) {
    quadariaPINVOKE.Vect_insert(swigCPtr, index, toK(x));
  }

  /// <summary>
  /// Reads Count and this[i] again at each step, so changes made during enumeration show up. For
  /// pointer vectors each step returns a new wrapper, so two passes give different objects for the
  /// same native item.
  /// </summary>
  public IEnumerator<T> GetEnumerator() {
    for (int i = 0; i < Count; i++) yield return this[i];
  }

  IEnumerator IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }
}

// Vectors of kernel objects, held by pointer and wrapped back without ownership.
public abstract class VectPtr<T> : VectBase<T> where T : class {
  internal VectPtr(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  internal abstract HandleRef ptr(T item);

  internal abstract T wrap(IntPtr p);

  /// <summary>
  /// A null item becomes IntPtr.Zero through getCPtr, so the vector stores a null pointer.
  /// </summary>
  internal override object toK(T item) { return ptr(item).Handle; }

  /// <summary>
  /// The kernel's result arrives as a boxed IntPtr. A zero address gives null instead of a wrapper
  /// around nothing.
  /// </summary>
  internal override T fromK(object o) { IntPtr p = (IntPtr)o; return p == IntPtr.Zero ? null : wrap(p); }
}

/// <summary>
/// Vector of doubles; values pass through the default toK and fromK unchanged.
/// </summary>
public class VectReal : VectBase<double> {
  internal VectReal(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  /// <summary>
  /// Capacity 0 is passed to the native constructor. The new vector is owned and deleted by
  /// Dispose.
  /// </summary>
  public VectReal() : this(quadariaPINVOKE.new_VectReal(0), true) {
  }

  public VectReal(int capacity) : this(quadariaPINVOKE.new_VectReal(capacity), true) {
  }

  /// <summary>
  /// Starts empty, then appends each value of c in order through AddRange.
  /// </summary>
  public VectReal(IEnumerable<double> c) : this() {
    AddRange(c);
  }
}

/// <summary>
/// Vector of int indexes using the default value conversions.
/// </summary>
public class VectIndexes : VectBase<int> {
  internal VectIndexes(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectIndexes() : this(quadariaPINVOKE.new_VectIndexes(0), true) {
  }

  public VectIndexes(int capacity) : this(quadariaPINVOKE.new_VectIndexes(capacity), true) {
  }

  public VectIndexes(IEnumerable<int> c) : this() {
    AddRange(c);
  }
}

/// <summary>
/// Holds int items on the managed side like VectIndexes, but is built by its own native
/// constructor.
/// </summary>
public class VectLong : VectBase<int> {
  internal VectLong(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectLong() : this(quadariaPINVOKE.new_VectLong(0), true) {
  }

  public VectLong(int capacity) : this(quadariaPINVOKE.new_VectLong(capacity), true) {
  }

  public VectLong(IEnumerable<int> c) : this() {
    AddRange(c);
  }
}

/// <summary>
/// Vector of Vec3d objects held by address; items read back come with cMemoryOwn false.
/// </summary>
public class VectVec3d : VectPtr<Vec3d> {
  internal VectVec3d(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectVec3d() : this(quadariaPINVOKE.new_VectVec3d(0), true) {
  }

  public VectVec3d(int capacity) : this(quadariaPINVOKE.new_VectVec3d(capacity), true) {
  }

  /// <summary>
  /// The source wrappers keep their swigCMemOwn, so disposing one still deletes the object whose
  /// address the vector now holds.
  /// </summary>
  public VectVec3d(IEnumerable<Vec3d> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(Vec3d item) { return Vec3d.getCPtr(item); }

  internal override Vec3d wrap(IntPtr p) { return new Vec3d(p, false); }
}

/// <summary>
/// Same item handling as VectVec3d; only the native constructor called differs.
/// </summary>
public class VectVec3dpoi : VectPtr<Vec3d> {
  internal VectVec3dpoi(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectVec3dpoi() : this(quadariaPINVOKE.new_VectVec3dpoi(0), true) {
  }

  public VectVec3dpoi(int capacity) : this(quadariaPINVOKE.new_VectVec3dpoi(capacity), true) {
  }

  public VectVec3dpoi(IEnumerable<Vec3d> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(Vec3d item) { return Vec3d.getCPtr(item); }

  internal override Vec3d wrap(IntPtr p) { return new Vec3d(p, false); }
}

/// <summary>
/// Vector of Node objects by address; ptr and wrap use Node's getCPtr and internal constructor.
/// </summary>
public class VectNode : VectPtr<Node> {
  internal VectNode(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectNode() : this(quadariaPINVOKE.new_VectNode(0), true) {
  }

  public VectNode(int capacity) : this(quadariaPINVOKE.new_VectNode(capacity), true) {
  }

  public VectNode(IEnumerable<Node> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(Node item) { return Node.getCPtr(item); }

  internal override Node wrap(IntPtr p) { return new Node(p, false); }
}

/// <summary>
/// Vector of Element objects by address; wrapped elements do not own their native objects.
/// </summary>
public class VectElem : VectPtr<Element> {
  internal VectElem(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectElem() : this(quadariaPINVOKE.new_VectElem(0), true) {
  }

  public VectElem(int capacity) : this(quadariaPINVOKE.new_VectElem(capacity), true) {
  }

  public VectElem(IEnumerable<Element> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(Element item) { return Element.getCPtr(item); }

  internal override Element wrap(IntPtr p) { return new Element(p, false); }
}

/// <summary>
/// Vector of Material objects by address.
/// </summary>
public class VectMaterial : VectPtr<Material> {
  internal VectMaterial(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectMaterial() : this(quadariaPINVOKE.new_VectMaterial(0), true) {
  }

  public VectMaterial(int capacity) : this(quadariaPINVOKE.new_VectMaterial(capacity), true) {
  }

  public VectMaterial(IEnumerable<Material> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(Material item) { return Material.getCPtr(item); }

  internal override Material wrap(IntPtr p) { return new Material(p, false); }
}

/// <summary>
/// Vector of ElementCroSec objects by address.
/// </summary>
public class VectCroSec : VectPtr<ElementCroSec> {
  internal VectCroSec(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectCroSec() : this(quadariaPINVOKE.new_VectCroSec(0), true) {
  }

  public VectCroSec(int capacity) : this(quadariaPINVOKE.new_VectCroSec(capacity), true) {
  }

  public VectCroSec(IEnumerable<ElementCroSec> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(ElementCroSec item) { return ElementCroSec.getCPtr(item); }

  internal override ElementCroSec wrap(IntPtr p) { return new ElementCroSec(p, false); }
}

/// <summary>
/// Vector of Joint objects by address.
/// </summary>
public class VectJoint : VectPtr<Joint> {
  internal VectJoint(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectJoint() : this(quadariaPINVOKE.new_VectJoint(0), true) {
  }

  public VectJoint(int capacity) : this(quadariaPINVOKE.new_VectJoint(capacity), true) {
  }

  public VectJoint(IEnumerable<Joint> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(Joint item) { return Joint.getCPtr(item); }

  internal override Joint wrap(IntPtr p) { return new Joint(p, false); }
}

/// <summary>
/// Vector of JointDOF objects by address; a null entry reads back as null.
/// </summary>
public class VectJointDof : VectPtr<JointDOF> {
  internal VectJointDof(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectJointDof() : this(quadariaPINVOKE.new_VectJointDof(0), true) {
  }

  public VectJointDof(int capacity) : this(quadariaPINVOKE.new_VectJointDof(capacity), true) {
  }

  public VectJointDof(IEnumerable<JointDOF> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(JointDOF item) { return JointDOF.getCPtr(item); }

  internal override JointDOF wrap(IntPtr p) { return new JointDOF(p, false); }
}

/// <summary>
/// Holds Joint items like VectJoint, but is created by the VectConstJoint native constructor.
/// </summary>
public class VectConstJoint : VectPtr<Joint> {
  internal VectConstJoint(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectConstJoint() : this(quadariaPINVOKE.new_VectConstJoint(0), true) {
  }

  public VectConstJoint(int capacity) : this(quadariaPINVOKE.new_VectConstJoint(capacity), true) {
  }

  public VectConstJoint(IEnumerable<Joint> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(Joint item) { return Joint.getCPtr(item); }

  internal override Joint wrap(IntPtr p) { return new Joint(p, false); }
}

/// <summary>
/// Vector of Joint0D objects by address.
/// </summary>
public class VectConstJoint0D : VectPtr<Joint0D> {
  internal VectConstJoint0D(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectConstJoint0D() : this(quadariaPINVOKE.new_VectConstJoint0D(0), true) {
  }

  public VectConstJoint0D(int capacity) : this(quadariaPINVOKE.new_VectConstJoint0D(capacity), true) {
  }

  public VectConstJoint0D(IEnumerable<Joint0D> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(Joint0D item) { return Joint0D.getCPtr(item); }

  internal override Joint0D wrap(IntPtr p) { return new Joint0D(p, false); }
}

/// <summary>
/// Vector of Joint1D objects by address.
/// </summary>
public class VectConstJoint1D : VectPtr<Joint1D> {
  internal VectConstJoint1D(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectConstJoint1D() : this(quadariaPINVOKE.new_VectConstJoint1D(0), true) {
  }

  public VectConstJoint1D(int capacity) : this(quadariaPINVOKE.new_VectConstJoint1D(capacity), true) {
  }

  public VectConstJoint1D(IEnumerable<Joint1D> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(Joint1D item) { return Joint1D.getCPtr(item); }

  internal override Joint1D wrap(IntPtr p) { return new Joint1D(p, false); }
}

/// <summary>
/// Vector of ElementStraightLine objects by address.
/// </summary>
public class VectElemStraightLine : VectPtr<ElementStraightLine> {
  internal VectElemStraightLine(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectElemStraightLine() : this(quadariaPINVOKE.new_VectElemStraightLine(0), true) {
  }

  public VectElemStraightLine(int capacity) : this(quadariaPINVOKE.new_VectElemStraightLine(capacity), true) {
  }

  public VectElemStraightLine(IEnumerable<ElementStraightLine> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(ElementStraightLine item) { return ElementStraightLine.getCPtr(item); }

  internal override ElementStraightLine wrap(IntPtr p) { return new ElementStraightLine(p, false); }
}

/// <summary>
/// Vector of TriMembrane3D objects by address.
/// </summary>
public class VectTriMembrane3D : VectPtr<TriMembrane3D> {
  internal VectTriMembrane3D(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectTriMembrane3D() : this(quadariaPINVOKE.new_VectTriMembrane3D(0), true) {
  }

  public VectTriMembrane3D(int capacity) : this(quadariaPINVOKE.new_VectTriMembrane3D(capacity), true) {
  }

  public VectTriMembrane3D(IEnumerable<TriMembrane3D> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(TriMembrane3D item) { return TriMembrane3D.getCPtr(item); }

  internal override TriMembrane3D wrap(IntPtr p) { return new TriMembrane3D(p, false); }
}

/// <summary>
/// Vector of CroSecStrain objects by address.
/// </summary>
public class VectStrain : VectPtr<CroSecStrain> {
  internal VectStrain(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectStrain() : this(quadariaPINVOKE.new_VectStrain(0), true) {
  }

  public VectStrain(int capacity) : this(quadariaPINVOKE.new_VectStrain(capacity), true) {
  }

  public VectStrain(IEnumerable<CroSecStrain> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(CroSecStrain item) { return CroSecStrain.getCPtr(item); }

  internal override CroSecStrain wrap(IntPtr p) { return new CroSecStrain(p, false); }
}

/// <summary>
/// Vector of ElementState objects by address.
/// </summary>
public class VectElemState : VectPtr<ElementState> {
  internal VectElemState(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectElemState() : this(quadariaPINVOKE.new_VectElemState(0), true) {
  }

  public VectElemState(int capacity) : this(quadariaPINVOKE.new_VectElemState(capacity), true) {
  }

  public VectElemState(IEnumerable<ElementState> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(ElementState item) { return ElementState.getCPtr(item); }

  internal override ElementState wrap(IntPtr p) { return new ElementState(p, false); }
}

/// <summary>
/// Vector of NodeState objects by address.
/// </summary>
public class VectNodeState : VectPtr<NodeState> {
  internal VectNodeState(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {
  }

  public VectNodeState() : this(quadariaPINVOKE.new_VectNodeState(0), true) {
  }

  public VectNodeState(int capacity) : this(quadariaPINVOKE.new_VectNodeState(capacity), true) {
  }

  public VectNodeState(IEnumerable<NodeState> c) : this() {
    AddRange(c);
  }

  internal override HandleRef ptr(NodeState item) { return NodeState.getCPtr(item); }

  internal override NodeState wrap(IntPtr p) { return new NodeState(p, false); }
}
}
