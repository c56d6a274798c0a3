/*
 * Wraps a native finite element object in a C# class. Each public method passes the held native
 * pointer to a matching quadariaPINVOKE entry point, along with the native pointers of any wrapper
 * arguments, which it gets through their getCPtr helpers, and then wraps what comes back.
 * Ownership of native memory follows the cMemoryOwn flag given to each new wrapper. Results built
 * with true (vectors, points, strains) free their native storage when disposed. Results built with
 * false (nodes, clones, casts, cross sections, states) never delete anything. Calls that check
 * SWIGPendingException rethrow a stored native error before the caller can use the result.
 * Overloads with fewer parameters call their own separate native entry points rather than filling
 * in values in C#.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class Element : DeepCloneable {
  /// <summary>
  /// Native pointer as this class uses it; the base class keeps its own upcast pointer. HandleRef
  /// keeps this wrapper reachable for the duration of each P/Invoke call, so the garbage collector
  /// cannot finalize it while native code is using the pointer.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer converted by Element_SWIGUpcast, because a base-class pointer
  /// may differ in address from the derived one in C++. This class keeps the unconverted pointer
  /// for its own calls. cMemoryOwn true makes this wrapper responsible for deleting the native
  /// object.
  /// </summary>
  internal Element(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Element_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Maps a null Element to a zero handle, so passing null to any native call here sends a null
  /// pointer instead of throwing in C#.
  /// </summary>
  internal static HandleRef getCPtr(Element obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  protected override void Dispose(bool disposing) {
    // Locking on the instance stops two concurrent Dispose calls from both reaching the delete.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        // Only an owning wrapper deletes; non-owning views returned by the methods below just drop
        // their handle.
        if (swigCMemOwn) {
          // swigCMemOwn is the inherited flag. Clearing it before the delete means base.Dispose
          // below sees false and does not delete the same object again through its upcast pointer.
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Element(swigCPtr);
        }
        // Zeroing the handle makes any later Dispose skip this block, so disposing twice deletes
        // at most once.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Runs native assignment from arg into this object. The returned Element is a non-owning view of
  /// whatever pointer native code returns. A null arg reaches native code as a null pointer, and a
  /// pending native error is thrown after the call.
  /// </summary>
  public Element assign(Element arg) {
    Element ret = new Element(quadariaPINVOKE.Element_assign(swigCPtr, Element.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// mapDict is passed through by handle only. The clone comes back wrapped as a plain Element
  /// without ownership, so disposing the result does not free the clone's native memory. A zero
  /// pointer yields null.
  /// </summary>
  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.Element_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new Element(cPtr, false);
  }

  /// <summary>
  /// Clone without a map handle; the same ownership and null mapping as the overload above apply.
  /// </summary>
  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.Element_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new Element(cPtr, false);
  }

  /// <summary>
  /// Copies state from orig into this existing object rather than creating a new one, threading
  /// mapDict through to native code. A stored native error is rethrown afterwards.
  /// </summary>
  public virtual void copy(Element orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.Element_copy__SWIG_0(swigCPtr, Element.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void copy(Element orig) {
    quadariaPINVOKE.Element_copy__SWIG_1(swigCPtr, Element.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns null when native code returns a zero pointer; otherwise the result is wrapped without
  /// ownership. asTriShell3D and asTriMembrane3D below follow the same pattern.
  /// </summary>
  public virtual ElementStraightLine asElementStraightLine() {
    IntPtr cPtr = quadariaPINVOKE.Element_asElementStraightLine(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new ElementStraightLine(cPtr, false);
  }

  public virtual TriShell3D asTriShell3D() {
    IntPtr cPtr = quadariaPINVOKE.Element_asTriShell3D(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new TriShell3D(cPtr, false);
  }

  public virtual TriMembrane3D asTriMembrane3D() {
    IntPtr cPtr = quadariaPINVOKE.Element_asTriMembrane3D(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new TriMembrane3D(cPtr, false);
  }

  /// <summary>
  /// Wraps the returned pointer without a zero check, so the result is never null. It is a
  /// non-owning Node, so disposing it leaves the native node in place.
  /// </summary>
  public virtual Node node(int id) {
    return new Node(quadariaPINVOKE.Element_node(swigCPtr, id), false);
  }

  /// <summary>
  /// Stores new_node in slot id; a null new_node is sent as a null pointer.
  /// </summary>
  public virtual void setNode(int id, Node new_node) {
    quadariaPINVOKE.Element_setNode(swigCPtr, id, Node.getCPtr(new_node));
  }

  /// <summary>
  /// Non-owning handle to a native vector of vertex pointers; disposing this wrapper frees nothing.
  /// </summary>
  public virtual SWIGTYPE_p_std__vectorT_geom__Vertex_p_t vertexes() {
    return new SWIGTYPE_p_std__vectorT_geom__Vertex_p_t(quadariaPINVOKE.Element_vertexes(swigCPtr), false);
  }

  public virtual VertexSet vertexSet() {
    IntPtr cPtr = quadariaPINVOKE.Element_vertexSet(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new VertexSet(cPtr, false);
  }

  /// <summary>
  /// Not virtual, unlike most members here, so a C# subclass cannot override it.
  /// </summary>
  public int nNodes() {
    return quadariaPINVOKE.Element_nNodes(swigCPtr);
  }

  /// <summary>
  /// Non-owning handle returned without a zero check.
  /// </summary>
  public virtual SWIGTYPE_p_DofInfoElem dofInfo() {
    return new SWIGTYPE_p_DofInfoElem(quadariaPINVOKE.Element_dofInfo(swigCPtr), false);
  }

  public virtual double characteristicLength() {
    return quadariaPINVOKE.Element_characteristicLength(swigCPtr);
  }

  public virtual double volume() {
    return quadariaPINVOKE.Element_volume(swigCPtr);
  }

  public virtual double weight() {
    return quadariaPINVOKE.Element_weight(swigCPtr);
  }

  public virtual double weight_per_unit() {
    return quadariaPINVOKE.Element_weight_per_unit(swigCPtr);
  }

  /// <summary>
  /// The result is built with ownership true, so the Vec3d wrapper frees its native storage when
  /// disposed. The parameterless overload below calls a different native entry point.
  /// </summary>
  public virtual Vec3d direction(int edge_ind) {
    Vec3d ret = new Vec3d(quadariaPINVOKE.Element_direction__SWIG_0(swigCPtr, edge_ind), true);
    return ret;
  }

  public virtual Vec3d direction() {
    Vec3d ret = new Vec3d(quadariaPINVOKE.Element_direction__SWIG_1(swigCPtr), true);
    return ret;
  }

  public virtual bool openTopology() {
    return quadariaPINVOKE.Element_openTopology(swigCPtr);
  }

  /// <summary>
  /// Splits with an existing node, the model and a tolerance. A zero native result becomes null;
  /// otherwise the node is wrapped without ownership.
  /// </summary>
  public virtual Node splitAtNode(Model femodel, Node new_node, double split_tolerance) {
    IntPtr cPtr = quadariaPINVOKE.Element_splitAtNode__SWIG_0(swigCPtr, Model.getCPtr(femodel), Node.getCPtr(new_node), split_tolerance);
    return (cPtr == IntPtr.Zero) ? null : new Node(cPtr, false);
  }

  /// <summary>
  /// Same as above without the tolerance argument; it calls its own native entry point.
  /// </summary>
  public virtual Node splitAtNode(Model femodel, Node new_node) {
    IntPtr cPtr = quadariaPINVOKE.Element_splitAtNode__SWIG_1(swigCPtr, Model.getCPtr(femodel), Node.getCPtr(new_node));
    return (cPtr == IntPtr.Zero) ? null : new Node(cPtr, false);
  }

  /// <summary>
  /// Splits at a numeric position rather than at a given node; null and ownership rules match
  /// splitAtNode.
  /// </summary>
  public virtual Node split(Model femodel, double position, double split_tolerance) {
    IntPtr cPtr = quadariaPINVOKE.Element_split__SWIG_0(swigCPtr, Model.getCPtr(femodel), position, split_tolerance);
    return (cPtr == IntPtr.Zero) ? null : new Node(cPtr, false);
  }

  public virtual Node split(Model femodel, double position) {
    IntPtr cPtr = quadariaPINVOKE.Element_split__SWIG_1(swigCPtr, Model.getCPtr(femodel), position);
    return (cPtr == IntPtr.Zero) ? null : new Node(cPtr, false);
  }

  /// <summary>
  /// elems and inds are passed by handle, not copied, so native code works directly on the caller's
  /// vectors. A stored native error is rethrown.
  /// </summary>
  public virtual void add_split_ind(VectElem elems, VectIndexes inds) {
    quadariaPINVOKE.Element_add_split_ind(swigCPtr, VectElem.getCPtr(elems), VectIndexes.getCPtr(inds));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Parameterless and indexed forms call separate native entry points and return the native int
  /// unchanged.
  /// </summary>
  public virtual int splitElemInd() {
    return quadariaPINVOKE.Element_splitElemInd__SWIG_0(swigCPtr);
  }

  public virtual int splitElemInd(int ind) {
    return quadariaPINVOKE.Element_splitElemInd__SWIG_1(swigCPtr, ind);
  }

  /// <summary>
  /// Takes the model and an index; the result is an owning Vec3d.
  /// </summary>
  public virtual Vec3d boundaryPoint(Model femodel, int ind) {
    Vec3d ret = new Vec3d(quadariaPINVOKE.Element_boundaryPoint(swigCPtr, Model.getCPtr(femodel), ind), true);
    return ret;
  }

  /// <summary>
  /// setActive, setInactive and isActive each forward directly to native code with no error check.
  /// </summary>
  public virtual void setActive() {
    quadariaPINVOKE.Element_setActive(swigCPtr);
  }

  public virtual void setInactive() {
    quadariaPINVOKE.Element_setInactive(swigCPtr);
  }

  public virtual bool isActive() {
    return quadariaPINVOKE.Element_isActive(swigCPtr);
  }

  /// <summary>
  /// Setter form; the parameterless overload below returns a bool from its own native entry point.
  /// </summary>
  public virtual void softKilled(bool soft_kill_status) {
    quadariaPINVOKE.Element_softKilled__SWIG_0(swigCPtr, soft_kill_status);
  }

  public virtual bool softKilled() {
    return quadariaPINVOKE.Element_softKilled__SWIG_1(swigCPtr);
  }

  /// <summary>
  /// Load case lc is passed as a plain int. The owning Vec3d is built before the pending-error
  /// check, so when an error is thrown the wrapper is simply dropped.
  /// </summary>
  public virtual Vec3d meanDisp(Model model, int lc) {
    Vec3d ret = new Vec3d(quadariaPINVOKE.Element_meanDisp__SWIG_0(swigCPtr, Model.getCPtr(model), lc), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Model-only form routed to a separate native entry point.
  /// </summary>
  public virtual Vec3d meanDisp(Model model) {
    Vec3d ret = new Vec3d(quadariaPINVOKE.Element_meanDisp__SWIG_1(swigCPtr, Model.getCPtr(model)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns an owning Vec3d and does not check for a pending native error.
  /// </summary>
  public virtual Vec3d centerPoint() {
    return new Vec3d(quadariaPINVOKE.Element_centerPoint(swigCPtr), true);
  }

  /// <summary>
  /// Nullable result: a zero pointer becomes null; otherwise it is a non-owning CooSys.
  /// </summary>
  public virtual CooSys coosys() {
    IntPtr cPtr = quadariaPINVOKE.Element_coosys(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new CooSys(cPtr, false);
  }

  /// <summary>
  /// pos and with_ecce are forwarded as given; the result is an owning Vec3d.
  /// </summary>
  public virtual Vec3d pointOnAxis(double pos, bool with_ecce) {
    return new Vec3d(quadariaPINVOKE.Element_pointOnAxis__SWIG_0(swigCPtr, pos, with_ecce), true);
  }

  public virtual Vec3d pointOnAxis(double pos) {
    return new Vec3d(quadariaPINVOKE.Element_pointOnAxis__SWIG_1(swigCPtr, pos), true);
  }

  /// <summary>
  /// n and with_ecce are forwarded; the result is an owning VectVec3d. The two shorter overloads
  /// below each call their own native entry point.
  /// </summary>
  public virtual VectVec3d pointsOnAxis(int n, bool with_ecce) {
    return new VectVec3d(quadariaPINVOKE.Element_pointsOnAxis__SWIG_0(swigCPtr, n, with_ecce), true);
  }

  public virtual VectVec3d pointsOnAxis(int n) {
    return new VectVec3d(quadariaPINVOKE.Element_pointsOnAxis__SWIG_1(swigCPtr, n), true);
  }

  public virtual VectVec3d pointsOnAxis() {
    return new VectVec3d(quadariaPINVOKE.Element_pointsOnAxis__SWIG_2(swigCPtr), true);
  }

  /// <summary>
  /// Passes lc and the load's handle; a null load is sent as a null pointer.
  /// </summary>
  public virtual void add(int lc, Load load) {
    quadariaPINVOKE.Element_add(swigCPtr, lc, Load.getCPtr(load));
  }

  public virtual SWIGTYPE_p_LoadCasesT_LoadCaseElement_t loadCases() {
    return new SWIGTYPE_p_LoadCasesT_LoadCaseElement_t(quadariaPINVOKE.Element_loadCases(swigCPtr), false);
  }

  /// <summary>
  /// Wrapped without a zero check and without ownership, so it is never null and disposing it frees
  /// nothing.
  /// </summary>
  public virtual LoadCaseElement loadCase(int lc) {
    return new LoadCaseElement(quadariaPINVOKE.Element_loadCase(swigCPtr, lc), false);
  }

  /// <summary>
  /// Nullable, non-owning PointState. The zero check runs before the pending-error check, so the
  /// native error takes priority over a null result.
  /// </summary>
  public virtual PointState interiorState(Model model, int lc, double pos, bool with_eccentricity) {
    IntPtr cPtr = quadariaPINVOKE.Element_interiorState__SWIG_0(swigCPtr, Model.getCPtr(model), lc, pos, with_eccentricity);
    PointState ret = (cPtr == IntPtr.Zero) ? null : new PointState(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual PointState interiorState(Model model, int lc, double pos) {
    IntPtr cPtr = quadariaPINVOKE.Element_interiorState__SWIG_1(swigCPtr, Model.getCPtr(model), lc, pos);
    PointState ret = (cPtr == IntPtr.Zero) ? null : new PointState(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same shape as interiorState: nullable, non-owning and error-checked, but routed to the AtT
  /// native entry points.
  /// </summary>
  public virtual PointState interiorStateAtT(Model model, int lc, double pos, bool with_eccentricity) {
    IntPtr cPtr = quadariaPINVOKE.Element_interiorStateAtT__SWIG_0(swigCPtr, Model.getCPtr(model), lc, pos, with_eccentricity);
    PointState ret = (cPtr == IntPtr.Zero) ? null : new PointState(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual PointState interiorStateAtT(Model model, int lc, double pos) {
    IntPtr cPtr = quadariaPINVOKE.Element_interiorStateAtT__SWIG_1(swigCPtr, Model.getCPtr(model), lc, pos);
    PointState ret = (cPtr == IntPtr.Zero) ? null : new PointState(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Batch form taking vectors of load cases and positions by handle. The returned vector wrapper
  /// is owning, so disposing it frees that native vector.
  /// </summary>
  public virtual SWIGTYPE_p_std__vectorT_PointState_p_t interiorStates(Model model, VectIndexes lc_vec, VectReal pos_vec, bool with_eccentricity) {
    SWIGTYPE_p_std__vectorT_PointState_p_t ret = new SWIGTYPE_p_std__vectorT_PointState_p_t(quadariaPINVOKE.Element_interiorStates__SWIG_0(swigCPtr, Model.getCPtr(model), VectIndexes.getCPtr(lc_vec), VectReal.getCPtr(pos_vec), with_eccentricity), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual SWIGTYPE_p_std__vectorT_PointState_p_t interiorStates(Model model, VectIndexes lc_vec, VectReal pos_vec) {
    SWIGTYPE_p_std__vectorT_PointState_p_t ret = new SWIGTYPE_p_std__vectorT_PointState_p_t(quadariaPINVOKE.Element_interiorStates__SWIG_1(swigCPtr, Model.getCPtr(model), VectIndexes.getCPtr(lc_vec), VectReal.getCPtr(pos_vec)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Fills the caller's existing states vector instead of allocating a new one, and returns the
  /// native int unchanged.
  /// </summary>
  public virtual int updateInteriorStates(SWIGTYPE_p_std__vectorT_PointState_p_t states, Model model, VectIndexes lc_vec, VectReal pos_vec) {
    int ret = quadariaPINVOKE.Element_updateInteriorStates(swigCPtr, SWIGTYPE_p_std__vectorT_PointState_p_t.getCPtr(states), Model.getCPtr(model), VectIndexes.getCPtr(lc_vec), VectReal.getCPtr(pos_vec));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// n_samples is forwarded; the result is an owning VectReal.
  /// </summary>
  public virtual VectReal interiorSamplingPoints(int n_samples) {
    return new VectReal(quadariaPINVOKE.Element_interiorSamplingPoints(swigCPtr, n_samples), true);
  }

  /// <summary>
  /// Reads from a ModelState rather than a Model; a stored native error is rethrown before the
  /// value is returned.
  /// </summary>
  public virtual double axialStrain(ModelState model_state) {
    double ret = quadariaPINVOKE.Element_axialStrain(swigCPtr, ModelState.getCPtr(model_state));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// There are four strain overloads. With a position handle they return an owning VectStrain, and
  /// without one an owning CroSecStrain; each comes with and without lc.
  /// </summary>
  public virtual VectStrain strain(Model model, SWIGTYPE_p_VecReal pos, int lc) {
    VectStrain ret = new VectStrain(quadariaPINVOKE.Element_strain__SWIG_0(swigCPtr, Model.getCPtr(model), SWIGTYPE_p_VecReal.getCPtr(pos), lc), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual VectStrain strain(Model model, SWIGTYPE_p_VecReal pos) {
    VectStrain ret = new VectStrain(quadariaPINVOKE.Element_strain__SWIG_1(swigCPtr, Model.getCPtr(model), SWIGTYPE_p_VecReal.getCPtr(pos)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual CroSecStrain strain(Model model, int lc) {
    CroSecStrain ret = new CroSecStrain(quadariaPINVOKE.Element_strain__SWIG_2(swigCPtr, Model.getCPtr(model), lc), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual CroSecStrain strain(Model model) {
    CroSecStrain ret = new CroSecStrain(quadariaPINVOKE.Element_strain__SWIG_3(swigCPtr, Model.getCPtr(model)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// proj is passed by handle; the forms with and without lc use separate native entry points.
  /// </summary>
  public virtual double maxInteriorDeflection(Model model, Vec3dProjector proj, int lc) {
    double ret = quadariaPINVOKE.Element_maxInteriorDeflection__SWIG_0(swigCPtr, Model.getCPtr(model), Vec3dProjector.getCPtr(proj), lc);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double maxInteriorDeflection(Model model, Vec3dProjector proj) {
    double ret = quadariaPINVOKE.Element_maxInteriorDeflection__SWIG_1(swigCPtr, Model.getCPtr(model), Vec3dProjector.getCPtr(proj));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Owning VectVec3d for the positions in pos; a stored native error is rethrown.
  /// </summary>
  public virtual VectVec3d deflection(Model model, SWIGTYPE_p_VecReal pos, int lc) {
    VectVec3d ret = new VectVec3d(quadariaPINVOKE.Element_deflection__SWIG_0(swigCPtr, Model.getCPtr(model), SWIGTYPE_p_VecReal.getCPtr(pos), lc), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual VectVec3d deflection(Model model, SWIGTYPE_p_VecReal pos) {
    VectVec3d ret = new VectVec3d(quadariaPINVOKE.Element_deflection__SWIG_1(swigCPtr, Model.getCPtr(model), SWIGTYPE_p_VecReal.getCPtr(pos)), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// p is passed by handle, not copied, so native code acts on the caller's own vector. factor is
  /// forwarded as given.
  /// </summary>
  public virtual void addDeflection(Model model, VectVec3d p, int lc, double factor) {
    quadariaPINVOKE.Element_addDeflection__SWIG_0(swigCPtr, Model.getCPtr(model), VectVec3d.getCPtr(p), lc, factor);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void addDeflection(Model model, VectVec3d p, int lc) {
    quadariaPINVOKE.Element_addDeflection__SWIG_1(swigCPtr, Model.getCPtr(model), VectVec3d.getCPtr(p), lc);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the joint handle with no error check; a null joint becomes a null pointer.
  /// </summary>
  public virtual void addJoint(Joint c) {
    quadariaPINVOKE.Element_addJoint(swigCPtr, Joint.getCPtr(c));
  }

  public virtual bool hasJoint() {
    return quadariaPINVOKE.Element_hasJoint(swigCPtr);
  }

  public virtual int numberOfJoints() {
    return quadariaPINVOKE.Element_numberOfJoints(swigCPtr);
  }

  public virtual int numberOfJointDofs() {
    return quadariaPINVOKE.Element_numberOfJointDofs(swigCPtr);
  }

  public virtual int jointInd(int ind) {
    return quadariaPINVOKE.Element_jointInd(swigCPtr, ind);
  }

  /// <summary>
  /// Nullable, non-owning Joint for index ind.
  /// </summary>
  public virtual Joint joint(int ind) {
    IntPtr cPtr = quadariaPINVOKE.Element_joint(swigCPtr, ind);
    return (cPtr == IntPtr.Zero) ? null : new Joint(cPtr, false);
  }

  /// <summary>
  /// updatePosition and updateCooSys forward with no arguments and no error check.
  /// </summary>
  public virtual void updatePosition() {
    quadariaPINVOKE.Element_updatePosition(swigCPtr);
  }

  public virtual void updateCooSys() {
    quadariaPINVOKE.Element_updateCooSys(swigCPtr);
  }

  /// <summary>
  /// n and lc are forwarded; the result is an owning VectStrain.
  /// </summary>
  public virtual VectStrain strainsOnAxis(Model model, int n, int lc) {
    VectStrain ret = new VectStrain(quadariaPINVOKE.Element_strainsOnAxis(swigCPtr, Model.getCPtr(model), n, lc), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Three work overloads, taking two, one or no load case indices, each with its own native entry
  /// point and error check.
  /// </summary>
  public virtual double work(Model model, int lc1, int lc2) {
    double ret = quadariaPINVOKE.Element_work__SWIG_0(swigCPtr, Model.getCPtr(model), lc1, lc2);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double work(Model model, int lc1) {
    double ret = quadariaPINVOKE.Element_work__SWIG_1(swigCPtr, Model.getCPtr(model), lc1);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double work(Model model) {
    double ret = quadariaPINVOKE.Element_work__SWIG_2(swigCPtr, Model.getCPtr(model));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A zero pointer becomes null. The wrapper is non-owning, so disposing it does not free the new
  /// state.
  /// </summary>
  public virtual ElementState newState() {
    IntPtr cPtr = quadariaPINVOKE.Element_newState(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new ElementState(cPtr, false);
  }

  /// <summary>
  /// Getter form; wrapped without a zero check or ownership.
  /// </summary>
  public virtual ElementCroSec crosec() {
    return new ElementCroSec(quadariaPINVOKE.Element_crosec__SWIG_0(swigCPtr), false);
  }

  /// <summary>
  /// Passes p's handle and returns a non-owning wrapper of the native result; a stored native error
  /// is rethrown.
  /// </summary>
  public virtual ElementCroSec crosec(ElementCroSec p) {
    ElementCroSec ret = new ElementCroSec(quadariaPINVOKE.Element_crosec__SWIG_1(swigCPtr, ElementCroSec.getCPtr(p)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool allowIntersection() {
    return quadariaPINVOKE.Element_allowIntersection__SWIG_0(swigCPtr);
  }

  /// <summary>
  /// The flag-taking form also returns a bool from native code.
  /// </summary>
  public virtual bool allowIntersection(bool flg) {
    return quadariaPINVOKE.Element_allowIntersection__SWIG_1(swigCPtr, flg);
  }

  public virtual bool is_eccentric() {
    return quadariaPINVOKE.Element_is_eccentric(swigCPtr);
  }

  /// <summary>
  /// Nullable, non-owning Eccentricity at index ind.
  /// </summary>
  public virtual Eccentricity eccNum(int ind) {
    IntPtr cPtr = quadariaPINVOKE.Element_eccNum__SWIG_0(swigCPtr, ind);
    return (cPtr == IntPtr.Zero) ? null : new Eccentricity(cPtr, false);
  }

  /// <summary>
  /// Passes ecce by handle and returns a nullable, non-owning Eccentricity; errors are checked
  /// after the zero test.
  /// </summary>
  public virtual Eccentricity eccNum(int ind, Eccentricity ecce) {
    IntPtr cPtr = quadariaPINVOKE.Element_eccNum__SWIG_1(swigCPtr, ind, Eccentricity.getCPtr(ecce));
    Eccentricity ret = (cPtr == IntPtr.Zero) ? null : new Eccentricity(cPtr, false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The form taking new_ind also returns an int from native code; the parameterless form below
  /// only reads.
  /// </summary>
  public virtual int ind(int new_ind) {
    return quadariaPINVOKE.Element_ind__SWIG_0(swigCPtr, new_ind);
  }

  public virtual int ind() {
    return quadariaPINVOKE.Element_ind__SWIG_1(swigCPtr);
  }

  /// <summary>
  /// Indexed and parameterless forms call separate native entry points.
  /// </summary>
  public virtual int id_num(int ind) {
    return quadariaPINVOKE.Element_id_num__SWIG_0(swigCPtr, ind);
  }

  public virtual int id_num() {
    return quadariaPINVOKE.Element_id_num__SWIG_1(swigCPtr);
  }

  /// <summary>
  /// Passes the visitor's handle; an error stored during the native call is rethrown here.
  /// </summary>
  public virtual void accept(ElementVisitor visitor) {
    quadariaPINVOKE.Element_accept(swigCPtr, ElementVisitor.getCPtr(visitor));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The scalar, VectReal and VecReal3 setter forms each call their own native entry point. Only
  /// the vector forms check for a pending error.
  /// </summary>
  public virtual void nII_initial(double nII) {
    quadariaPINVOKE.Element_nII_initial__SWIG_0(swigCPtr, nII);
  }

  public virtual void nII_initial(VectReal nII) {
    quadariaPINVOKE.Element_nII_initial__SWIG_1(swigCPtr, VectReal.getCPtr(nII));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void nII_initial(SWIGTYPE_p_VecReal3 nII) {
    quadariaPINVOKE.Element_nII_initial__SWIG_2(swigCPtr, SWIGTYPE_p_VecReal3.getCPtr(nII));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Getter form; the result is built with ownership true.
  /// </summary>
  public virtual SWIGTYPE_p_VecReal3 nII_initial() {
    return new SWIGTYPE_p_VecReal3(quadariaPINVOKE.Element_nII_initial__SWIG_3(swigCPtr), true);
  }

  /// <summary>
  /// Takes the model, load case and node index, and returns an owning VectReal after the error
  /// check.
  /// </summary>
  public virtual VectReal SWIG_localForceState(Model model, int lc, int node_ind) {
    VectReal ret = new VectReal(quadariaPINVOKE.Element_SWIG_localForceState(swigCPtr, Model.getCPtr(model), lc, node_ind), true);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native int unchanged.
  /// </summary>
  public virtual int SWIG_typeid() {
    return quadariaPINVOKE.Element_SWIG_typeid(swigCPtr);
  }

  public virtual double SWIG_NII_value() {
    return quadariaPINVOKE.Element_SWIG_NII_value(swigCPtr);
  }

}

}
