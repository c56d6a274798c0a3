using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Grasshopper.Kernel.Special;

namespace Quadaria.GHopper.Geometry
{
    /// <summary>
    /// A serializable implementation of a Mesh. The Mesh class is not serializable for some reason.
    /// SerializableMesh can be used as a replacement of Mesh in serializable classes.
    /// </summary>
    [Serializable]
    public class SerializableMesh
    {
        /// <summary>
        /// Only faces and vertices are kept. Normals, colours and texture coordinates of the source
        /// mesh are not carried over.
        /// </summary>
        private List<MeshFace> faces;
        private List<Point3f> vertices;

        /// <summary>
        /// constructor of SerializableMesh, creating from a Rhino mesh
        /// </summary>
        /// <param name="mesh">the mesh to work on</param>
        public SerializableMesh(Mesh mesh)
        {
            // The capacity matches the source counts, so the lists do not regrow. A null mesh
            // throws NullReferenceException.
            this.faces = new List<MeshFace>(mesh.Faces.Count);
            this.faces.AddRange(mesh.Faces);
            this.vertices = new List<Point3f>(mesh.Vertices.Count);
            this.vertices.AddRange(mesh.Vertices);
        }

        /// <summary>
        /// creates a Mesh from this and empties the stored faces and vertices
        /// </summary>
        public Mesh getMesh()
        {
            Mesh m = new Mesh();
            // Vertex order is preserved, so the indices stored in each face still refer to the
            // same vertices.
            m.Faces.AddFaces(faces);
            m.Vertices.AddVertices(vertices);
            // After this a second call returns an empty mesh, so each instance yields its mesh
            // only once.
            faces.Clear();
            vertices.Clear();
            return m;
        }
    }
}
