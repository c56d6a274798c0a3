/*
 * Tests whether a ray hits an axis-aligned box using the slab method. It narrows an entry and exit
 * parameter one axis at a time and returns false as soon as two axes' intervals do not overlap.
 * Each node also holds two child links and a triangle list.
 */
using System.Collections.Generic;

namespace Quadaria.Utilities.AABBTrees {
    /// <summary>
    /// Node of an AABB tree with a simple ray intersection test.
    /// </summary>
    public class AABBTreeNode {
        public double lx, ly, lz;   // lower coordinates of bounding box
        public double ux, uy, uz;   // upper coordinates of bounding box
        // children
        public AABBTreeNode left;
        public AABBTreeNode right;
        // triangles
        public List<Triangle> tris;
        
        public AABBTreeNode(double lx, double ly, double lz, double ux, double uy, double uz) {
            this.lx = lx;
            this.ly = ly;
            this.lz = lz;
            this.ux = ux;
            this.uy = uy;
            this.uz = uz;
            this.tris = new List<Triangle>();
        }

        /// <summary>
        /// Parameters are multiples of the direction vector. The final check against 0 and 1
        /// requires overlap with the segment from origin to origin+direction. For example, origin
        /// (0,0,0), direction (2,2,2) and a box spanning 1..3 on each axis give entry 0.5 and exit
        /// 1.5, so the result is true.
        /// </summary>
        public bool intersect(Ray r) {
            double tmin = 0.0, tmax = 1.0;

            // x extents
            double xInDir, xOutDir;
            // For a negative component the near and far bounds swap, so InDir is always the entry
            // parameter.
            if (r.direction.x >= 0) {
                xInDir = (lx - r.origin.x) / r.direction.x;
                xOutDir = (ux - r.origin.x) / r.direction.x;
            } else {
                xInDir = (ux - r.origin.x) / r.direction.x;
                xOutDir = (lx - r.origin.x) / r.direction.x;
            }

            // y extents
            double yInDir, yOutDir;
            if (r.direction.y >= 0) {
                yInDir = (ly - r.origin.y) / r.direction.y;
                yOutDir = (uy - r.origin.y) / r.direction.y;
            }
            else {
                yInDir = (uy - r.origin.y) / r.direction.y;
                yOutDir = (ly - r.origin.y) / r.direction.y;
            }

            // Bail if not intersecting earlier
            if (xInDir > yOutDir || yInDir > xOutDir) {
                return false;
            }

            // Shrinks the interval to the overlap of the x and y slabs before the z test.
            if (yInDir > xInDir) {
                xInDir = yInDir;
            }
            if (yOutDir < xOutDir) {
                xOutDir = yOutDir;
            }

            // z extents
            double zInDir, zOutDir;
            if (r.direction.z >= 0) {
                zInDir = (lz - r.origin.z) / r.direction.z;
                zOutDir = (uz - r.origin.z) / r.direction.z;
            }
            else {
                zInDir = (uz - r.origin.z) / r.direction.z;
                zOutDir = (lz - r.origin.z) / r.direction.z;
            }

            // Bail if not intersecting earlier
            if (xInDir > zOutDir || zInDir > xOutDir) {
                return false;
            }

            if (zInDir > xInDir) {
                xInDir = zInDir;
            }
            if (zOutDir < xOutDir) {
                xOutDir = zOutDir;
            }            

            return ((xInDir < tmax) && (xOutDir > tmin));
        }       
    } // end of class AABBTreeNode 
}
