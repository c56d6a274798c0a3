using System;
using System.Collections.Generic;
using System.Linq;
using feb;
using Quadaria.CrossSections;
using Quadaria.Geometry;
using Quadaria.Utilities;

namespace Quadaria.Elements
{
	using System.Drawing;
	

	/// <summary>
	/// Converts a line model into a beam model
	/// </summary>
	public static class LineToBeam
	{
		public static void solve(
			IEnumerable<Point3> in_nodes, IEnumerable<IEnumerable<Line3>> in_lines,
			bool new_nodes, bool remove_dup,
			double limit_dist, IEnumerable<Vector3> in_z_oris,
			IEnumerable<string> in_ids, IEnumerable<Color> in_colors,
			IEnumerable<CroSec> in_crosecs, bool in_bending,
			out List<Point3> out_points, out List<BuilderBeam> out_beams,
			out string info)
		{
			IEnumerable<double> bklLens = null;
			// Passing null buckling lengths leaves every beam without a buckling length estimate,
			// because the expanded list is then shorter than any line index.
			LineToBeam.solve(in_nodes, in_lines, new_nodes, remove_dup, limit_dist,
			  in_z_oris, in_ids, in_colors, in_crosecs, in_bending,
			  bklLens, out out_points, out out_beams, out info);
		}

		public static void solve(
			 IEnumerable<Point3> inNodes,
			 IEnumerable<IEnumerable<Line3>> inLines,
			 bool newNodes, bool removeDup,
			 double limitDist, IEnumerable<Vector3> inZOris,
			 IEnumerable<string> inIds, IEnumerable<Color> inColors,
			 IEnumerable<CroSec> inCrosecs, bool inBending,
			 IEnumerable<double> bklLens,
			 out List<Point3> outPoints, out List<BuilderBeam> outBeams,
			 out string info)
		{
			// Lines from all groups are flattened into one list, so element i of the blown-up
			// attribute lists must match line i in this flat order.
			List<Line3> lines = inLines.SelectMany(i => i).ToList();
			List<Quadaria.Geometry.Vector3> oris = Quadaria.Utilities.Utils.blowUp(inZOris, inLines);
			List<string> ids = Quadaria.Utilities.Utils.blowUp(inIds, inLines);
			List<Color> colors = Quadaria.Utilities.Utils.blowUp(inColors, inLines);
			List<CroSec> crosecs = Quadaria.Utilities.Utils.blowUp(inCrosecs, inLines);
			List<double> bkl = Quadaria.Utilities.Utils.blowUp(bklLens, inLines);
			LineToBeam.solve(inNodes.ToList(), lines, newNodes, removeDup,
				limitDist, oris, ids, colors, crosecs, bkl, inBending,
				out outPoints, out outBeams, out info);
		}


