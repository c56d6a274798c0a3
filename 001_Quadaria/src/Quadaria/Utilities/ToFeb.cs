/*
 * Extension methods that turn Quadaria orientations, reals, points and vectors into feb wrapper
 * objects. The cMemOwn flag sets swigCMemOwn on the new wrapper; false means the C# wrapper will
 * not free the native object. The overload without the flag keeps the wrapper's default ownership.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using feb;
using Quadaria.Geometry;
using Quadaria.Loads;
using Load = feb.Load;

namespace Quadaria.Utilities {
  public static class ToFeb {

  public static Load.loadOrientation ToFebLoadOrientation(this LoadOrientation loadOrientation) {
    switch (loadOrientation) {
      case LoadOrientation.@global:
        return Load.loadOrientation.@global;
      case LoadOrientation.local:
        return Load.loadOrientation.local;
      case LoadOrientation.proj:
        return Load.loadOrientation.proj;
      default:
        // Any orientation not listed above maps to local.
        return Load.loadOrientation.local;
    }
  }


  public static VectReal Convert(this IEnumerable<double> reals, bool cMemOwn) {
    // The sequence is copied into a list before the native vector is built.
    return new VectReal(reals.ToList()) { swigCMemOwn = cMemOwn };
  }

  public static Vec3d ConvertToFebVec3d(this Point3 point, bool cMemOwn) {
    return new Vec3d(point.X, point.Y, point.Z) { swigCMemOwn = cMemOwn };
  }

  public static Vec3d ConvertToFebVec3d(this Vector3 vector, bool cMemOwn) {
    return new Vec3d(vector.X, vector.Y, vector.Z) { swigCMemOwn = cMemOwn };
  }
  public static Vec3d ConvertToFebVec3d(this Vector3 vector) {
      return new Vec3d(vector.X, vector.Y, vector.Z);
  }


  }
}
