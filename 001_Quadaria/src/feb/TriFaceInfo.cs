/*
 * Holds per-face data in a native record: local positions, edge vectors, unit edge vectors, edge
 * lengths and area, which TriFace.addInfo and TriFace.edgeAlphas accept by handle. Each property
 * getter and setter reads or writes the native field directly, so nothing is cached on the managed
 * side. Dispose and the finalizer share the ownership flag, so the native record is deleted at
 * most once.
 */
namespace feb {

using System;
using System.Runtime.InteropServices;

public class TriFaceInfo : IDisposable {
  private HandleRef swigCPtr;
  public bool swigCMemOwn;
  internal TriFaceInfo(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(TriFaceInfo obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~TriFaceInfo() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          quadariaPINVOKE.delete_TriFaceInfo(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  public VectVec3d localPos {
    set {
      quadariaPINVOKE.TriFaceInfo_localPos_set(swigCPtr, VectVec3d.getCPtr(value));
    } 
    get {
      IntPtr cPtr = quadariaPINVOKE.TriFaceInfo_localPos_get(swigCPtr);
      // A zero pointer gives null; otherwise the vector is wrapped with false as the ownership
      // flag, and edgeVec, edgeUnitVec and edgeLength follow the same pattern.
      return (cPtr == IntPtr.Zero) ? null : new VectVec3d(cPtr, false);
    } 
  }

  public VectVec3d edgeVec {
    set {
      quadariaPINVOKE.TriFaceInfo_edgeVec_set(swigCPtr, VectVec3d.getCPtr(value));
    } 
    get {
      IntPtr cPtr = quadariaPINVOKE.TriFaceInfo_edgeVec_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new VectVec3d(cPtr, false);
    } 
  }

  public VectVec3d edgeUnitVec {
    set {
      quadariaPINVOKE.TriFaceInfo_edgeUnitVec_set(swigCPtr, VectVec3d.getCPtr(value));
    } 
    get {
      IntPtr cPtr = quadariaPINVOKE.TriFaceInfo_edgeUnitVec_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new VectVec3d(cPtr, false);
    } 
  }

  public VectReal edgeLength {
    set {
      quadariaPINVOKE.TriFaceInfo_edgeLength_set(swigCPtr, VectReal.getCPtr(value));
    } 
    get {
      IntPtr cPtr = quadariaPINVOKE.TriFaceInfo_edgeLength_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new VectReal(cPtr, false);
    } 
  }

  /// <summary>
  /// area is a plain double copied across the call, unlike the vector members, which are passed and
  /// returned by handle.
  /// </summary>
  public double area {
    set {
      quadariaPINVOKE.TriFaceInfo_area_set(swigCPtr, value);
    } 
    get {
      return quadariaPINVOKE.TriFaceInfo_area_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Creates a new native record with ownership set, so Dispose or the finalizer deletes it.
  /// </summary>
  public TriFaceInfo() : this(quadariaPINVOKE.new_TriFaceInfo(), true) {
  }

}

}
