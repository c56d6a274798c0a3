namespace Quadaria.Utilities.AABBTrees {
    public struct Triangle {
        public AABBVertex a, b, c;
        public AABBVertex cen; // centroid

        public Triangle (AABBVertex a, AABBVertex b, AABBVertex c) {
            this.a = a;
            this.b = b;
            this.c = c;
            // cen starts as vertex a, not the mean of the three; the median functions read it as
            // the sort key.
            this.cen = a;
        }

        /// <summary>
        /// Ray-plane intersection followed by an inside test. The returned point carries the plane
        /// hit even when valid is false, except when the ray is parallel to the plane.
        /// </summary>
        public AABBVertex intersect(Ray ray) {
            double ex = b.x - a.x;
            double ey = b.y - a.y;
            double ez = b.z - a.z;
            double fx = c.x - a.x;
            double fy = c.y - a.y;
            double fz = c.z - a.z;

            // "not normalized normal" N:
            double nx = ey * fz - ez * fy;
            double ny = ez * fx - ex * fz;
            double nz = ex * fy - ey * fx;

            // ...similarly compute e:
            double pvx = a.x - ray.origin.x;
            double pvy = a.y - ray.origin.y;
            double pvz = a.z - ray.origin.z;

            AABBVertex p = new AABBVertex(0.0, 0.0, 0.0){ valid = false };

            // Zero when the ray is parallel to the plane of the triangle; the division below would
            // then be by zero.
            double d = dotProd(nx, ny, nz, ray.direction.x, ray.direction.y, ray.direction.z);

            // if triangle plane edge on to ray, fail (only glancing angle intersection)
            if (d == 0) {
                return p;
            }

            // Ray parameter of the plane hit, in units of the direction length: t = N.(a - origin)
            // / N.d.
            double t = dotProd(nx, ny, nz, pvx, pvy, pvz) / d;

            double ix = ray.origin.x + t * ray.direction.x;
            double iy = ray.origin.y + t * ray.direction.y;
            double iz = ray.origin.z + t * ray.direction.z;

            p.x = ix;
            p.y = iy;
            p.z = iz;

            // if the intersection is behind the ray origin, fail
            if (t < 0) {
                return p;
            }

            // vector from a to i
            double vx = ix - a.x;
            double vy = iy - a.y;
            double vz = iz - a.z;

            // compute barycentric coordinates s and t
            double abac = dotProd(fx, fy, fz, ex, ey, ez);
            double vaba = dotProd(vx, vy, vz, ex, ey, ez);
            double vaca = dotProd(vx, vy, vz, fx, fy, fz);

            double acac = dotProd(fx, fy, fz, fx, fy, fz);
            double abab = dotProd(ex, ey, ez, ex, ey, ez);

            // Zero for a degenerate triangle; s and tt then become NaN or infinite, and NaN passes
            // all three checks below.
            double denominator = abac*abac - acac*abab;
            double s = (abac * vaba - abab * vaca)/denominator;
            double tt = (abac * vaca - acac * vaba)/denominator;

            // If the intersection point is inside the triangle 
            // then the ray must have intersected the triangle.
            p.valid = true;
            if (s < 0) {
                p.valid = false;
            }

            if (tt < 0) {
                p.valid = false;
            }

            if (tt + s > 1) {
                p.valid = false;
            }

            return p;
        }

        private double dotProd(double ax, double ay, double az, double bx, double by, double bz) {
            return ax * bx + ay * by + az * bz;
        }
    }
}
