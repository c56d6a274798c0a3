/*
 * Wraps raw native pointers in small managed handle classes so that other code in the namespace
 * can pass them across the native boundary with a type attached. Each class stores one HandleRef,
 * set at construction, and exposes it only through its internal static getCPtr, which also maps a
 * null wrapper to a zero pointer. Nothing here reads, frees or checks the memory pointed to, and
 * there are no Dispose methods or finalizers, so the native side keeps ownership and lifetime. All
 * the classes share the same three-member shape, so a change to one usually belongs in all of
 * them.
 */
using System;
using System.Runtime.InteropServices;

namespace feb
{

    /// <summary>
    /// Opaque handle for a native object of the type named in the class; the managed side never
    /// looks inside it and only passes the pointer back and forth.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_BESOElem_p_t {
        /// <summary>
        /// Assigned only by the constructors and never changed afterwards; it is private, so even
        /// derived classes reach the pointer only through getCPtr.
        /// </summary>
        private HandleRef swigCPtr;

        /// <summary>
        /// Internal, so only code in this assembly can turn a raw pointer into a handle. The bool
        /// argument is accepted and ignored, and callers may pass either value. A zero cPtr is
        /// stored as is, with no check.
        /// </summary>
        internal SWIGTYPE_p_std__vectorT_BESOElem_p_t(IntPtr cPtr, bool futureUse) {
            // Passing this as the wrapper ties the handle to the managed object: when the
            // HandleRef is marshalled into a native call, the runtime keeps this object reachable
            // until the call returns.
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// Usable only from derived classes; it gives a handle with no owner and a zero pointer,
        /// which getCPtr then returns unchanged.
        /// </summary>
        protected SWIGTYPE_p_std__vectorT_BESOElem_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        /// <summary>
        /// The one way to read the pointer out of a wrapper, meant to supply the argument for
        /// native calls that take this type.
        /// </summary>
        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_BESOElem_p_t obj) {
            // Example: getCPtr(null) yields a HandleRef whose Handle is IntPtr.Zero, so the native
            // side receives a null pointer instead of the managed side throwing. A wrapper built
            // from IntPtr.Zero gives the same result, so the two cases cannot be told apart here.
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Same shape as the handle class above: the internal constructor stores the pointer, the
    /// protected one stores zero, and getCPtr returns zero for a null reference.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_BoundaryCondition_p_t {
        private HandleRef swigCPtr;

        /// <summary>
        /// Wraps cPtr without copying or taking ownership of what it points to, so whoever created
        /// the native object still has to release it.
        /// </summary>
        internal SWIGTYPE_p_std__vectorT_BoundaryCondition_p_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_BoundaryCondition_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        /// <summary>
        /// HandleRef is a struct, so the caller receives a copy of the stored value and cannot
        /// change the wrapper's own field through it.
        /// </summary>
        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_BoundaryCondition_p_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Two wrappers made from the same pointer are separate managed objects: no equality members
    /// are defined, so reference equality applies.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_CroSecDesign__CSFamilyItem_t {
        private HandleRef swigCPtr;

        /// <summary>
        /// Nothing here keeps the native object alive; this wrapper can outlive it, and getCPtr
        /// will still hand out the old address.
        /// </summary>
        internal SWIGTYPE_p_std__vectorT_CroSecDesign__CSFamilyItem_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_CroSecDesign__CSFamilyItem_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_CroSecDesign__CSFamilyItem_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Another opaque handle with the same constructor pair and null-to-zero rule as the classes
    /// above.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_CroSecDesign__CSOptiElement_p_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_CroSecDesign__CSOptiElement_p_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_CroSecDesign__CSOptiElement_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        /// <summary>
        /// Returns zero both for a null reference and for an instance made by the protected
        /// constructor.
        /// </summary>
        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_CroSecDesign__CSOptiElement_p_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Carries no data beyond the pointer, so anything it refers to has meaning only to the native
    /// code that produced it.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_double_t__const_iterator {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_double_t__const_iterator(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_double_t__const_iterator() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_double_t__const_iterator obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// The class is public and not sealed, but code outside the assembly can only obtain a zero
    /// handle, through a derived class that calls the protected constructor.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_Eccentricity_p_t {
        private HandleRef swigCPtr;

        /// <summary>
        /// As in every class here, futureUse has no effect on what is stored.
        /// </summary>
        internal SWIGTYPE_p_std__vectorT_Eccentricity_p_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_Eccentricity_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_Eccentricity_p_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Opaque handle; it overrides no ToString, so printing an instance shows the type name and not
    /// the address.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_geom__VertexSet_p_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_geom__VertexSet_p_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_geom__VertexSet_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_geom__VertexSet_p_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Same three-member shape; the pointer value is fixed for the wrapper's lifetime because the
    /// field is written only during construction.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_geom__Vertex_p_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_geom__Vertex_p_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_geom__Vertex_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_geom__Vertex_p_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Handle class following the pattern above, with no finalizer or disposal, so collecting the
    /// wrapper releases nothing on the native side.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_LoadCaseHistoryEntry_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_LoadCaseHistoryEntry_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_LoadCaseHistoryEntry_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_LoadCaseHistoryEntry_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Opaque handle with the same null-to-zero rule in getCPtr.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_LoadPoint_p_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_LoadPoint_p_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_LoadPoint_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_LoadPoint_p_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Same three-member shape; the type name is the only thing that distinguishes this handle from
    /// the others.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_Load_p_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_Load_p_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_Load_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_Load_p_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Wrapper for one more native type; no locking is needed for reads because the field is set
    /// only during construction.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_ModelState_p_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_ModelState_p_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_ModelState_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_ModelState_p_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Opaque handle; it exposes no members of the native object, so any access has to go through
    /// native calls that take it as an argument.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_PointCloud3d__Point_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_PointCloud3d__Point_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_PointCloud3d__Point_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_PointCloud3d__Point_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Same three-member shape as the classes above.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_PointState_p_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_PointState_p_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_PointState_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_PointState_p_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Handle with internal creation from a pointer and a protected zero-pointer constructor.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_PolyElement_p_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_PolyElement_p_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_PolyElement_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_PolyElement_p_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Same pattern, written with narrower indentation but identical members and behaviour.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_ReorderHandler__NodeInfo_t {
      private HandleRef swigCPtr;

      internal SWIGTYPE_p_std__vectorT_ReorderHandler__NodeInfo_t(IntPtr cPtr, bool futureUse) {
        swigCPtr = new HandleRef(this, cPtr);
      }

      protected SWIGTYPE_p_std__vectorT_ReorderHandler__NodeInfo_t() {
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }

      /// <summary>
      /// As elsewhere, a null argument produces a fresh HandleRef with no owner instead of an
      /// exception.
      /// </summary>
      internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_ReorderHandler__NodeInfo_t obj) {
        return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }
    }
    
    /// <summary>
    /// Opaque handle following the same rules for construction and pointer retrieval.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_ShellMesh_p_t {
      private HandleRef swigCPtr;

      internal SWIGTYPE_p_std__vectorT_ShellMesh_p_t(IntPtr cPtr, bool futureUse) {
        swigCPtr = new HandleRef(this, cPtr);
      }

      protected SWIGTYPE_p_std__vectorT_ShellMesh_p_t() {
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }

      internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_ShellMesh_p_t obj) {
        return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
      }
    }
    
    /// <summary>
    /// Handle for a native type whose name nests another container name; the managed side still
    /// sees a single pointer and nothing of the nested structure.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_std__vectorT_FlowPathPos_t_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_std__vectorT_FlowPathPos_t_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_std__vectorT_FlowPathPos_t_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_std__vectorT_FlowPathPos_t_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Same three-member shape; the wrapper does not track whether the native object is const or
    /// mutable beyond what its type name says.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_std__vectorT_Joint_const_p_t_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_std__vectorT_Joint_const_p_t_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_std__vectorT_Joint_const_p_t_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_std__vectorT_Joint_const_p_t_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Opaque handle in the same pattern as the classes above.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_Surface3DCroSecLayer_p_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_Surface3DCroSecLayer_p_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_Surface3DCroSecLayer_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_Surface3DCroSecLayer_p_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Same shape; code that receives this type from a native call can only pass it on through
    /// getCPtr.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_Surface3DCroSec_p_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_Surface3DCroSec_p_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_Surface3DCroSec_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_Surface3DCroSec_p_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
    /// <summary>
    /// Handle class like the others: one private HandleRef, two constructors, one static accessor.
    /// </summary>
    public class SWIGTYPE_p_std__vectorT_Truss3DCroSec_p_t {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_std__vectorT_Truss3DCroSec_p_t(IntPtr cPtr, bool futureUse) {
            swigCPtr = new HandleRef(this, cPtr);
        }

        protected SWIGTYPE_p_std__vectorT_Truss3DCroSec_p_t() {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_Truss3DCroSec_p_t obj) {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
    
      /// <summary>
      /// Same pattern at a different indentation; the members and their behaviour match the classes
      /// above.
      /// </summary>
      public class SWIGTYPE_p_std__vectorT_tvmet__VectorT_real_2_t_t {
    private HandleRef swigCPtr;

    /// <summary>
    /// Keeps cPtr together with this wrapper as owner, so a native call that receives the handle
    /// keeps the wrapper alive until it returns.
    /// </summary>
    internal SWIGTYPE_p_std__vectorT_tvmet__VectorT_real_2_t_t(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_std__vectorT_tvmet__VectorT_real_2_t_t() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_tvmet__VectorT_real_2_t_t obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }

  
  /// <summary>
  /// Opaque handle with the same construction rules and null-to-zero mapping.
  /// </summary>
  public class SWIGTYPE_p_std__vectorT_VecIndexes_t {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_std__vectorT_VecIndexes_t(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_std__vectorT_VecIndexes_t() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_VecIndexes_t obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }

  
  /// <summary>
  /// Same three-member shape as the other handle classes.
  /// </summary>
  public class SWIGTYPE_p_std__vectorT_VecReal_t {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_std__vectorT_VecReal_t(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_std__vectorT_VecReal_t() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_VecReal_t obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }

  
  /// <summary>
  /// Handle for the native type in its name; the managed side does not read the value behind the
  /// pointer.
  /// </summary>
  public class SWIGTYPE_p_time_t {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_time_t(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_time_t() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    /// <summary>
    /// A null reference maps to a zero handle, so native code receiving it has to cope with a null
    /// pointer itself.
    /// </summary>
    internal static HandleRef getCPtr(SWIGTYPE_p_time_t obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }

  /// <summary>
  /// Opaque handle following the same pattern; it keeps no copy of whatever the pointer refers to.
  /// </summary>
  public class SWIGTYPE_p_tvmet__VectorT_real_2_t {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_tvmet__VectorT_real_2_t(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_tvmet__VectorT_real_2_t() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_tvmet__VectorT_real_2_t obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }

  /// <summary>
  /// Wrapper whose type name is a plain identifier rather than a container name, yet it behaves
  /// exactly like the other handles.
  /// </summary>
  public class SWIGTYPE_p_VecBoundaryState {
    private HandleRef swigCPtr;

    /// <summary>
    /// No validation is done; a zero or stale pointer is stored as given.
    /// </summary>
    internal SWIGTYPE_p_VecBoundaryState(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_VecBoundaryState() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_VecBoundaryState obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }

  
  /// <summary>
  /// Same three-member shape; only the class name separates this handle from its neighbours.
  /// </summary>
  public class SWIGTYPE_p_VecConstraints {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_VecConstraints(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_VecConstraints() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_VecConstraints obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }

  
  /// <summary>
  /// Distinct from SWIGTYPE_p_std__vectorT_VecIndexes_t above: the two are unrelated managed types,
  /// so one cannot be passed where the other is expected.
  /// </summary>
  public class SWIGTYPE_p_VecIndexes {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_VecIndexes(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_VecIndexes() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_VecIndexes obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }

  
  /// <summary>
  /// Likewise a separate type from SWIGTYPE_p_std__vectorT_VecReal_t, even though both only hold a
  /// pointer.
  /// </summary>
  public class SWIGTYPE_p_VecReal {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_VecReal(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_VecReal() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_VecReal obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }

  
  /// <summary>
  /// Opaque handle in the same pattern; its name ends in a number that the managed side neither
  /// checks nor uses.
  /// </summary>
  public class SWIGTYPE_p_VecReal12 {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_VecReal12(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_VecReal12() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_VecReal12 obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }
  
  /// <summary>
  /// Same three-member shape as SWIGTYPE_p_VecReal12 above, kept as its own type so calls cannot
  /// mix the two.
  /// </summary>
  public class SWIGTYPE_p_VecReal3 {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_VecReal3(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_VecReal3() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_VecReal3 obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }

  
  /// <summary>
  /// Another handle of the same family, with no members beyond the shared pattern.
  /// </summary>
  public class SWIGTYPE_p_VecReal6 {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_VecReal6(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_VecReal6() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    internal static HandleRef getCPtr(SWIGTYPE_p_VecReal6 obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }

  
  /// <summary>
  /// Last handle in the file, with the same constructors and accessor as the rest.
  /// </summary>
  public class SWIGTYPE_p_VecReal8 {
    private HandleRef swigCPtr;

    internal SWIGTYPE_p_VecReal8(IntPtr cPtr, bool futureUse) {
      swigCPtr = new HandleRef(this, cPtr);
    }

    protected SWIGTYPE_p_VecReal8() {
      swigCPtr = new HandleRef(null, IntPtr.Zero);
    }

    /// <summary>
    /// Returns the stored handle unchanged for a live wrapper, or a zero, ownerless handle for
    /// null.
    /// </summary>
    internal static HandleRef getCPtr(SWIGTYPE_p_VecReal8 obj) {
      return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
    }
  }
}
