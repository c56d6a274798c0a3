using System;
using System.Collections.Generic;
using feb;
using Quadaria.Geometry;
using Quadaria.Utilities;

namespace Quadaria.Results.ShellSection
{
	/// <summary>
	/// Builds the section cut through the shell mesh, finds the face normals along it, and passes
	/// result extraction on to the strategy.
	/// </summary>
	public class Retriever
	{
		/// <summary>
		///  Information about the allocation points.
		/// </summary>
		private readonly RetrieverInfo _info;

		/// <summary>
		///  A function wrapper, which allows the extraction of results.
		/// </summary>
		private readonly RetrieverStrategy _strategy;

		/// <summary>
		///  feb data element which tells which triangles are along the direction vector.
		/// </summary>
		private AABBTree _aabbTree;

		/// <summary>
		///  Constructor.
		/// </summary>
		/// <param name="strategy">
		///  A functor, which allows specifying the result type.
		/// </param>
		/// <param name="info">
		///   The parameters need for allocation polylines.
		/// </param>
		public Retriever(RetrieverStrategy strategy, RetrieverInfo info)
		{
			_strategy = strategy;
			_info = info;
			_aabbTree = null;
		}

		/// <summary>
		///  This method implements the marching algorithm. It outputs the
		///  intersection polylines of the mesh and the faces crossed by each of them.
		/// </summary>
		public void FindSection(out List<PolyLine3> all_polylines, out List<List<int>> all_crossed_faces)
		{
			// Any missing or zero input leaves both outputs null, so later steps must accept a
			// null section.
			all_polylines = null;
			all_crossed_faces = null;

			if (_info == null)
				return;

			if (_info.InputPolyline == null)
				return;

			if (_info.InputVector.IsNaN)
				return;

			if (_info.MeshGroup == null)
				return;

			if (_info.Tol == 0)
				return;

			if (_info.Delta == 0)
				return;

			// determine whether there is a parallel polylines and the mesh
			CheckForParallelism(_info.InputPolyline, _info.InputVector, _info.Tol);

			// build an AABB tree.
			_aabbTree = BuildAABBTree(_info.MeshGroup);

			// execute the marching algorithm
			ShellSectionMarchingAlgorithms.MarchingAlgorithm(new MarchingInfo(_info, _aabbTree),
				out all_polylines, out all_crossed_faces);
		}

		public List<List<Vector3>> GetNormals(List<List<int>> crossedFaces)
		{
			// If there is no mesh the result is null, but if there are no crossed faces the result
			// is an empty list. Callers can tell the two apart.
			if (_info.MeshGroup == null) // if there is no mesh, there is no normal
				return null;

			List<List<Vector3>> all_normals = new List<List<Vector3>>();

			if (crossedFaces == null)
				return all_normals;

			// determine local coordinate system
			foreach (List<int> inds in crossedFaces)
			{
				List<Vector3> normals = new List<Vector3>();

				// This gives one normal per crossed face, which is one per polyline segment, in
				// segment order.
				foreach (int ind in inds)
				{
					// extract local z axis
					normals.Add(
						_info.MeshGroup.elem(ind).face().coosys().axis(2).Convert());
				}

				all_normals.Add(normals);
			}

			return all_normals;
		}

		/// <summary>
		///  This function returns results of the wrapped function.
		/// </summary>
		/// <param name="subPolylines">
		///  A list of polylines.
		/// </param>
		/// <param name="subCrossedFaces">
		///  A list of tri3-tri which belong to each polyline.
		/// </param>
		/// <returns>
		///  A list of lists. The dimensions correspond to the number of
		///  polylines, segments of polyline and load cases.
		/// </returns>
		public Dictionary<ShellSecResult, List<List<List<double>>>> GetResults(
			List<PolyLine3> subPolylines, List<List<int>> subCrossedFaces)
		{
			return _strategy.GetResults(subPolylines, subCrossedFaces, _info);
		}

		/// <summary>
		///  This function determines whether the polylines are parallel to the
		///  direction of the mesh.
		/// </summary>
		/// <param name="poly">
		///  A polyline.
		/// </param>
		/// <param name="vector">
		///  The direction vector.
		/// </param>
		/// <param name="tol">
		///  A tolerance.
		/// </param>
		private static void CheckForParallelism(PolyLine3 poly, Vector3 vector, double tol)
		{
			for (int j = 0; j < poly.Count - 1; j++)
			{
				double value =
					vector.Unitized * new Vector3(poly[j + 1] - poly[j]).Unitized;

				// can not determine a perpendicular line to another parallel line. 
				if (value > 1.0 - tol | value < -1.0 + tol)
				{
					throw new Exception
						("The direction vector is parallel to a line of the polyline. ");
				}
			}
		}

		/// <summary>
		///  This function builds an AABB tree from the given mesh group.
		/// </summary>
		/// <param name="meshGroup">
		///  The mesh group similar to the results from the fe calculation.
		/// </param>
		/// <returns>
		///  A built AABB tree.
		/// </returns>
		private AABBTree BuildAABBTree(ShellMesh meshGroup)
		{
			// build AABB tree from active surface
			AABBTree result = new AABBTree();
			result.add(meshGroup.mesh());
			result.build();

			return result;
		}
	}
}
