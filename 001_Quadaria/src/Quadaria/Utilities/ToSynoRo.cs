/*
 * Extension methods that copy a feb Vec3d's x, y and z into a Point3 or Vector3.
 */
using System;

using feb;
using Quadaria.Geometry;

namespace Quadaria.Utilities {
  public static class ToSynoRo {

    public static Point3 ToPoint3(this Vec3d vector) {
      return new Point3(vector.x(), vector.y(), vector.z());
    }

    public static Vector3 Convert(this Vec3d vector) {
      return new Vector3(vector.x(), vector.y(), vector.z());
    }
  }
}
