/*
 * Wraps a native structural model of nodes, elements, materials, cross sections, boundary
 * conditions, joints and meshes. Every method forwards through quadariaPINVOKE with the stored
 * native pointer and returns either a plain value or a new wrapper around a pointer the native
 * side hands back. Wrappers built by the public constructors own their native object and delete it
 * on Dispose. Wrappers returned by accessors, assign and the clone methods are created non-owning.
 * Calls that take vectors, models or other reference arguments check the pending-exception slot
 * right after returning and rethrow, so a native error reaches the managed caller before any
 * result is used.
 */
using System;
using System.Runtime.InteropServices;

namespace feb {

public class Model : DeepCloneable {
  /// <summary>
  /// Native pointer typed as Model. HandleRef keeps this wrapper reachable for the length of each
  /// P/Invoke call that uses it, and the pointer is reset to zero once disposed.
  /// </summary>
  private HandleRef swigCPtr;

  /// <summary>
  /// The base class receives the pointer after Model_SWIGUpcast converts it to the base type, while
  /// this class keeps the unconverted pointer for its own calls; cMemoryOwn decides whether Dispose
  /// deletes the native object.
  /// </summary>
  internal Model(IntPtr cPtr, bool cMemoryOwn) : base(quadariaPINVOKE.Model_SWIGUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so passing null to any method taking a Model sends a
  /// null native pointer instead of failing in managed code.
  /// </summary>
  internal static HandleRef getCPtr(Model obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs under a lock on the wrapper so concurrent Dispose calls cannot delete the same native
  /// object twice. Example: a first call with a non-zero handle and ownership deletes and zeroes
  /// the handle; a second call finds zero and skips straight to the base.
  /// </summary>
  protected override void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete, so no later path through this method can issue
          // a second delete.
          swigCMemOwn = false;
          quadariaPINVOKE.delete_Model(swigCPtr);
        }
        // The handle is zeroed for non-owning wrappers too, so this wrapper stops pointing at
        // memory it never controlled.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Called on every Dispose, even when this handle was already zero, so the base class can
      // release its own upcast handle.
      base.Dispose(disposing);
    }
  }

  /// <summary>
  /// Each public constructor passes true, making the new wrapper the owner that deletes the native
  /// model on Dispose.
  /// </summary>
  public Model(int lc_num) : this(quadariaPINVOKE.new_Model__SWIG_0(lc_num), true) {
  }

  public Model() : this(quadariaPINVOKE.new_Model__SWIG_1(), true) {
  }