		/// <summary>
		/// Attribute lists may be shorter than in_lines; a beam whose index is past the end of a
		/// list simply keeps its default for that attribute.
		/// </summary>
		public static void solve(
			List<Point3> in_nodes, List<Line3> in_lines, bool new_nodes, bool remove_dup,
			double limit_dist, List<Quadaria.Geometry.Vector3> in_z_oris,
			List<string> in_ids, List<Color> in_colours,
			List<CroSec> in_crosecs, List<double> in_bkl_lens, bool in_bending,
			out List<Point3> out_points, out List<BuilderBeam> out_beams,
			out string info)
		{
			int numDupliBeams = 0;
			int numIdenticalBeams = 0;
			out_beams = new List<BuilderBeam>();
			info = string.Empty;
			// the constructor needs the number of nodes in advance
			// but we do not know it before inserting
			// hence, we may reserve too much memory and need to
			// shrink afterwards
			var pnts1 = new NKDTreeDupli(in_nodes.Count + 2 * in_lines.Count);
			// Keys are arrays, so the custom comparer is required to compare node pairs by
			// content; the default comparer would compare references and never find a duplicate.
			var dupLis = new Dictionary<int[], int>(in_lines.Count, new IntArr2EqualityComparer());

			for (int i = 0; i < in_nodes.Count; i++)
			{
				Point3 p = in_nodes[i];
				pnts1.insert(p.X, p.Y, p.Z);
			}
			// if the new nodes will not inserted at the end of the point list
			// then we may insert start and end nodes upon
			// building the lines
			if (new_nodes && limit_dist >= 0.0)
			{
				for (int i = 0; i < in_lines.Count; i++)
				{
					Point3 p = in_lines[i].PointAtStart;
					pnts1.insert(p.X, p.Y, p.Z);
					p = in_lines[i].PointAtEnd;
					pnts1.insert(p.X, p.Y, p.Z);
				}	
			}

			// order indices according to insertion order
			VectIndexes indices1 = pnts1.order(Math.Abs(limit_dist), in_nodes.Count);

			// add points
			out_points = new List<Point3>(indices1.Count);
			foreach (int i in indices1)
			{
				Vec3d p = pnts1.point(i);
				out_points.Add(new Point3(p.x(), p.y(), p.z()));
			}


			// add beams
			for (int i = 0; i < in_lines.Count; i++)
			{
				// find indices of beam nodes
				int[] indices = new int[2];
				Point3[] pts = new Point3[2];
				pts[0] = in_lines[i].PointAtStart;
				pts[1] = in_lines[i].PointAtEnd;
				for (int j = 0; j < 2; j++)
				{
					// Each end point is snapped to an existing output node, so end points that are
					// not near any node are never created as new nodes.
					indices[j] = pnts1.snapIndex_minConnect(
						pts[j].X, pts[j].Y, pts[j].Z);
				}

				// Remove lines with same start and end nodes
				if (indices[0] == indices[1])
				{
					numIdenticalBeams++;
					continue;
				}

				// remove duplicates
				if (remove_dup)
				{
					// Sorting the pair makes A-B and B-A the same key, so reversed lines count as
					// duplicates and the first line wins.
					int[] sortedIndices = new int[2];
					sortedIndices[0] = Math.Min(indices[0], indices[1]);
					sortedIndices[1] = Math.Max(indices[0], indices[1]);
					if (dupLis.ContainsKey(sortedIndices))
					{
						// index to a bar with the same nodes found
						numDupliBeams++;
						continue;
					}
					dupLis[sortedIndices] = out_beams.Count;
				}

				// create beam and add optional output
				var beam = new BuilderBeam(out_points[indices[0]], out_points[indices[1]]);
				if (i < in_ids.Count)
					beam.id = in_ids[i];
				if (i < in_colours.Count)
					beam.color = in_colours[i];
				if (i < in_z_oris.Count)
				{
					Quadaria.Geometry.Vector3 ori = in_z_oris[i];
					double len = ori.Length;
					// A zero or near-zero orientation vector cannot be normalized, so the beam
					// keeps its default orientation.
					if (Math.Abs(len) > double.Epsilon)
					{
						IBuilderElementOrientationWriter oriW = beam.Ori.Writer;
						oriW.ZOri = ori / len;
						// The orientation is set through a writer and stored back as a reader, so
						// assigning to the writer alone would leave the beam unchanged.
						beam.Ori = oriW.Reader;
					}
				}
				if (i < in_crosecs.Count)
					beam.crosec = in_crosecs[i];
				if (i < in_bkl_lens.Count)
				{
					// The single value serves as the buckling length for the Y, Z and
					// lateral-torsional directions alike.
					Quadaria.Geometry.Vector3 bkl = new Quadaria.Geometry.Vector3(in_bkl_lens[i], in_bkl_lens[i], in_bkl_lens[i]);
					beam.BucklingLength_SetEstimate(bkl);
				}
				beam.bending_stiff = in_bending;
				out_beams.Add(beam);
			}

			info += "Number of duplicate beams removed: " + numDupliBeams.ToString(); 
			info += "\nNumber of beams removed with identical start and end node: " + numIdenticalBeams.ToString();
		}
	}
}
