/*
 * Exposes the kernel's model classes as flat static entry points. Each one takes HandleRef
 * arguments and passes them through O to get feb.kernel objects. It then forwards to the matching
 * constructor, method or field and hands object results back through P. Overloads that differ only
 * by their __SWIG_ suffix fill in omitted arguments: load case count 1, global load orientation, a
 * null moment, a null clone map or history factor 1. Derived types reuse the Load and Joint entry
 * points, so one body serves every subtype. The entry points declare no fields, and every delete_
 * function here goes through Free.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using K = feb.kernel;

namespace feb {

// Entry points of the model area: model, nodes, vertexes, supports, eccentricities, loads, load cases, joints, shell meshes, states, logger.
partial class quadariaPINVOKE {
  /// <summary>
  /// Resolves a clone map handle. The result may be null, and the copy and copy-constructor entry
  /// points pass it on as the map argument unchanged.
  /// </summary>
  static Dictionary<object, object> BMap(HandleRef h) { return O<Dictionary<object, object>>(h); }
  /// <summary>
  /// The clone entry points use this form, so a kernel clone always receives a map: a null result
  /// from BMap is replaced by a fresh one from K.DeepCloneable.newMap(). The copy and constructor
  /// overloads without a map pass null instead.
  /// </summary>
  static Dictionary<object, object> BMapN(HandleRef h) { return BMap(h) ?? K.DeepCloneable.newMap(); }
  /// <summary>
  /// The int is read as the underlying value of K.Load.loadOrientation. Every load and displacement
  /// constructor that takes an orientation converts it here, so callers must use that enum's
  /// numbering.
  /// </summary>
  static K.Load.loadOrientation LO(int o) { return (K.Load.loadOrientation)o; }

  // Model
  public static IntPtr Model_SWIGUpcast(IntPtr p) { return p; }
  /// <summary>
  /// Each delete_ entry point in this class only passes its handle to Free. None of them calls into
  /// the kernel object first.
  /// </summary>
  public static void delete_Model(HandleRef h) { Free(h); }
  /// <summary>
  /// lc_num sets how many load cases the new model is built for. new_Model__SWIG_1 leaves that to
  /// the parameterless kernel constructor.
  /// </summary>
  public static IntPtr new_Model__SWIG_0(int lc_num) { return P(new K.Model(lc_num)); }
  public static IntPtr new_Model__SWIG_1() { return P(new K.Model()); }
  /// <summary>
  /// The argument order is nodes, elements, materials, cross sections, then boundary conditions.
  /// Each null list handle becomes a new empty list of its type, so a model can be built from any
  /// subset, for example nodes and supports only.
  /// </summary>
  public static IntPtr new_Model__SWIG_2(HandleRef n, HandleRef e, HandleRef m, HandleRef c, HandleRef b, int lc_num) { return Call(() => P(new K.Model(O<List<K.Node>>(n) ?? new List<K.Node>(), O<List<K.Element>>(e) ?? new List<K.Element>(), O<List<K.Material>>(m) ?? new List<K.Material>(), O<List<K.ElementCroSec>>(c) ?? new List<K.ElementCroSec>(), O<List<K.BoundaryCondition>>(b) ?? new List<K.BoundaryCondition>(), lc_num))); }
  /// <summary>
  /// Without lc_num the model gets exactly one load case, because 1 is passed on to
  /// new_Model__SWIG_2.
  /// </summary>
  public static IntPtr new_Model__SWIG_3(HandleRef n, HandleRef e, HandleRef m, HandleRef c, HandleRef b) { return new_Model__SWIG_2(n, e, m, c, b, 1); }
  /// <summary>
  /// Copy-constructs from model o and hands the clone map on. new_Model__SWIG_5 does the same with
  /// a null map.
  /// </summary>
  public static IntPtr new_Model__SWIG_4(HandleRef o, HandleRef map) { return Call(() => P(new K.Model(O<K.Model>(o), BMap(map)))); }
  public static IntPtr new_Model__SWIG_5(HandleRef o) { return Call(() => P(new K.Model(O<K.Model>(o), null))); }
  /// <summary>
  /// Copies o into the existing model with no map and returns the target's own handle, so
  /// assignment yields h itself rather than a new object.
  /// </summary>
  public static IntPtr Model_assign(HandleRef h, HandleRef o) { return Call(() => { O<K.Model>(h).copy(O<K.Model>(o), null); return h.Handle; }); }
  /// <summary>
  /// Unlike copy, clone never gets a null map here, because BMapN substitutes a fresh one.
  /// </summary>
  public static IntPtr Model_clone__SWIG_0(HandleRef h, HandleRef map) { return P(O<K.Model>(h).clone(BMapN(map))); }
  public static IntPtr Model_clone__SWIG_1(HandleRef h) { return P(O<K.Model>(h).clone()); }
  /// <summary>
  /// deepclone is a separate kernel method from clone and takes no map argument at all.
  /// </summary>
  public static IntPtr Model_deepclone(HandleRef h) { return P(O<K.Model>(h).deepclone()); }
  public static void Model_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef map) { Call(() => O<K.Model>(h).copy(O<K.Model>(o), BMap(map))); }
  public static void Model_copy__SWIG_1(HandleRef h, HandleRef o) { Call(() => O<K.Model>(h).copy(O<K.Model>(o), null)); }
  public static int Model_lcNum__SWIG_0(HandleRef h) { return O<K.Model>(h).lcNum(); }
  public static int Model_lcNum__SWIG_1(HandleRef h, int n) { return O<K.Model>(h).lcNum(n); }
  public static IntPtr Model_loadCase(HandleRef h, int i) { return P(O<K.Model>(h).loadCase(i)); }
  public static void Model_touch(HandleRef h) { O<K.Model>(h).touch(); }
  /// <summary>
  /// The flag f is passed on to displacementsReady. The other overload calls its parameterless
  /// form.
  /// </summary>
  public static bool Model_displacementsReady__SWIG_0(HandleRef h, bool f) { return O<K.Model>(h).displacementsReady(f); }
  public static bool Model_displacementsReady__SWIG_1(HandleRef h) { return O<K.Model>(h).displacementsReady(); }
  public static bool Model_memberForcesReady(HandleRef h) { return O<K.Model>(h).memberForcesReady(); }
  /// <summary>
  /// The add overloads differ only by the type the handle is read as, and each returns the int from
  /// the model call. Overload 5 goes to addConstraint with the handle read as a plain object.
  /// </summary>
  public static int Model_add__SWIG_0(HandleRef h, HandleRef x) { return O<K.Model>(h).add(O<K.Node>(x)); }
  /// <summary>
  /// The list overloads (1, 3, 10) are wrapped in Call. The single-object overloads are not.
  /// </summary>
  public static int Model_add__SWIG_1(HandleRef h, HandleRef x) { return Call(() => O<K.Model>(h).add(O<List<K.Node>>(x))); }
  public static int Model_add__SWIG_2(HandleRef h, HandleRef x) { return O<K.Model>(h).add(O<K.Element>(x)); }
  public static int Model_add__SWIG_3(HandleRef h, HandleRef x) { return Call(() => O<K.Model>(h).add(O<List<K.Element>>(x))); }
  public static int Model_add__SWIG_4(HandleRef h, HandleRef x) { return O<K.Model>(h).add(O<K.ShellMesh>(x)); }
  public static int Model_add__SWIG_5(HandleRef h, HandleRef x) { return O<K.Model>(h).addConstraint(O<object>(x)); }
  public static int Model_add__SWIG_6(HandleRef h, HandleRef x) { return O<K.Model>(h).add(O<K.ElementCroSec>(x)); }
  public static int Model_add__SWIG_7(HandleRef h, HandleRef x) { return O<K.Model>(h).add(O<K.Material>(x)); }
  public static int Model_add__SWIG_8(HandleRef h, HandleRef x) { return O<K.Model>(h).add(O<K.BoundaryCondition>(x)); }
  public static int Model_add__SWIG_9(HandleRef h, HandleRef x) { return O<K.Model>(h).add(O<K.Eccentricity>(x)); }
  public static int Model_add__SWIG_10(HandleRef h, HandleRef x) { return Call(() => O<K.Model>(h).add(O<List<K.Joint>>(x))); }
  public static int Model_add__SWIG_11(HandleRef h, HandleRef x) { return O<K.Model>(h).add(O<K.Joint>(x)); }
  public static double Model_characteristicLength(HandleRef h) { return O<K.Model>(h).characteristicLength(); }
  /// <summary>
  /// Counts come straight from the model's public lists. An index passed to the matching accessor
  /// is used on that list directly, so it must lie between 0 and Count-1, or the List indexer
  /// throws ArgumentOutOfRangeException.
  /// </summary>
  public static int Model_numberOfNodes(HandleRef h) { return O<K.Model>(h).nodes.Count; }
  /// <summary>
  /// The const and non-const accessors run identical code and return the same list element. Nothing
  /// here stops a caller from changing it through either one.
  /// </summary>
  public static IntPtr Model_const_node(HandleRef h, int i) { return P(O<K.Model>(h).nodes[i]); }
  public static IntPtr Model_node(HandleRef h, int i) { return P(O<K.Model>(h).nodes[i]); }
  /// <summary>
  /// The collection accessors pass the model's own list to P. The ShellMesh index accessors below
  /// build a new List&lt;int&gt; first instead.
  /// </summary>
  public static IntPtr Model_Nodes(HandleRef h) { return P(O<K.Model>(h).nodes); }
  public static int Model_numberOfElements(HandleRef h) { return O<K.Model>(h).elements.Count; }
  public static IntPtr Model_element(HandleRef h, int i) { return P(O<K.Model>(h).elements[i]); }
  public static IntPtr Model_const_element(HandleRef h, int i) { return P(O<K.Model>(h).elements[i]); }
  public static IntPtr Model_elements(HandleRef h) { return P(O<K.Model>(h).elements); }
  public static int Model_numberOfEccentricities(HandleRef h) { return O<K.Model>(h).eccs.Count; }
  public static IntPtr Model_eccentricity(HandleRef h, int i) { return P(O<K.Model>(h).eccs[i]); }
  public static IntPtr Model_eccentricities(HandleRef h) { return P(O<K.Model>(h).eccs); }
  public static int Model_numberOfBoundaryConditions(HandleRef h) { return O<K.Model>(h).bcs.Count; }
  public static IntPtr Model_boundaryCondition(HandleRef h, int i) { return P(O<K.Model>(h).bcs[i]); }
  public static IntPtr Model_boundaryConditions(HandleRef h) { return P(O<K.Model>(h).bcs); }
  /// <summary>
  /// Constraints have only this collection accessor and no count or indexed form. Single
  /// constraints enter through Model_add__SWIG_5.
  /// </summary>
  public static IntPtr Model_constraints(HandleRef h) { return P(O<K.Model>(h).constraints); }
  public static int Model_numberOfCroSecs(HandleRef h) { return O<K.Model>(h).crosecs.Count; }
  public static IntPtr Model_elemCroSec(HandleRef h, int i) { return P(O<K.Model>(h).crosecs[i]); }
  public static IntPtr Model_elemCroSecs(HandleRef h) { return P(O<K.Model>(h).crosecs); }
  public static int Model_numberOfMaterials(HandleRef h) { return O<K.Model>(h).materials.Count; }
  public static IntPtr Model_material(HandleRef h, int i) { return P(O<K.Model>(h).materials[i]); }
  public static IntPtr Model_materials(HandleRef h) { return P(O<K.Model>(h).materials); }
  public static int Model_numberOfJoints(HandleRef h) { return O<K.Model>(h).joints.Count; }
  public static IntPtr Model_joints(HandleRef h) { return P(O<K.Model>(h).joints); }
  /// <summary>
  /// The TriMesh accessors read the model's meshes list. The number of shells comes from
  /// numberOfTriShells, not from a list count.
  /// </summary>
  public static int Model_numberOfTriMeshes(HandleRef h) { return O<K.Model>(h).meshes.Count; }
  public static IntPtr Model_triMesh(HandleRef h, int i) { return P(O<K.Model>(h).meshes[i]); }
  public static IntPtr Model_triMeshes(HandleRef h) { return P(O<K.Model>(h).meshes); }
  public static int Model_numberOfTriShells(HandleRef h) { return O<K.Model>(h).numberOfTriShells(); }
  /// <summary>
  /// FESystem.store writes node results into m.states[lc], so index i here is a load case index.
  /// The state holds load case i's displacements and forces once store has run for it.
  /// </summary>
  public static IntPtr Model_state(HandleRef h, int i) { return P(O<K.Model>(h).states[i]); }
  public static IntPtr Model_const_state(HandleRef h, int i) { return P(O<K.Model>(h).states[i]); }
  public static IntPtr Model_statesCollection(HandleRef h) { return P(O<K.Model>(h).statesCollection()); }
  public static IntPtr Model_const_statesCollection(HandleRef h) { return P(O<K.Model>(h).statesCollection()); }
  /// <summary>
  /// Gravity comes either as a Vec3d handle (overloads 0 and 1) or as components packed into a new
  /// Vec3d (overloads 2 and 3). The overloads without lc call the model's one-argument gravity.
  /// </summary>
  public static void Model_gravity__SWIG_0(HandleRef h, HandleRef g, int lc) { Call(() => O<K.Model>(h).gravity(O<K.Vec3d>(g), lc)); }
  public static void Model_gravity__SWIG_1(HandleRef h, HandleRef g) { Call(() => O<K.Model>(h).gravity(O<K.Vec3d>(g))); }
  public static void Model_gravity__SWIG_2(HandleRef h, double x, double y, double z, int lc) { O<K.Model>(h).gravity(new K.Vec3d(x, y, z), lc); }
  public static void Model_gravity__SWIG_3(HandleRef h, double x, double y, double z) { O<K.Model>(h).gravity(new K.Vec3d(x, y, z)); }
  /// <summary>
  /// The overload without lc calls the model's parameterless weight.
  /// </summary>
  public static double Model_weight__SWIG_0(HandleRef h, int lc) { return O<K.Model>(h).weight(lc); }
  public static double Model_weight__SWIG_1(HandleRef h) { return O<K.Model>(h).weight(); }
  public static void Model_remove_gravity(HandleRef h) { O<K.Model>(h).remove_gravity(); }
  /// <summary>
  /// The mapper is read as a plain object and passed to initState. The other overload passes
  /// nothing.
  /// </summary>
  public static void Model_initState__SWIG_0(HandleRef h, HandleRef mapper) { Call(() => O<K.Model>(h).initState(O<object>(mapper))); }
  public static void Model_initState__SWIG_1(HandleRef h) { O<K.Model>(h).initState(); }
  public static void Model_initInitialState(HandleRef h, HandleRef s) { Call(() => O<K.Model>(h).initInitialState(O<K.ModelState>(s))); }
  /// <summary>
  /// Overload 0 passes a null projector together with lc. Overload 2 passes both a projector and
  /// lc. Overloads 1 and 3 call the kernel forms without lc, 1 also leaving out the projector.
  /// </summary>
  public static void Model_updatePosition__SWIG_0(HandleRef h, HandleRef m, double f, int lc) { Call(() => O<K.Model>(h).updatePosition(O<K.Model>(m), f, null, lc)); }
  public static void Model_updatePosition__SWIG_1(HandleRef h, HandleRef m, double f) { Call(() => O<K.Model>(h).updatePosition(O<K.Model>(m), f)); }
  public static void Model_updatePosition__SWIG_2(HandleRef h, HandleRef m, double f, HandleRef p, int lc) { Call(() => O<K.Model>(h).updatePosition(O<K.Model>(m), f, O<K.Vec3dProjector>(p), lc)); }
  public static void Model_updatePosition__SWIG_3(HandleRef h, HandleRef m, double f, HandleRef p) { Call(() => O<K.Model>(h).updatePosition(O<K.Model>(m), f, O<K.Vec3dProjector>(p))); }
  public static void Model_updateReactions(HandleRef h) { O<K.Model>(h).updateReactions(); }
  /// <summary>
  /// Getter and setter share one name. The setter form also returns a double from the model.
  /// </summary>
  public static double Model_force_to_mass_conversion_factor__SWIG_0(HandleRef h) { return O<K.Model>(h).force_to_mass_conversion_factor(); }
  public static double Model_force_to_mass_conversion_factor__SWIG_1(HandleRef h, double v) { return O<K.Model>(h).force_to_mass_conversion_factor(v); }
  public static bool Model_loadsActive(HandleRef h) { return O<K.Model>(h).loadsActive(); }
  /// <summary>
  /// loadsDeactivate returns a bool like its query counterpart. Separately, FESystem.loads returns
  /// an all-zero force vector whenever the model's loads_active field is false.
  /// </summary>
  public static bool Model_loadsDeactivate(HandleRef h) { return O<K.Model>(h).loadsDeactivate(); }
  /// <summary>
  /// Same getter and setter shape as the force to mass factor. FESystem scales soft-killed elements
  /// by the model's soft_kill_fac in stiffness, loads and lumped mass, rather than dropping them.
  /// </summary>
  public static double Model_softKillFactor__SWIG_0(HandleRef h) { return O<K.Model>(h).softKillFactor(); }
  public static double Model_softKillFactor__SWIG_1(HandleRef h, double v) { return O<K.Model>(h).softKillFactor(v); }

  // Vertex, VertexSet, Node
  public static IntPtr Vertex_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Vertex(HandleRef h) { Free(h); }
  public static IntPtr new_Vertex(double x, double y, double z) { return P(new K.Vertex(x, y, z)); }
  /// <summary>
  /// Coordinates are read from the vertex's Pos one component at a time. Vertex_pos hands over the
  /// Pos object itself to P.
  /// </summary>
  public static double Vertex_x(HandleRef h) { return O<K.Vertex>(h).Pos.x; }
  public static double Vertex_y(HandleRef h) { return O<K.Vertex>(h).Pos.y; }
  public static double Vertex_z(HandleRef h) { return O<K.Vertex>(h).Pos.z; }
  public static IntPtr Vertex_pos(HandleRef h) { return P(O<K.Vertex>(h).Pos); }
  /// <summary>
  /// Upcasts return the pointer unchanged, so a derived object and its base share one handle value.
  /// </summary>
  public static IntPtr VertexSet_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_VertexSet(HandleRef h) { Free(h); }
  /// <summary>
  /// A VertexSet starts empty and is filled one vertex at a time by addVertex.
  /// JointGeneratorLine_addJoints takes one as its first argument.
  /// </summary>
  public static IntPtr new_VertexSet() { return P(new K.VertexSet()); }
  public static void VertexSet_addVertex(HandleRef h, HandleRef v) { O<K.VertexSet>(h).addVertex(O<K.Vertex>(v)); }
  public static int VertexSet_nVertexes(HandleRef h) { return O<K.VertexSet>(h).nVertexes(); }
  public static IntPtr Node_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Node(HandleRef h) { Free(h); }
  /// <summary>
  /// FESystem.loads ignores a node's loads for any lc that is not below the count of its lcs list.
  /// </summary>
  public static IntPtr new_Node(double x, double y, double z, int lc_num) { return P(new K.Node(x, y, z, lc_num)); }
  /// <summary>
  /// The point load is added to the node's load case lc.
  /// </summary>
  public static void Node_add(HandleRef h, HandleRef l, int lc) { O<K.Node>(h).add(O<K.LoadPoint>(l), lc); }
  /// <summary>
  /// FESystem.lumpedMass adds a node's mass field to its three translation dofs only, never to
  /// rotations.
  /// </summary>
  public static void Node_addMass(HandleRef h, double m) { O<K.Node>(h).addMass(m); }
  /// <summary>
  /// FESystem numbers a node's dofs from 6*ind to 6*ind+5 and sizes the system from the model's
  /// node count. ind must therefore match the node's position in the model's list, for example the
  /// third node gets equations 12 to 17.
  /// </summary>
  public static int Node_ind(HandleRef h) { return O<K.Node>(h).ind; }
  /// <summary>
  /// Writes the coordinates into the node's existing pos object through its set method rather than
  /// assigning a new Vec3d.
  /// </summary>
  public static void Node_pos(HandleRef h, HandleRef v) { Call(() => O<K.Node>(h).pos.set(O<K.Vec3d>(v))); }
  public static double Node_distance(HandleRef h, HandleRef o) { return Call(() => O<K.Node>(h).distance(O<K.Node>(o))); }
  public static IntPtr Node_clone(HandleRef h) { return P(O<K.Node>(h).clone()); }
  /// <summary>
  /// FESystem takes a node's dofs in the axes of its cs field, building a 6x6 block from cs.ax, and
  /// uses global axes when cs is null. Loads, supports and support reactions at such a node are
  /// then in those axes.
  /// </summary>
  public static void Node_coosys(HandleRef h, HandleRef c) { O<K.Node>(h).coosys(O<K.CooSys>(c)); }
  /// <summary>
  /// The factor list is read as List&lt;double&gt; and passed with the model to rotation, and the
  /// result goes back through P.
  /// </summary>
  public static IntPtr Node_rotation(HandleRef h, HandleRef m, HandleRef f) { return Call(() => P(O<K.Node>(h).rotation(O<K.Model>(m), O<List<double>>(f)))); }

  // NodeState, BoundaryCondition, Eccentricity
  public static void delete_NodeState(HandleRef h) { Free(h); }
  /// <summary>
  /// The translation and rotation halves of a node state's global displacement. FESystem.store
  /// fills disp with toGlobal of the solution and, when quaternions are given, overwrites entries 3
  /// to 5 with their rotation vectors.
  /// </summary>
  public static IntPtr NodeState_disp_trans_global(HandleRef h) { return P(O<K.NodeState>(h).disp_trans_global()); }
  public static IntPtr NodeState_disp_rotat_global(HandleRef h) { return P(O<K.NodeState>(h).disp_rotat_global()); }
  public static void delete_BoundaryCondition(HandleRef h) { Free(h); }
  /// <summary>
  /// type is the int value of BoundaryCondition.BCType. FESystem.supports uses only active
  /// conditions with dof below 6, keying the prescribed val by 6*node_ind+dof, so a later condition
  /// on the same dof replaces an earlier one.
  /// </summary>
  public static IntPtr new_BoundaryCondition(int node_ind, int dof, int type, double val, int lc) { return P(new K.BoundaryCondition(node_ind, dof, (K.BoundaryCondition.BCType)type, val, lc)); }
  public static bool BoundaryCondition_isActive(HandleRef h) { return O<K.BoundaryCondition>(h).isActive(); }
  /// <summary>
  /// Reads the reaction of load case lc. FESystem.store records it through the two-argument form as
  /// the internal minus the external force at the supported dof, in the node's dof axes.
  /// </summary>
  public static double BoundaryCondition_reaction(HandleRef h, int lc) { return O<K.BoundaryCondition>(h).reaction(lc); }
  public static void delete_Eccentricity(HandleRef h) { Free(h); }
  /// <summary>
  /// Takes a local and a global offset vector, both read as Vec3d handles.
  /// </summary>
  public static IntPtr new_Eccentricity(HandleRef loc, HandleRef glo) { return Call(() => P(new K.Eccentricity(O<K.Vec3d>(loc), O<K.Vec3d>(glo)))); }

  // ShellMesh
  public static void delete_ShellMesh(HandleRef h) { Free(h); }
  public static IntPtr new_ShellMesh() { return P(new K.ShellMesh()); }
  /// <summary>
  /// A mesh grows either by one TriElement or by all of another mesh. finalizeConstruction is a
  /// separate call.
  /// </summary>
  public static void ShellMesh_add__SWIG_0(HandleRef h, HandleRef e) { O<K.ShellMesh>(h).add(O<K.TriElement>(e)); }
  public static void ShellMesh_add__SWIG_1(HandleRef h, HandleRef m) { O<K.ShellMesh>(h).add(O<K.ShellMesh>(m)); }
  public static void ShellMesh_finalizeConstruction(HandleRef h) { O<K.ShellMesh>(h).finalizeConstruction(); }
  public static IntPtr ShellMesh_elem(HandleRef h, int i) { return P(O<K.ShellMesh>(h).elem(i)); }
  public static int ShellMesh_numberOfElems(HandleRef h) { return O<K.ShellMesh>(h).numberOfElems(); }
  /// <summary>
  /// The flag goes to the mesh's softKilled.
  /// </summary>
  public static void ShellMesh_softKilled(HandleRef h, bool f) { O<K.ShellMesh>(h).softKilled(f); }
  public static IntPtr ShellMesh_mesh(HandleRef h) { return P(O<K.ShellMesh>(h).mesh()); }
  public static int ShellMesh_numberOfVertexes(HandleRef h) { return O<K.ShellMesh>(h).numberOfVertexes(); }
  public static IntPtr ShellMesh_vertex(HandleRef h, int i) { return P(O<K.ShellMesh>(h).vertex(i)); }
  public static int ShellMesh_meshInd(HandleRef h, int node_ind) { return O<K.ShellMesh>(h).meshInd(node_ind); }
  /// <summary>
  /// The three topology queries copy the mesh's result into a new List&lt;int&gt; before P, so the
  /// list handed out is separate from the sequence the mesh returned.
  /// </summary>
  public static IntPtr ShellMesh_vertexIndexesOfFace(HandleRef h, int f) { return P(new List<int>(O<K.ShellMesh>(h).vertexIndexesOfFace(f))); }
  public static IntPtr ShellMesh_facesOfVertex(HandleRef h, int v) { return P(new List<int>(O<K.ShellMesh>(h).facesOfVertex(v))); }
  public static IntPtr ShellMesh_facesOfEdge(HandleRef h, int a, int b) { return P(new List<int>(O<K.ShellMesh>(h).facesOfEdge(a, b))); }

  // Load
  public static IntPtr Load_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Load(HandleRef h) { Free(h); }
  /// <summary>
  /// Every Load subtype's clone entry points forward to these two, so cloning goes through
  /// K.Load.clone whatever the subtype.
  /// </summary>
  public static IntPtr Load_clone__SWIG_0(HandleRef h, HandleRef map) { return P(O<K.Load>(h).clone(BMapN(map))); }
  public static IntPtr Load_clone__SWIG_1(HandleRef h) { return P(O<K.Load>(h).clone()); }
  public static void Load_update(HandleRef h, HandleRef c) { O<K.Load>(h).update(O<K.CooSys>(c)); }
  /// <summary>
  /// Copies o into h and returns h's own handle. The assign entry points of all Load subtypes use
  /// it, and LCopy does the same without the return value.
  /// </summary>
  static IntPtr LAssign(HandleRef h, HandleRef o) { return Call(() => { O<K.Load>(h).copy(O<K.Load>(o)); return h.Handle; }); }
  static void LCopy(HandleRef h, HandleRef o) { Call(() => O<K.Load>(h).copy(O<K.Load>(o))); }

  // LoadPoint
  public static IntPtr LoadPoint_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_LoadPoint(HandleRef h) { Free(h); }
  /// <summary>
  /// Without an orientation (overloads 2 and 4) the load is global. Without a moment (overloads 3
  /// and 4) a null moment vector is passed.
  /// </summary>
  public static IntPtr new_LoadPoint__SWIG_1(HandleRef f, HandleRef m, int o) { return Call(() => P(new K.LoadPoint(O<K.Vec3d>(f), O<K.Vec3d>(m), LO(o)))); }
  public static IntPtr new_LoadPoint__SWIG_2(HandleRef f, HandleRef m) { return Call(() => P(new K.LoadPoint(O<K.Vec3d>(f), O<K.Vec3d>(m), K.Load.loadOrientation.global))); }
  public static IntPtr new_LoadPoint__SWIG_3(HandleRef f, int o) { return Call(() => P(new K.LoadPoint(O<K.Vec3d>(f), null, LO(o)))); }
  public static IntPtr new_LoadPoint__SWIG_4(HandleRef f) { return Call(() => P(new K.LoadPoint(O<K.Vec3d>(f), null, K.Load.loadOrientation.global))); }
  public static IntPtr new_LoadPoint__SWIG_5(HandleRef o) { return Call(() => P(new K.LoadPoint(O<K.LoadPoint>(o)))); }
  public static IntPtr LoadPoint_assign(HandleRef h, HandleRef o) { return LAssign(h, o); }
  public static IntPtr LoadPoint_clone__SWIG_0(HandleRef h, HandleRef map) { return Load_clone__SWIG_0(h, map); }
  public static IntPtr LoadPoint_clone__SWIG_1(HandleRef h) { return Load_clone__SWIG_1(h); }
  public static void LoadPoint_copy(HandleRef h, HandleRef o) { LCopy(h, o); }
  /// <summary>
  /// The transformation arrives either as a double[,] matrix handle or as a CooSys.
  /// </summary>
  public static void LoadPoint_update__SWIG_0(HandleRef h, HandleRef t) { Call(() => O<K.LoadPoint>(h).update(O<double[,]>(t))); }
  public static void LoadPoint_update__SWIG_1(HandleRef h, HandleRef c) { O<K.LoadPoint>(h).update(O<K.CooSys>(c)); }
  /// <summary>
  /// The L_global entry point reads the field L.
  /// </summary>
  public static IntPtr LoadPoint_L_global(HandleRef h) { return P(O<K.LoadPoint>(h).L); }
  public static IntPtr LoadPoint_globalLoad(HandleRef h, HandleRef c) { return Call(() => P(O<K.LoadPoint>(h).globalLoad(O<K.CooSys>(c)))); }

  // LoadOnLine, LoadUniformlyDistributed, LoadTranslational/RotationalPoint/Line
  public static IntPtr LoadOnLine_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_LoadOnLine(HandleRef h) { Free(h); }
  /// <summary>
  /// pos is the load's position along the line, read through LoadOnLine.
  /// </summary>
  public static double LoadOnLine_pos(HandleRef h) { return O<K.LoadOnLine>(h).pos(); }
  public static IntPtr LoadUniformlyDistributed_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_LoadUniformlyDistributed(HandleRef h) { Free(h); }
  public static IntPtr new_LoadUniformlyDistributed__SWIG_1(HandleRef q, int o) { return Call(() => P(new K.LoadUniformlyDistributed(O<K.Vec3d>(q), LO(o)))); }
  public static IntPtr new_LoadUniformlyDistributed__SWIG_2(HandleRef o) { return Call(() => P(new K.LoadUniformlyDistributed(O<K.LoadUniformlyDistributed>(o)))); }
  public static IntPtr LoadUniformlyDistributed_assign(HandleRef h, HandleRef o) { return LAssign(h, o); }
  public static IntPtr LoadUniformlyDistributed_clone__SWIG_0(HandleRef h, HandleRef map) { return Load_clone__SWIG_0(h, map); }
  public static IntPtr LoadUniformlyDistributed_clone__SWIG_1(HandleRef h) { return Load_clone__SWIG_1(h); }
  public static void LoadUniformlyDistributed_copy(HandleRef h, HandleRef o) { LCopy(h, o); }
  public static void LoadUniformlyDistributed_update(HandleRef h, HandleRef c) { O<K.LoadUniformlyDistributed>(h).update(O<K.CooSys>(c)); }
  /// <summary>
  /// Returns the load's local components for the given coordinate system, wrapped through P.
  /// </summary>
  public static IntPtr LoadUniformlyDistributed_q_local(HandleRef h, HandleRef c) { return Call(() => P(O<K.LoadUniformlyDistributed>(h).q_local(O<K.CooSys>(c)))); }
  public static IntPtr LoadTranslationalPoint_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_LoadTranslationalPoint(HandleRef h) { Free(h); }
  /// <summary>
  /// q is the load vector, o its orientation and pos its place along the element.
  /// </summary>
  public static IntPtr new_LoadTranslationalPoint__SWIG_1(HandleRef q, int o, double pos) { return Call(() => P(new K.LoadTranslationalPoint(O<K.Vec3d>(q), LO(o), pos))); }
  public static IntPtr new_LoadTranslationalPoint__SWIG_2(HandleRef o) { return Call(() => P(new K.LoadTranslationalPoint(O<K.LoadTranslationalPoint>(o)))); }
  public static IntPtr LoadTranslationalPoint_assign(HandleRef h, HandleRef o) { return LAssign(h, o); }
  public static IntPtr LoadTranslationalPoint_clone__SWIG_0(HandleRef h, HandleRef map) { return Load_clone__SWIG_0(h, map); }
  public static IntPtr LoadTranslationalPoint_clone__SWIG_1(HandleRef h) { return Load_clone__SWIG_1(h); }
  public static void LoadTranslationalPoint_copy(HandleRef h, HandleRef o) { LCopy(h, o); }
  /// <summary>
  /// The point and line pos accessors reach pos() through the base type K.LoadOnLine, the same call
  /// LoadOnLine_pos makes.
  /// </summary>
  public static double LoadTranslationalPoint_pos(HandleRef h) { return O<K.LoadOnLine>(h).pos(); }
  public static IntPtr LoadRotationalPoint_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_LoadRotationalPoint(HandleRef h) { Free(h); }
  public static IntPtr new_LoadRotationalPoint__SWIG_1(HandleRef q, int o, double pos) { return Call(() => P(new K.LoadRotationalPoint(O<K.Vec3d>(q), LO(o), pos))); }
  public static IntPtr new_LoadRotationalPoint__SWIG_2(HandleRef o) { return Call(() => P(new K.LoadRotationalPoint(O<K.LoadRotationalPoint>(o)))); }
  public static IntPtr LoadRotationalPoint_assign(HandleRef h, HandleRef o) { return LAssign(h, o); }
  public static IntPtr LoadRotationalPoint_clone__SWIG_0(HandleRef h, HandleRef map) { return Load_clone__SWIG_0(h, map); }
  public static IntPtr LoadRotationalPoint_clone__SWIG_1(HandleRef h) { return Load_clone__SWIG_1(h); }
  public static IntPtr LoadTranslationalLine_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_LoadTranslationalLine(HandleRef h) { Free(h); }
  /// <summary>
  /// v is a list of values read as List&lt;double&gt; that goes with the load vector q.
  /// </summary>
  public static IntPtr new_LoadTranslationalLine__SWIG_1(HandleRef q, HandleRef v, int o, double pos) { return Call(() => P(new K.LoadTranslationalLine(O<K.Vec3d>(q), O<List<double>>(v), LO(o), pos))); }
  public static IntPtr new_LoadTranslationalLine__SWIG_2(HandleRef o) { return Call(() => P(new K.LoadTranslationalLine(O<K.LoadTranslationalLine>(o)))); }
  public static IntPtr LoadTranslationalLine_assign(HandleRef h, HandleRef o) { return LAssign(h, o); }
  public static IntPtr LoadTranslationalLine_clone__SWIG_0(HandleRef h, HandleRef map) { return Load_clone__SWIG_0(h, map); }
  public static IntPtr LoadTranslationalLine_clone__SWIG_1(HandleRef h) { return Load_clone__SWIG_1(h); }
  public static void LoadTranslationalLine_copy(HandleRef h, HandleRef o) { LCopy(h, o); }
  public static double LoadTranslationalLine_pos(HandleRef h) { return O<K.LoadOnLine>(h).pos(); }
  /// <summary>
  /// vals is copied into a new List&lt;double&gt; before P.
  /// </summary>
  public static IntPtr LoadTranslationalLine_vals(HandleRef h) { return P(new List<double>(O<K.LoadTranslationalLine>(h).vals)); }
  public static IntPtr LoadRotationalLine_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_LoadRotationalLine(HandleRef h) { Free(h); }
  public static IntPtr new_LoadRotationalLine__SWIG_1(HandleRef q, HandleRef v, int o, double pos) { return Call(() => P(new K.LoadRotationalLine(O<K.Vec3d>(q), O<List<double>>(v), LO(o), pos))); }
  public static IntPtr new_LoadRotationalLine__SWIG_2(HandleRef o) { return Call(() => P(new K.LoadRotationalLine(O<K.LoadRotationalLine>(o)))); }
  public static IntPtr LoadRotationalLine_assign(HandleRef h, HandleRef o) { return LAssign(h, o); }
  public static IntPtr LoadRotationalLine_clone__SWIG_0(HandleRef h, HandleRef map) { return Load_clone__SWIG_0(h, map); }
  public static IntPtr LoadRotationalLine_clone__SWIG_1(HandleRef h) { return Load_clone__SWIG_1(h); }
  public static void LoadRotationalLine_copy(HandleRef h, HandleRef o) { LCopy(h, o); }

  // GeometricImperfection, InitialStrain, DispTranslational/RotationalPoint
  public static IntPtr GeometricImperfection_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_GeometricImperfection(HandleRef h) { Free(h); }
  /// <summary>
  /// Both imperfection parts, psi0 and kappa0, are vectors.
  /// </summary>
  public static IntPtr new_GeometricImperfection(HandleRef psi0, HandleRef kappa0) { return Call(() => P(new K.GeometricImperfection(O<K.Vec3d>(psi0), O<K.Vec3d>(kappa0)))); }
  public static IntPtr InitialStrain_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_InitialStrain(HandleRef h) { Free(h); }
  /// <summary>
  /// eps0 comes either as a vector or as a single double.
  /// </summary>
  public static IntPtr new_InitialStrain__SWIG_0(HandleRef eps0, HandleRef kappa0) { return Call(() => P(new K.InitialStrain(O<K.Vec3d>(eps0), O<K.Vec3d>(kappa0)))); }
  public static IntPtr new_InitialStrain__SWIG_1(double eps0, HandleRef kappa0) { return Call(() => P(new K.InitialStrain(eps0, O<K.Vec3d>(kappa0)))); }
  public static IntPtr DispTranslationalPoint_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_DispTranslationalPoint(HandleRef h) { Free(h); }
  /// <summary>
  /// A prescribed displacement at a point: d is the vector, o the orientation and pos the place
  /// along the element.
  /// </summary>
  public static IntPtr new_DispTranslationalPoint(HandleRef d, int o, double pos) { return Call(() => P(new K.DispTranslationalPoint(O<K.Vec3d>(d), LO(o), pos))); }
  public static IntPtr DispRotationalPoint_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_DispRotationalPoint(HandleRef h) { Free(h); }
  public static IntPtr new_DispRotationalPoint(HandleRef d, int o, double pos) { return Call(() => P(new K.DispRotationalPoint(O<K.Vec3d>(d), LO(o), pos))); }

  // LoadCaseNode, LoadCaseElement, LoadCaseModel, LoadCaseHistoryEntry
  public static IntPtr LoadCaseNode_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_LoadCaseNode(HandleRef h) { Free(h); }
  public static IntPtr new_LoadCaseNode__SWIG_0() { return P(new K.LoadCaseNode()); }
  public static IntPtr new_LoadCaseNode__SWIG_1(HandleRef o) { return Call(() => P(new K.LoadCaseNode(O<K.LoadCaseNode>(o)))); }
  /// <summary>
  /// Copies o into h and returns h's own handle. LoadCaseElement and LoadCaseModel assign in the
  /// same way.
  /// </summary>
  public static IntPtr LoadCaseNode_assign(HandleRef h, HandleRef o) { return Call(() => { O<K.LoadCaseNode>(h).copy(O<K.LoadCaseNode>(o)); return h.Handle; }); }
  public static IntPtr LoadCaseNode_clone__SWIG_0(HandleRef h, HandleRef map) { return P(O<K.LoadCaseNode>(h).clone(BMapN(map))); }
  public static IntPtr LoadCaseNode_clone__SWIG_1(HandleRef h) { return P(O<K.LoadCaseNode>(h).clone()); }
  public static void LoadCaseNode_copy(HandleRef h, HandleRef o) { Call(() => O<K.LoadCaseNode>(h).copy(O<K.LoadCaseNode>(o))); }
  /// <summary>
  /// The transformation is a double[,] matrix handle, as in LoadPoint_update__SWIG_0.
  /// </summary>
  public static void LoadCaseNode_update(HandleRef h, HandleRef t) { Call(() => O<K.LoadCaseNode>(h).update(O<double[,]>(t))); }
  public static void LoadCaseNode_add(HandleRef h, HandleRef l) { O<K.LoadCaseNode>(h).add(O<K.LoadPoint>(l)); }
  public static IntPtr LoadCaseNode_loads(HandleRef h) { return P(O<K.LoadCaseNode>(h).loads); }
  public static IntPtr LoadCaseNode_load(HandleRef h, int i) { return P(O<K.LoadCaseNode>(h).load(i)); }
  /// <summary>
  /// Without a CooSys the parameterless load_global is used.
  /// </summary>
  public static IntPtr LoadCaseNode_load_global__SWIG_0(HandleRef h) { return P(O<K.LoadCaseNode>(h).load_global()); }
  public static IntPtr LoadCaseNode_load_global__SWIG_1(HandleRef h, HandleRef c) { return Call(() => P(O<K.LoadCaseNode>(h).load_global(O<K.CooSys>(c)))); }
  public static int LoadCaseNode_size(HandleRef h) { return O<K.LoadCaseNode>(h).size(); }
  public static void LoadCaseNode_init(HandleRef h) { O<K.LoadCaseNode>(h).init(); }
  public static IntPtr LoadCaseElement_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_LoadCaseElement(HandleRef h) { Free(h); }
  public static IntPtr new_LoadCaseElement__SWIG_0() { return P(new K.LoadCaseElement()); }
  public static IntPtr new_LoadCaseElement__SWIG_1(HandleRef o) { return Call(() => P(new K.LoadCaseElement(O<K.LoadCaseElement>(o)))); }
  public static IntPtr LoadCaseElement_assign(HandleRef h, HandleRef o) { return Call(() => { O<K.LoadCaseElement>(h).copy(O<K.LoadCaseElement>(o)); return h.Handle; }); }
  public static IntPtr LoadCaseElement_clone__SWIG_0(HandleRef h, HandleRef map) { return P(O<K.LoadCaseElement>(h).clone(BMapN(map))); }
  public static IntPtr LoadCaseElement_clone__SWIG_1(HandleRef h) { return P(O<K.LoadCaseElement>(h).clone()); }
  public static void LoadCaseElement_copy(HandleRef h, HandleRef o) { Call(() => O<K.LoadCaseElement>(h).copy(O<K.LoadCaseElement>(o))); }
  /// <summary>
  /// Takes the model load case, a weight w and the element's coordinate system. Overload 1 passes
  /// only the coordinate system.
  /// </summary>
  public static void LoadCaseElement_update__SWIG_0(HandleRef h, HandleRef m, double w, HandleRef c) { O<K.LoadCaseElement>(h).update(O<K.LoadCaseModel>(m), w, O<K.CooSys>(c)); }
  public static void LoadCaseElement_update__SWIG_1(HandleRef h, HandleRef c) { O<K.LoadCaseElement>(h).update(O<K.CooSys>(c)); }
  public static void LoadCaseElement_add(HandleRef h, HandleRef l) { O<K.LoadCaseElement>(h).add(O<K.Load>(l)); }
  public static IntPtr LoadCaseElement_loads__SWIG_0(HandleRef h) { return P(O<K.LoadCaseElement>(h).loads); }
  public static IntPtr LoadCaseElement_load(HandleRef h, int i) { return P(O<K.LoadCaseElement>(h).load(i)); }
  public static int LoadCaseElement_size(HandleRef h) { return O<K.LoadCaseElement>(h).size(); }
  public static void LoadCaseElement_init(HandleRef h) { O<K.LoadCaseElement>(h).init(); }
  public static IntPtr LoadCaseModel_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_LoadCaseModel(HandleRef h) { Free(h); }
  public static IntPtr new_LoadCaseModel__SWIG_0() { return P(new K.LoadCaseModel()); }
  public static IntPtr new_LoadCaseModel__SWIG_1(HandleRef o) { return Call(() => P(new K.LoadCaseModel(O<K.LoadCaseModel>(o)))); }
  public static IntPtr LoadCaseModel_assign(HandleRef h, HandleRef o) { return Call(() => { O<K.LoadCaseModel>(h).copy(O<K.LoadCaseModel>(o)); return h.Handle; }); }
  public static IntPtr LoadCaseModel_clone__SWIG_0(HandleRef h, HandleRef map) { return P(O<K.LoadCaseModel>(h).clone(BMapN(map))); }
  public static IntPtr LoadCaseModel_clone__SWIG_1(HandleRef h) { return P(O<K.LoadCaseModel>(h).clone()); }
  public static void LoadCaseModel_copy(HandleRef h, HandleRef o) { Call(() => O<K.LoadCaseModel>(h).copy(O<K.LoadCaseModel>(o))); }
  public static IntPtr LoadCaseModel_gravity_global(HandleRef h) { return P(O<K.LoadCaseModel>(h).gravity_global()); }
  public static IntPtr LoadCaseModel_gravity_local(HandleRef h, HandleRef c) { return Call(() => P(O<K.LoadCaseModel>(h).gravity_local(O<K.CooSys>(c)))); }
  /// <summary>
  /// setGravity's return value goes back through P as a handle.
  /// </summary>
  public static IntPtr LoadCaseModel_setGravity(HandleRef h, HandleRef g) { return Call(() => P(O<K.LoadCaseModel>(h).setGravity(O<K.Vec3d>(g)))); }
  /// <summary>
  /// One entry point reads the flag. The other passes a bool to g_isActive and returns what it
  /// returns.
  /// </summary>
  public static bool LoadCaseModel_g_isActive__SWIG_0(HandleRef h) { return O<K.LoadCaseModel>(h).g_isActive(); }
  public static bool LoadCaseModel_g_isActive__SWIG_1(HandleRef h, bool v) { return O<K.LoadCaseModel>(h).g_isActive(v); }
  public static void delete_LoadCaseHistoryEntry(HandleRef h) { Free(h); }
  /// <summary>
  /// lc_ind and lc_fac are read and written directly on the entry's fields, with no kernel method
  /// involved.
  /// </summary>
  public static IntPtr new_LoadCaseHistoryEntry(int lc_ind, double lc_fac) { return P(new K.LoadCaseHistoryEntry(lc_ind, lc_fac)); }
  public static int LoadCaseHistoryEntry_lc_ind_get(HandleRef h) { return O<K.LoadCaseHistoryEntry>(h).lc_ind; }
  public static void LoadCaseHistoryEntry_lc_ind_set(HandleRef h, int v) { O<K.LoadCaseHistoryEntry>(h).lc_ind = v; }
  public static double LoadCaseHistoryEntry_lc_fac_get(HandleRef h) { return O<K.LoadCaseHistoryEntry>(h).lc_fac; }
  public static void LoadCaseHistoryEntry_lc_fac_set(HandleRef h, double v) { O<K.LoadCaseHistoryEntry>(h).lc_fac = v; }

  // Joint, Joint0D, Joint1D, JointDOF, JointGeneratorLine
  public static IntPtr Joint_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Joint(HandleRef h) { Free(h); }
  public static IntPtr Joint_clone__SWIG_0(HandleRef h, HandleRef map) { return P(O<K.Joint>(h).clone(BMapN(map))); }
  public static IntPtr Joint_clone__SWIG_1(HandleRef h) { return P(O<K.Joint>(h).clone()); }
  /// <summary>
  /// FESystem uses only a joint's dofs with dof_ind below 6. Among several with the same dof_ind it
  /// keeps the first, so a duplicate's c has no effect there.
  /// </summary>
  public static int Joint_numberOfDOFs(HandleRef h) { return O<K.Joint>(h).numberOfDOFs(); }
  public static IntPtr Joint_dof(HandleRef h, int i) { return P(O<K.Joint>(h).dof(i)); }
  public static IntPtr Joint_dofs(HandleRef h) { return P(O<K.Joint>(h).dofs()); }
  public static int Joint_ind__SWIG_0(HandleRef h, int i) { return O<K.Joint>(h).ind(i); }
  public static int Joint_ind__SWIG_1(HandleRef h) { return O<K.Joint>(h).ind(); }
  /// <summary>
  /// n is passed to both calls: one counts the applicable dofs, the other reduces the joint to
  /// them.
  /// </summary>
  public static int Joint_n_applicable_dofs(HandleRef h, int n) { return O<K.Joint>(h).n_applicable_dofs(n); }
  public static void Joint_reduce_to_applicable_dofs(HandleRef h, int n) { O<K.Joint>(h).reduce_to_applicable_dofs(n); }
  /// <summary>
  /// FESystem matches a joint to an element node by comparing nodeInd(e) with the node's position
  /// in that element. It does this only for elements that are not ElementStraightLine.
  /// </summary>
  public static int Joint_nodeInd(HandleRef h, HandleRef e) { return Call(() => O<K.Joint>(h).nodeInd(O<K.Element>(e))); }
  /// <summary>
  /// FESystem builds the joint axes from dir(). x lies along it, y is the element centre's offset
  /// from the node with its x part removed, and z is x cross y. For example x=(1,0,0) and offset
  /// (2,3,0) give y=(0,1,0) and z=(0,0,1). A zero-length dir keeps the global axes.
  /// </summary>
  public static IntPtr Joint_dir(HandleRef h) { return P(O<K.Joint>(h).dir()); }
  public static double Joint_opening_angle(HandleRef h) { return O<K.Joint>(h).opening_angle(); }
  /// <summary>
  /// FESystem takes length_eff times each released dof's c as the spring stiffness between the
  /// joint's own equation and the node. For example c=1000 and length 0.5 give 500.
  /// </summary>
  public static double Joint_length_eff(HandleRef h) { return O<K.Joint>(h).length_eff(); }
  public static IntPtr Joint0D_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Joint0D(HandleRef h) { Free(h); }
  public static IntPtr new_Joint0D__SWIG_0(HandleRef v, HandleRef d) { return Call(() => P(new K.Joint0D(O<K.Vertex>(v), O<List<K.JointDOF>>(d)))); }
  public static IntPtr new_Joint0D__SWIG_1(HandleRef d) { return Call(() => P(new K.Joint0D(O<List<K.JointDOF>>(d)))); }
  public static IntPtr new_Joint0D__SWIG_2(HandleRef o, HandleRef map) { return Call(() => P(new K.Joint0D(O<K.Joint0D>(o), BMap(map)))); }
  public static IntPtr new_Joint0D__SWIG_3(HandleRef o) { return Call(() => P(new K.Joint0D(O<K.Joint0D>(o), null))); }
  public static IntPtr Joint0D_assign(HandleRef h, HandleRef o) { return Call(() => { O<K.Joint0D>(h).copy(O<K.Joint0D>(o), null); return h.Handle; }); }
  /// <summary>
  /// Joint0D's clone, dof and geometry entry points forward to the Joint ones, and so does
  /// Joint1D_dir below.
  /// </summary>
  public static IntPtr Joint0D_clone__SWIG_0(HandleRef h, HandleRef map) { return Joint_clone__SWIG_0(h, map); }
  public static IntPtr Joint0D_clone__SWIG_1(HandleRef h) { return Joint_clone__SWIG_1(h); }
  public static void Joint0D_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef map) { Call(() => O<K.Joint0D>(h).copy(O<K.Joint0D>(o), BMap(map))); }
  public static void Joint0D_copy__SWIG_1(HandleRef h, HandleRef o) { Call(() => O<K.Joint0D>(h).copy(O<K.Joint0D>(o), null)); }
  public static int Joint0D_numberOfDOFs(HandleRef h) { return Joint_numberOfDOFs(h); }
  public static IntPtr Joint0D_dof(HandleRef h, int i) { return Joint_dof(h, i); }
  public static IntPtr Joint0D_dofs(HandleRef h) { return Joint_dofs(h); }
  public static int Joint0D_nodeInd(HandleRef h, HandleRef e) { return Joint_nodeInd(h, e); }
  public static int Joint0D_n_applicable_dofs(HandleRef h, int n) { return Joint_n_applicable_dofs(h, n); }
  public static void Joint0D_reduce_to_applicable_dofs(HandleRef h, int n) { Joint_reduce_to_applicable_dofs(h, n); }
  public static IntPtr Joint0D_dir(HandleRef h) { return Joint_dir(h); }
  public static double Joint0D_opening_angle(HandleRef h) { return Joint_opening_angle(h); }
  public static double Joint0D_length_eff(HandleRef h) { return Joint_length_eff(h); }
  /// <summary>
  /// Joint0D_convert and Joint1D_convert both call K.Joint0D.convert, with lists read as Joint0D
  /// and Joint1D elements respectively.
  /// </summary>
  public static IntPtr Joint0D_convert(HandleRef j) { return Call(() => P(K.Joint0D.convert(O<List<K.Joint0D>>(j)))); }
  public static IntPtr Joint1D_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_Joint1D(HandleRef h) { Free(h); }
  /// <summary>
  /// A Joint1D sits at a vertex (overload 0) or a node (overload 1), with its dofs, the two doubles
  /// a and l, and a direction vector.
  /// </summary>
  public static IntPtr new_Joint1D__SWIG_0(HandleRef v, HandleRef d, double a, double l, HandleRef dir) { return Call(() => P(new K.Joint1D(O<K.Vertex>(v), O<List<K.JointDOF>>(d), a, l, O<K.Vec3d>(dir)))); }
  public static IntPtr new_Joint1D__SWIG_1(HandleRef n, HandleRef d, double a, double l, HandleRef dir) { return Call(() => P(new K.Joint1D(O<K.Node>(n), O<List<K.JointDOF>>(d), a, l, O<K.Vec3d>(dir)))); }
  public static IntPtr new_Joint1D__SWIG_2(HandleRef o, HandleRef map) { return Call(() => P(new K.Joint1D(O<K.Joint1D>(o), BMap(map)))); }
  public static IntPtr new_Joint1D__SWIG_3(HandleRef o) { return Call(() => P(new K.Joint1D(O<K.Joint1D>(o), null))); }
  public static IntPtr Joint1D_assign(HandleRef h, HandleRef o) { return Call(() => { O<K.Joint1D>(h).copy(O<K.Joint1D>(o), null); return h.Handle; }); }
  public static IntPtr Joint1D_clone__SWIG_0(HandleRef h, HandleRef map) { return Joint_clone__SWIG_0(h, map); }
  public static IntPtr Joint1D_clone__SWIG_1(HandleRef h) { return Joint_clone__SWIG_1(h); }
  public static void Joint1D_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef map) { Call(() => O<K.Joint1D>(h).copy(O<K.Joint1D>(o), BMap(map))); }
  public static void Joint1D_copy__SWIG_1(HandleRef h, HandleRef o) { Call(() => O<K.Joint1D>(h).copy(O<K.Joint1D>(o), null)); }
  public static IntPtr Joint1D_dir(HandleRef h) { return Joint_dir(h); }
  public static double Joint1D_opening_angle(HandleRef h) { return Joint_opening_angle(h); }
  public static double Joint1D_length_eff(HandleRef h) { return Joint_length_eff(h); }
  public static IntPtr Joint1D_convert(HandleRef j) { return Call(() => P(K.Joint0D.convert(O<List<K.Joint1D>>(j)))); }
  public static void delete_JointDOF(HandleRef h) { Free(h); }
  /// <summary>
  /// Overloads 1 and 2 leave gap, and then c, to the kernel constructor.
  /// </summary>
  public static IntPtr new_JointDOF__SWIG_0(int d, double c, double gap) { return P(new K.JointDOF(d, c, gap)); }
  public static IntPtr new_JointDOF__SWIG_1(int d, double c) { return P(new K.JointDOF(d, c)); }
  public static IntPtr new_JointDOF__SWIG_2(int d) { return P(new K.JointDOF(d)); }
  /// <summary>
  /// FESystem treats a dof_ind of 0 to 5 as a released nodal dof of the joint. A value of 6 or more
  /// keeps that dof out of FESystem's joint slots.
  /// </summary>
  public static int JointDOF_dof_ind_get(HandleRef h) { return O<K.JointDOF>(h).dof_ind; }
  public static void JointDOF_dof_ind_set(HandleRef h, int v) { O<K.JointDOF>(h).dof_ind = v; }
  /// <summary>
  /// c is multiplied by the joint's length_eff in FESystem to give the spring stiffness.
  /// </summary>
  public static double JointDOF_c_get(HandleRef h) { return O<K.JointDOF>(h).c; }
  public static void JointDOF_c_set(HandleRef h, double v) { O<K.JointDOF>(h).c = v; }
  public static void delete_JointGeneratorLine(HandleRef h) { Free(h); }
  public static IntPtr new_JointGeneratorLine(HandleRef m) { return Call(() => P(new K.JointGeneratorLine(O<K.ShellMesh>(m)))); }
  /// <summary>
  /// The vertex set, the dof list and the vectors y and z are handles. The angle-like a is a
  /// double.
  /// </summary>
  public static IntPtr JointGeneratorLine_addJoints(HandleRef h, HandleRef vs, HandleRef d, HandleRef y, HandleRef z, double a) { return Call(() => P(O<K.JointGeneratorLine>(h).addJoints(O<K.VertexSet>(vs), O<List<K.JointDOF>>(d), O<K.Vec3d>(y), O<K.Vec3d>(z), a))); }

  // ModelState, ModelStateCollection, SystemState
  public static IntPtr ModelState_SWIGUpcast(IntPtr p) { return p; }
  public static void delete_ModelState(HandleRef h) { Free(h); }
  public static IntPtr new_ModelState__SWIG_0() { return P(new K.ModelState()); }
  /// <summary>
  /// The mapper is read as a plain object, as in Model_initState__SWIG_0.
  /// </summary>
  public static IntPtr new_ModelState__SWIG_1(HandleRef m, HandleRef mapper) { return Call(() => P(new K.ModelState(O<K.Model>(m), O<object>(mapper)))); }
  public static IntPtr new_ModelState__SWIG_2(HandleRef o, HandleRef map) { return Call(() => P(new K.ModelState(O<K.ModelState>(o), BMap(map)))); }
  public static IntPtr new_ModelState__SWIG_3(HandleRef o) { return Call(() => P(new K.ModelState(O<K.ModelState>(o), null))); }
  /// <summary>
  /// Copies o with no map and returns the target's own handle.
  /// </summary>
  public static IntPtr ModelState_assign(HandleRef h, HandleRef o) { return Call(() => { O<K.ModelState>(h).copy(O<K.ModelState>(o), null); return h.Handle; }); }
  public static IntPtr ModelState_clone__SWIG_0(HandleRef h, HandleRef map) { return P(O<K.ModelState>(h).clone(BMapN(map))); }
  public static IntPtr ModelState_clone__SWIG_1(HandleRef h) { return P(O<K.ModelState>(h).clone()); }
  public static void ModelState_copy__SWIG_0(HandleRef h, HandleRef o, HandleRef map) { Call(() => O<K.ModelState>(h).copy(O<K.ModelState>(o), BMap(map))); }
  public static void ModelState_copy__SWIG_1(HandleRef h, HandleRef o) { Call(() => O<K.ModelState>(h).copy(O<K.ModelState>(o), null)); }
  /// <summary>
  /// FESystem.store writes disp, fint and fext into nodeStates[n] in the order of the model's
  /// nodes, so these states line up with Model_node indexes.
  /// </summary>
  public static IntPtr ModelState_const_nodeStates(HandleRef h) { return P(O<K.ModelState>(h).nodeStates); }
  public static IntPtr ModelState_nodeState(HandleRef h, int i) { return P(O<K.ModelState>(h).nodeState(i)); }
  public static IntPtr ModelState_const_nodeState(HandleRef h, int i) { return P(O<K.ModelState>(h).nodeState(i)); }
  public static IntPtr ModelState_const_elemStates(HandleRef h) { return P(O<K.ModelState>(h).elemStates); }
  public static IntPtr ModelState_elemState(HandleRef h, int i) { return P(O<K.ModelState>(h).elemState(i)); }
  public static IntPtr ModelState_const_elemState(HandleRef h, int i) { return P(O<K.ModelState>(h).elemState(i)); }
  /// <summary>
  /// clearNII empties the state's NII data, and copyNII takes it from another state.
  /// </summary>
  public static void ModelState_clearNII(HandleRef h) { O<K.ModelState>(h).clearNII(); }
  public static void ModelState_copyNII(HandleRef h, HandleRef o) { Call(() => O<K.ModelState>(h).copyNII(O<K.ModelState>(o))); }
  /// <summary>
  /// Hands over the lcHistory list itself. ModelState_clearLoadCaseHistory clears that list
  /// directly, not through a ModelState method.
  /// </summary>
  public static IntPtr ModelState_loadCaseHistory(HandleRef h) { return P(O<K.ModelState>(h).lcHistory); }
  /// <summary>
  /// Without a factor the entry is added with factor 1.
  /// </summary>
  public static void ModelState_addLoadCaseHistoryEntry__SWIG_0(HandleRef h, int lc, double f) { O<K.ModelState>(h).addLoadCaseHistoryEntry(lc, f); }
  public static void ModelState_addLoadCaseHistoryEntry__SWIG_1(HandleRef h, int lc) { O<K.ModelState>(h).addLoadCaseHistoryEntry(lc, 1); }
  public static void ModelState_clearLoadCaseHistory(HandleRef h) { O<K.ModelState>(h).lcHistory.Clear(); }
  public static int ModelState_numberOfElementStates(HandleRef h) { return O<K.ModelState>(h).elemStates.Count; }
  public static int ModelState_numberOfNodeStates(HandleRef h) { return O<K.ModelState>(h).nodeStates.Count; }
  public static void ModelState_init(HandleRef h, HandleRef m) { Call(() => O<K.ModelState>(h).init(O<K.Model>(m))); }
  public static void ModelState_set_BoundaryFextInc(HandleRef h) { O<K.ModelState>(h).set_BoundaryFextInc(); }
  public static void ModelState_clear_BoundaryFextIte_DispNatIte(HandleRef h) { O<K.ModelState>(h).clear_BoundaryFextIte_DispNatIte(); }
  public static void ModelState_incrementElementForces(HandleRef h) { O<K.ModelState>(h).incrementElementForces(); }
  public static void ModelState_clearElemStateIte(HandleRef h) { O<K.ModelState>(h).clearElemStateIte(); }
  public static void ModelState_clearFintFextIteBoundaryStates(HandleRef h) { O<K.ModelState>(h).clearFintFextIteBoundaryStates(); }
  public static void ModelState_clearFintFextNodeStates(HandleRef h) { O<K.ModelState>(h).clearFintFextNodeStates(); }
  public static void ModelState_clearFintIteBoundaryStates(HandleRef h) { O<K.ModelState>(h).clearFintIteBoundaryStates(); }
  public static void ModelState_clearFintIteDispIteBoundaryStates(HandleRef h) { O<K.ModelState>(h).clearFintIteDispIteBoundaryStates(); }
  public static void ModelState_clearFintFextNodal(HandleRef h) { O<K.ModelState>(h).clearFintFextNodal(); }
  public static void delete_ModelStateCollection(HandleRef h) { Free(h); }
  /// <summary>
  /// n is a node index, f a list of factors read as List&lt;double&gt;, and p a projector.
  /// </summary>
  public static double ModelStateCollection_squaredNodalDisplacement(HandleRef h, int n, HandleRef f, HandleRef p) { return Call(() => O<K.ModelStateCollection>(h).squaredNodalDisplacement(n, O<List<double>>(f), O<K.Vec3dProjector>(p))); }
  public static void delete_SystemState(HandleRef h) { Free(h); }
  public static IntPtr new_SystemState() { return P(new K.SystemState()); }
  /// <summary>
  /// The state and disp fields are read and written directly. disp is typed as a plain object.
  /// </summary>
  public static void SystemState_state_set(HandleRef h, HandleRef s) { O<K.SystemState>(h).state = O<K.ModelState>(s); }
  public static IntPtr SystemState_state_get(HandleRef h) { return P(O<K.SystemState>(h).state); }
  public static void SystemState_disp_set(HandleRef h, HandleRef d) { Call(() => O<K.SystemState>(h).disp = O<object>(d)); }
  public static IntPtr SystemState_disp_get(HandleRef h) { return Call(() => P(O<K.SystemState>(h).disp)); }

  // Logger
  public static void Logger_log__SWIG_0(string msg) { Call(() => K.Logger.log(msg)); }
  /// <summary>
  /// Numbers are logged through ToString(), which formats a double with the current culture, for
  /// example with a decimal comma in some locales. Only the string and Vec3d forms go through Call.
  /// </summary>
  public static void Logger_log__SWIG_1(double num) { K.Logger.log(num.ToString()); }
  public static void Logger_log__SWIG_2(int num) { K.Logger.log(num.ToString()); }
  public static void Logger_log__SWIG_4(HandleRef v) { Call(() => K.Logger.log(O<K.Vec3d>(v).ToString())); }
  /// <summary>
  /// Switches logging on or off through the static K.Logger.
  /// </summary>
  public static void Logger_activate() { K.Logger.activate(); }
  public static void Logger_deactivate() { K.Logger.deactivate(); }
  /// <summary>
  /// Counters are kept by name. listCounters and resetCounters act on all of them at once.
  /// </summary>
  public static void Logger_incCounter(string name) { Call(() => K.Logger.incCounter(name)); }
  public static void Logger_listCounters() { K.Logger.listCounters(); }
  public static void Logger_resetCounters() { K.Logger.resetCounters(); }
}
}