  /// <summary>
  /// Each vector is passed by its native pointer; a null vector becomes a zero pointer through its
  /// getCPtr. The overload without lc_num calls a separate native entry.
  /// </summary>
  public Model(VectNode arg0, VectElem arg1, VectMaterial arg2, VectCroSec arg3, SWIGTYPE_p_std__vectorT_BoundaryCondition_p_t arg4, int lc_num) : this(quadariaPINVOKE.new_Model__SWIG_2(VectNode.getCPtr(arg0), VectElem.getCPtr(arg1), VectMaterial.getCPtr(arg2), VectCroSec.getCPtr(arg3), SWIGTYPE_p_std__vectorT_BoundaryCondition_p_t.getCPtr(arg4), lc_num), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public Model(VectNode arg0, VectElem arg1, VectMaterial arg2, VectCroSec arg3, SWIGTYPE_p_std__vectorT_BoundaryCondition_p_t arg4) : this(quadariaPINVOKE.new_Model__SWIG_3(VectNode.getCPtr(arg0), VectElem.getCPtr(arg1), VectMaterial.getCPtr(arg2), VectCroSec.getCPtr(arg3), SWIGTYPE_p_std__vectorT_BoundaryCondition_p_t.getCPtr(arg4)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes the source model and the void-pointer map together to the native constructor; a native
  /// error raised there is rethrown before the wrapper is used.
  /// </summary>
  public Model(Model arg, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) : this(quadariaPINVOKE.new_Model__SWIG_4(Model.getCPtr(arg), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public Model(Model arg) : this(quadariaPINVOKE.new_Model__SWIG_5(Model.getCPtr(arg)), true) {
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned wrapper is non-owning, so disposing it never deletes anything; this wrapper
  /// remains the owner of its own native model.
  /// </summary>
  public Model assign(Model arg) {
    Model ret = new Model(quadariaPINVOKE.Model_assign(swigCPtr, Model.getCPtr(arg)), false);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A zero pointer from native yields null; otherwise the clone is wrapped without ownership, so
  /// its Dispose will not delete the native copy.
  /// </summary>
  public override DeepCloneable clone(SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    IntPtr cPtr = quadariaPINVOKE.Model_clone__SWIG_0(swigCPtr, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    return (cPtr == IntPtr.Zero) ? null : new Model(cPtr, false);
  }

  public override DeepCloneable clone() {
    IntPtr cPtr = quadariaPINVOKE.Model_clone__SWIG_1(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new Model(cPtr, false);
  }

  /// <summary>
  /// Same null and ownership handling as both clone overloads.
  /// </summary>
  public override DeepCloneable deepclone() {
    IntPtr cPtr = quadariaPINVOKE.Model_deepclone(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new Model(cPtr, false);
  }

  /// <summary>
  /// Overwrites this native model from orig in place, using mapDict; both copy overloads rethrow a
  /// pending native exception.
  /// </summary>
  public virtual void copy(Model orig, SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t mapDict) {
    quadariaPINVOKE.Model_copy__SWIG_0(swigCPtr, Model.getCPtr(orig), SWIGTYPE_p_std__mapT_void_const_p_void_p_std__lessT_void_const_p_t_t.getCPtr(mapDict));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void copy(Model orig) {
    quadariaPINVOKE.Model_copy__SWIG_1(swigCPtr, Model.getCPtr(orig));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public int lcNum() {
    return quadariaPINVOKE.Model_lcNum__SWIG_0(swigCPtr);
  }

  /// <summary>
  /// The overload with an argument passes lc_num to native and returns the int the native call
  /// yields.
  /// </summary>
  public int lcNum(int lc_num) {
    return quadariaPINVOKE.Model_lcNum__SWIG_1(swigCPtr, lc_num);
  }

  /// <summary>
  /// No zero-pointer check here, unlike clone: a wrapper is built around whatever pointer native
  /// returns, and it never owns it.
  /// </summary>
  public LoadCaseModel loadCase(int ind) {
    return new LoadCaseModel(quadariaPINVOKE.Model_loadCase(swigCPtr, ind), false);
  }

  public void touch() {
    quadariaPINVOKE.Model_touch(swigCPtr);
  }

  public bool displacementsReady(bool flg) {
    return quadariaPINVOKE.Model_displacementsReady__SWIG_0(swigCPtr, flg);
  }

  /// <summary>
  /// Every add overload returns the int from native; the vector overloads check for a pending
  /// native exception, the single-object ones do not.
  /// </summary>
  public int add(Node my_node) {
    return quadariaPINVOKE.Model_add__SWIG_0(swigCPtr, Node.getCPtr(my_node));
  }

  public int add(VectNode my_nodes) {
    int ret = quadariaPINVOKE.Model_add__SWIG_1(swigCPtr, VectNode.getCPtr(my_nodes));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int add(Element my_element) {
    return quadariaPINVOKE.Model_add__SWIG_2(swigCPtr, Element.getCPtr(my_element));
  }

  public int add(VectElem my_elements) {
    int ret = quadariaPINVOKE.Model_add__SWIG_3(swigCPtr, VectElem.getCPtr(my_elements));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int add(ShellMesh my_mesh) {
    return quadariaPINVOKE.Model_add__SWIG_4(swigCPtr, ShellMesh.getCPtr(my_mesh));
  }

  public int add(SWIGTYPE_p_Constraint my_constraint) {
    return quadariaPINVOKE.Model_add__SWIG_5(swigCPtr, SWIGTYPE_p_Constraint.getCPtr(my_constraint));
  }

  public int add(ElementCroSec my_crosecs) {
    return quadariaPINVOKE.Model_add__SWIG_6(swigCPtr, ElementCroSec.getCPtr(my_crosecs));
  }

  public int add(Material material) {
    return quadariaPINVOKE.Model_add__SWIG_7(swigCPtr, Material.getCPtr(material));
  }

  public int add(BoundaryCondition my_bc) {
    return quadariaPINVOKE.Model_add__SWIG_8(swigCPtr, BoundaryCondition.getCPtr(my_bc));
  }

  public int add(Eccentricity my_excen) {
    return quadariaPINVOKE.Model_add__SWIG_9(swigCPtr, Eccentricity.getCPtr(my_excen));
  }

  public int add(VectJoint my_joints) {
    int ret = quadariaPINVOKE.Model_add__SWIG_10(swigCPtr, VectJoint.getCPtr(my_joints));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int add(Joint my_joints) {
    return quadariaPINVOKE.Model_add__SWIG_11(swigCPtr, Joint.getCPtr(my_joints));
  }

  public double characteristicLength() {
    return quadariaPINVOKE.Model_characteristicLength(swigCPtr);
  }

  public bool displacementsReady() {
    return quadariaPINVOKE.Model_displacementsReady__SWIG_1(swigCPtr);
  }

  public bool memberForcesReady() {
    return quadariaPINVOKE.Model_memberForcesReady(swigCPtr);
  }

  public int numberOfNodes() {
    return quadariaPINVOKE.Model_numberOfNodes(swigCPtr);
  }

  /// <summary>
  /// Both node accessors return non-owning wrappers with no null check; each goes through a
  /// different native entry.
  /// </summary>
  public Node const_node(int ind) {
    return new Node(quadariaPINVOKE.Model_const_node(swigCPtr, ind), false);
  }

  public Node node(int ind) {
    return new Node(quadariaPINVOKE.Model_node(swigCPtr, ind), false);
  }

  /// <summary>
  /// The returned vector wrapper does not own its native vector, so disposing it leaves the model's
  /// data untouched.
  /// </summary>
  public VectNode Nodes() {
    return new VectNode(quadariaPINVOKE.Model_Nodes(swigCPtr), false);
  }

  public int numberOfElements() {
    return quadariaPINVOKE.Model_numberOfElements(swigCPtr);
  }

  public Element element(int ind) {
    return new Element(quadariaPINVOKE.Model_element(swigCPtr, ind), false);
  }

  public Element const_element(int ind) {
    return new Element(quadariaPINVOKE.Model_const_element(swigCPtr, ind), false);
  }

  public VectElem elements() {
    return new VectElem(quadariaPINVOKE.Model_elements(swigCPtr), false);
  }

  public int numberOfEccentricities() {
    return quadariaPINVOKE.Model_numberOfEccentricities(swigCPtr);
  }

  public Eccentricity eccentricity(int ind) {
    return new Eccentricity(quadariaPINVOKE.Model_eccentricity(swigCPtr, ind), false);
  }

  public SWIGTYPE_p_std__vectorT_Eccentricity_p_t eccentricities() {
    return new SWIGTYPE_p_std__vectorT_Eccentricity_p_t(quadariaPINVOKE.Model_eccentricities(swigCPtr), false);
  }

  public int numberOfBoundaryConditions() {
    return quadariaPINVOKE.Model_numberOfBoundaryConditions(swigCPtr);
  }

  public BoundaryCondition boundaryCondition(int ind) {
    return new BoundaryCondition(quadariaPINVOKE.Model_boundaryCondition(swigCPtr, ind), false);
  }

  public SWIGTYPE_p_std__vectorT_BoundaryCondition_p_t boundaryConditions() {
    return new SWIGTYPE_p_std__vectorT_BoundaryCondition_p_t(quadariaPINVOKE.Model_boundaryConditions(swigCPtr), false);
  }

  public SWIGTYPE_p_VecConstraints constraints() {
    return new SWIGTYPE_p_VecConstraints(quadariaPINVOKE.Model_constraints(swigCPtr), false);
  }

  public int numberOfCroSecs() {
    return quadariaPINVOKE.Model_numberOfCroSecs(swigCPtr);
  }

  public ElementCroSec elemCroSec(int ind) {
    return new ElementCroSec(quadariaPINVOKE.Model_elemCroSec(swigCPtr, ind), false);
  }

  public VectCroSec elemCroSecs() {
    return new VectCroSec(quadariaPINVOKE.Model_elemCroSecs(swigCPtr), false);
  }

  public int numberOfMaterials() {
    return quadariaPINVOKE.Model_numberOfMaterials(swigCPtr);
  }

  public Material material(int ind) {
    return new Material(quadariaPINVOKE.Model_material(swigCPtr, ind), false);
  }

  public VectMaterial materials() {
    return new VectMaterial(quadariaPINVOKE.Model_materials(swigCPtr), false);
  }

  public int numberOfJoints() {
    return quadariaPINVOKE.Model_numberOfJoints(swigCPtr);
  }

  public VectConstJoint joints() {
    return new VectConstJoint(quadariaPINVOKE.Model_joints(swigCPtr), false);
  }

  public int numberOfTriMeshes() {
    return quadariaPINVOKE.Model_numberOfTriMeshes(swigCPtr);
  }

  public ShellMesh triMesh(int ind) {
    return new ShellMesh(quadariaPINVOKE.Model_triMesh(swigCPtr, ind), false);
  }

  public SWIGTYPE_p_std__vectorT_ShellMesh_p_t triMeshes() {
    return new SWIGTYPE_p_std__vectorT_ShellMesh_p_t(quadariaPINVOKE.Model_triMeshes(swigCPtr), false);
  }

  public int numberOfTriShells() {
    return quadariaPINVOKE.Model_numberOfTriShells(swigCPtr);
  }

  /// <summary>
  /// state and const_state call different native entries and both return non-owning wrappers.
  /// </summary>
  public ModelState state(int ind) {
    return new ModelState(quadariaPINVOKE.Model_state(swigCPtr, ind), false);
  }

  public ModelState const_state(int ind) {
    return new ModelState(quadariaPINVOKE.Model_const_state(swigCPtr, ind), false);
  }

  public ModelStateCollection statesCollection() {
    return new ModelStateCollection(quadariaPINVOKE.Model_statesCollection(swigCPtr), false);
  }

  public ModelStateCollection const_statesCollection() {
    return new ModelStateCollection(quadariaPINVOKE.Model_const_statesCollection(swigCPtr), false);
  }

  /// <summary>
  /// The Vec3d overloads rethrow pending native exceptions; the x, y, z overloads pass plain
  /// doubles and skip that check. lc, when given, is passed through as the load-case number.
  /// </summary>
  public void gravity(Vec3d _gravity, int lc) {
    quadariaPINVOKE.Model_gravity__SWIG_0(swigCPtr, Vec3d.getCPtr(_gravity), lc);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void gravity(Vec3d _gravity) {
    quadariaPINVOKE.Model_gravity__SWIG_1(swigCPtr, Vec3d.getCPtr(_gravity));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void gravity(double x, double y, double z, int lc) {
    quadariaPINVOKE.Model_gravity__SWIG_2(swigCPtr, x, y, z, lc);
  }

  public void gravity(double x, double y, double z) {
    quadariaPINVOKE.Model_gravity__SWIG_3(swigCPtr, x, y, z);
  }

  /// <summary>
  /// With lc the native call receives that load-case number; without it a separate native entry is
  /// used.
  /// </summary>
  public double weight(int lc) {
    return quadariaPINVOKE.Model_weight__SWIG_0(swigCPtr, lc);
  }

  public double weight() {
    return quadariaPINVOKE.Model_weight__SWIG_1(swigCPtr);
  }

  public void remove_gravity() {
    quadariaPINVOKE.Model_remove_gravity(swigCPtr);
  }

  /// <summary>
  /// The mapper overload checks for a pending native exception; the overload without arguments does
  /// not.
  /// </summary>
  public void initState(SWIGTYPE_p_Mapper mapper) {
    quadariaPINVOKE.Model_initState__SWIG_0(swigCPtr, SWIGTYPE_p_Mapper.getCPtr(mapper));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void initState() {
    quadariaPINVOKE.Model_initState__SWIG_1(swigCPtr);
  }

  public void initInitialState(ModelState state) {
    quadariaPINVOKE.Model_initInitialState(swigCPtr, ModelState.getCPtr(state));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Passes another model's pointer and a scale factor to native; the overloads with a
  /// Vec3dProjector also pass its pointer, and the overloads with lc_num pass that number as well.
  /// </summary>
  public void updatePosition(Model model, double factor, int lc_num) {
    quadariaPINVOKE.Model_updatePosition__SWIG_0(swigCPtr, Model.getCPtr(model), factor, lc_num);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void updatePosition(Model model, double factor) {
    quadariaPINVOKE.Model_updatePosition__SWIG_1(swigCPtr, Model.getCPtr(model), factor);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void updatePosition(Model model, double factor, Vec3dProjector projector, int lc_num) {
    quadariaPINVOKE.Model_updatePosition__SWIG_2(swigCPtr, Model.getCPtr(model), factor, Vec3dProjector.getCPtr(projector), lc_num);
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void updatePosition(Model model, double factor, Vec3dProjector projector) {
    quadariaPINVOKE.Model_updatePosition__SWIG_3(swigCPtr, Model.getCPtr(model), factor, Vec3dProjector.getCPtr(projector));
    if (quadariaPINVOKE.SWIGPendingException.Pending) throw quadariaPINVOKE.SWIGPendingException.Retrieve();
  }

  public void updateReactions() {
    quadariaPINVOKE.Model_updateReactions(swigCPtr);
  }

  public double force_to_mass_conversion_factor() {
    return quadariaPINVOKE.Model_force_to_mass_conversion_factor__SWIG_0(swigCPtr);
  }

  /// <summary>
  /// The overload with an argument sends v to native and returns the double native gives back.
  /// </summary>
  public double force_to_mass_conversion_factor(double v) {
    return quadariaPINVOKE.Model_force_to_mass_conversion_factor__SWIG_1(swigCPtr, v);
  }

  public bool loadsActive() {
    return quadariaPINVOKE.Model_loadsActive(swigCPtr);
  }

  public bool loadsDeactivate() {
    return quadariaPINVOKE.Model_loadsDeactivate(swigCPtr);
  }

  public double softKillFactor() {
    return quadariaPINVOKE.Model_softKillFactor__SWIG_0(swigCPtr);
  }

  /// <summary>
  /// The overload with an argument sends v to native and returns the double native gives back.
  /// </summary>
  public double softKillFactor(double v) {
    return quadariaPINVOKE.Model_softKillFactor__SWIG_1(swigCPtr, v);
  }

}

}
