using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using Quadaria.Utilities;
using feb;

namespace Quadaria.Geometry

{
  /// <summary>
  /// Bm mesh implementation.
  /// The interface is FEB compatible, and needs to stay that way 
  ///     since it is used by the cross section code.
  /// </summary>
  public interface IMesh : IReadonlyMesh, ISerializable
  {
    /// <summary>
    /// Guid and the ISerializable contract identify and persist the mesh, so a duplicate may need a
    /// new Guid.
    /// </summary>
    Guid Guid { get; }
    bool IsValid { get; }
    bool ContainsQuads { get; }
    /// <summary>
    /// Triangle faces use three vertex indices and quad faces use four; every index must already
    /// exist among the Vertices.
    /// </summary>
    bool AddFace(int v1, int v2, int v3);
    bool AddFace(int v1, int v2, int v3, int v4);
    bool AddFace(Face3 face);
    /// <summary>
    /// Returns the index of the new vertex, which AddFace calls then use.
    /// </summary>
    int AddVertex(double x, double y, double z);
    int AddVertex(Point3 vertex);
    void AddVertexColor(Color color);
    /// <summary>
    /// Gives a typical face size for the mesh, for use in sizing tolerances.
    /// </summary>
    double characteristicFaceSize();
    /// <summary>
    /// Removes faces below lim_area and merges duplicate points through point_tree;
    /// cleaned_global_indexes maps the kept vertices to positions in points.
    /// </summary>
    IMesh Cleaned(double lim_area, NKDTreeDupli point_tree, IReadOnlyList<Point3> points, out List<int> cleaned_global_indexes, MessageLogger logger);
    /// <summary>
    /// VertexColors must stay in step with Vertices; clear them before vertices are rebuilt.
    /// </summary>
    void ClearVertexColors();
    /// <summary>
    /// maximumDistance limits the search for the closest point on the mesh.
    /// </summary>
    Point3 ClosestMeshPoint(Point3 testPoint, double maximumDistance);

    /// <summary>
    /// Compute normals for all faces.
    /// </summary>
    /// <returns></returns>
    bool ComputeNormals();
    /// <summary>
    /// Compute normals for all vertices.
    /// </summary>
    void ComputeVertexNormals();
    /// <summary>
    /// Returns the face normal vector scaled to twice the face area, so half its length is the
    /// area.
    /// </summary>
    Vector3 doubleFaceArea(Face3 face);
    /// <summary>
    /// Creates a new BmMesh identical to this one
    /// </summary>
    /// <returns></returns>
    IMesh DuplicateMesh();
    /// <summary>
    /// FEB interface
    /// </summary>
    IReadOnlyList<Vector3> faceAreas(bool parallel = false);
    /// <summary>
    /// A specific face's area.
    /// </summary>
    /// <param name="face_ind"></param>
    /// <returns></returns>
    double faceArea(int face_ind, out Vector3 n);
    /// <summary>
    /// FEB interface
    /// </summary>
    double faceArea(Face3 face, out Vector3 n);
    /// <summary>
    /// Returns center, the average of the face corners
    /// </summary>
    /// <param name="faceInd"></param>
    /// <returns></returns>
    Point3 faceCOG(int faceInd);
    /// <summary>
    /// FEB interface
    /// </summary>
    Vector3 faceNormal(Face3 face);
    /// <summary>
    /// Flip faces, normals, or vertex normals
    /// </summary>
    /// <param name="vertexNormals"></param>
    /// <param name="faceNormals"></param>
    /// <param name="faceOrientation"></param>
    void Flip(bool vertexNormals, bool faceNormals, bool faceOrientation);
    /// <summary>
    /// Edges that only belong to one face.
    /// </summary>
    /// <returns></returns>
    IEnumerable<Edge3> NakedEdges();
    /// <summary>
    /// Returns false when index is out of range, and leaves any existing normals to be recomputed.
    /// </summary>
    bool SetVertex(int index, double x, double y, double z);
    bool SetVertex(int index, Point3 position);
    /// <summary>
    /// Returns a new mesh in which quads are split into triangles, leaving this mesh unchanged.
    /// </summary>
    IMesh Triangulated();
  }

  /// <summary>
  /// A planar mesh in 2D parameter space that reuses Face3 and Edge3 with Point2 vertices.
  /// </summary>
  public interface IMesh2
  {
    IReadOnlyList<Point2> Vertices { get; }
    IReadOnlyList<Face3> Faces { get; }
    bool AddFace(int v1, int v2, int v3);
    int AddVertex(Point2 vertex);
    IEnumerable<Edge3> BoundaryLoop();
    AxisAlignedBoundingBox2 BoundingBox();
    IMesh2 DuplicateMesh();
    HashSet<Edge3> Edges();
    /// <summary>
    /// Splits the edges into interior edges, shared by two faces, and naked edges, which belong to
    /// one face.
    /// </summary>
    void Edges(out List<Edge3> interiorEdges, out List<Edge3> nakedEdges);

    /// <summary>
    /// Returns center of gravity.
    /// </summary>
    /// <param name="faceInd"></param>
    /// <returns></returns>
    Point2 faceCOG(int faceInd);
    HashSet<int> InteriorVerticesIndices();
    bool SetVertex(int index, Point2 position);
    HashSet<int> VertexIndices(List<Edge3> Edges);
  }
}
