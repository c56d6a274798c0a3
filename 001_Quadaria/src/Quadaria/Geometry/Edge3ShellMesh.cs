/*
 * Holds one edge of a ShellMesh as two vertex indices, plus cached Vector3 copies of their
 * coordinates read through vertex(i).x()/y()/z(). ChangeEdge either rereads coordinates from the
 * mesh or stores given ones, and Opposite returns the reversed edge.
 */
using feb;

namespace Quadaria.Geometry
{
    public class Edge3ShellMesh
    {
        public Edge3ShellMesh(int a, int b, ShellMesh shellMesh)
        {
            A = a;
            B = b;
            _shellMesh = shellMesh;
            VectorA = new Vector3(shellMesh.vertex(a).x(),
              shellMesh.vertex(a).y(), shellMesh.vertex(a).z());
            VectorB = new Vector3(shellMesh.vertex(b).x(),
              shellMesh.vertex(b).y(), shellMesh.vertex(b).z());
        }
        /// <summary>
        /// Used by Opposite, so reversed edges carry no mesh reference; on them only the ChangeEdge
        /// overload with explicit positions applies.
        /// </summary>
        private Edge3ShellMesh() { }
        private readonly ShellMesh _shellMesh;
        public int A
        {
            get;
            private set;
        }
        public int B
        {
            get;
            private set;
        }
        public Vector3 VectorA { get; private set; }
        public Vector3 VectorB { get; private set; }
        public void ChangeEdge(int a, int b)
        {
            A = a;
            B = b;
            VectorA = new Vector3(_shellMesh.vertex(a).x(),
              _shellMesh.vertex(a).y(), _shellMesh.vertex(a).z());
            VectorB = new Vector3(_shellMesh.vertex(b).x(),
              _shellMesh.vertex(b).y(), _shellMesh.vertex(b).z());
        }
        /// <summary>
        /// Positions are stored as passed, without being checked against the mesh.
        /// </summary>
        public void ChangeEdge(int a, int b, Vector3 aPos, Vector3 bPos)
        {
            A = a;
            B = b;
            VectorA = aPos;
            VectorB = bPos;
        }
        public Edge3ShellMesh Opposite()
        {
            return new Edge3ShellMesh()
            { A = B, B = A, VectorA = VectorB, VectorB = VectorA };
        }
    }
}
