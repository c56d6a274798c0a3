/*
 * Merges the given nodes with the vertices of every mesh into one point set, snapping points
 * closer than limit_dist together, and then turns each mesh into a shell element on that set. The
 * ordered points go into out_points. Each mesh is then triangulated and cleaned against the same
 * tree and point list before it is wrapped in a BuilderShell.
 */
using System.Collections.Generic;
using System.Drawing;
using feb;
using Quadaria.CrossSections;
using Quadaria.Geometry;
using Quadaria.Utilities;

namespace Quadaria.Elements
{
	/// <summary>
	/// converts a mesh model into a shell model
	/// </summary>
    public static class MeshToShell
    {
        public static void solve(
			List<Point3> in_nodes,
			List<Mesh3> in_meshes,
			double limit_dist,
			List<string> in_ids, List<Color> in_colours,
			List<CroSec> in_crosecs, bool in_bending,
			out List<Point3> out_points,
			out List<BuilderShell> out_shells,
			out MessageLogger logger)
		{
			out_shells = new List<BuilderShell>();
			logger = new MessageLogger();

			// Capacity for the tree is the number of nodes plus the vertices of every non-null
			// mesh; for example, 4 nodes and meshes with 3 and 5 vertices give 12.
			int sizePointsApprox = in_nodes.Count;
			for (int i=0; i<in_meshes.Count; i++)
				if (in_meshes[i] != null)
					sizePointsApprox += in_meshes[i].Vertices.Count;

			var pnts1 = new NKDTreeDupli(sizePointsApprox);
			// Given nodes are inserted before any mesh vertex, and their count is passed to order.
			for (int i = 0; i < in_nodes.Count; i++)
			{
				Point3 p = in_nodes[i];
				pnts1.insert(p.X, p.Y, p.Z);
			}

			for (int i = 0; i < in_meshes.Count; i++)
			{
				if (in_meshes[i] == null) continue;
				Mesh3 mesh = in_meshes[i];
				for (int j = 0; j < mesh.Vertices.Count; j++)
				{
					Point3 p = mesh.Vertices[j];
					pnts1.insert(p.X, p.Y, p.Z);
				}
			}
			// order indices according to insertion order
			VectIndexes indices1 = pnts1.order(limit_dist, in_nodes.Count);
			out_points = new List<Point3>(indices1.Count);
			foreach (int i in indices1)
			{
				Vec3d p = pnts1.point(i);
				out_points.Add(new Point3(p.x(), p.y(), p.z()));
			}

			for (int iMesh = 0; iMesh < in_meshes.Count; iMesh++)
			{
				// A null mesh still adds a null entry, so out_shells stays index-aligned with
				// in_meshes and the optional per-mesh lists.
				if (in_meshes[iMesh] == null)
				{
					out_shells.Add(null);
					continue;
				}

				//exclude points that are too close to other points
				double dupDist = pnts1.limitDist() * pnts1.limitDist() * 0.1;

				// Each mesh gets its own logger, so its messages are copied into the main logger
				// under a header naming the mesh index, and only when there are any.
				MessageLogger log = new MessageLogger();
				// Triangulation comes first, then cleaning with dupDist, which is 0.1 times the
				// squared limit distance; a limit distance of 0.01 gives 1e-5.
				IMesh mesh = in_meshes[iMesh].Triangulated().Cleaned(dupDist, pnts1, out_points, out List<int> newInds, log);
				if (log.hasMessage())
				{
					logger.add("mesh with index " + iMesh + ":");
					logger.add(log);
				}

				var shell = new BuilderShell(mesh);
				// The id, colour and cross-section lists may be shorter than in_meshes; shells
				// past their ends keep their default values.
				if (iMesh < in_ids.Count)
					shell.id = in_ids[iMesh];
				out_shells.Add(shell);
				shell.bending_stiff = in_bending;
				if (iMesh < in_colours.Count)
					shell.color = in_colours[iMesh];
				if (iMesh < in_crosecs.Count)
					shell.crosec = in_crosecs[iMesh];
			}
		}
	}
}
