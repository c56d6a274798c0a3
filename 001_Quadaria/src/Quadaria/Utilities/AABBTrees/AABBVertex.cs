/*
 * A plain 3D point. valid flags usable results, and the three-argument constructor sets it true.
 */
namespace Quadaria.Utilities.AABBTrees {

    public struct AABBVertex {
        public double x, y, z;
        public bool valid;

        public AABBVertex (double x, double y, double z) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.valid = true;
        }
    }

}
