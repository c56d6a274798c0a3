using System.Collections.Generic;
using System.Linq;

namespace feb.kernel
{
    // Axis aligned bounding box tree over the triangles of meshes, for segment queries.
    public class AABBTree
    {
        private class Box
        {
            public AABox box;
            public Box a, b;
            public int face = -1;
        }

        private readonly List<Triangle3d> tris = new List<Triangle3d>();
        private Box root;

        public void add(Mesh m)
        {
            foreach (VertexSet f in m.faces)
                tris.Add(new Triangle3d(f.vertex(0).Pos, f.vertex(1).Pos, f.vertex(2).Pos));
        }

        public void build() { root = tris.Count == 0 ? null : split(Enumerable.Range(0, tris.Count).ToList()); }

        // Halves the faces at the median of their centroids along the longest side of their box.
        private Box split(List<int> ids)
        {
            AABox box = AABox.of(ids.SelectMany(i => tris[i].v).ToArray());
            if (ids.Count == 1) return new Box { box = box, face = ids[0] };
            Vec3d size = box.max - box.min;
            int ax = size.x >= size.y && size.x >= size.z ? 0 : size.y >= size.z ? 1 : 2;
            ids = ids.OrderBy(i => tris[i].centroid(ax)).ToList();
            int h = ids.Count / 2;
            return new Box { box = box, a = split(ids.GetRange(0, h)), b = split(ids.GetRange(h, ids.Count - h)) };
        }

        // The points where the segment crosses faces, with the indexes of those faces.
        public void intersect(Seg3d s, List<Vec3d> points, List<int> faces)
        {
            var todo = new Stack<Box>();
            if (root != null) todo.Push(root);
            while (todo.Count > 0)
            {
                Box n = todo.Pop();
                if (!s.intersects(n.box)) continue;
                if (n.face < 0) { todo.Push(n.b); todo.Push(n.a); continue; }
                Vec3d x = tris[n.face].intersect(s);
                if (x == null) continue;
                points.Add(x);
                faces.Add(n.face);
            }
        }
    }
}
