/*
 * Pairs an origin vertex with a direction vertex for box and triangle tests.
 */
namespace Quadaria.Utilities.AABBTrees {
    public struct Ray {
        public AABBVertex origin;
        public AABBVertex direction;

        public Ray (AABBVertex o, AABBVertex dir) {
            origin = o;
            direction = dir;
        }
    }

}
