using System;
using System.Collections.Generic;
using Quadaria.Models;
using Quadaria.Geometry;

namespace Quadaria.Results
{
  public static class ApproximatePrincipalStrains
  {
    /// <summary>
    /// For visualization purposes:  
    /// Approximates the principal strain direction at given points by using the displacement
    /// of three nearest points of the first model in relation to the second model. 
    /// </summary>
    /// <param name="vt1_dirs">Vectors tangential to the principal strain direction.</param>
    public static void solve(Model model, Model def_model,
      List<Point3> points, double scale,
      out List<Vector3> vt1_dirs, out List<Vector3> vt2_dirs)
    {
      vt1_dirs = new List<Vector3>();
      vt2_dirs = new List<Vector3>();

      // Meshing may be necessary to approximate the FEM results 
      model = model.Clone();
      model.fe2model();
      def_model = def_model.Clone();
      def_model.fe2model();


      feb.NKDTree points_tree = new feb.NKDTree();
      var disp = new List<Vector3>();
      var pos = new List<Point3>();
      
      // Nodes are paired by index, so both models must list nodes in the same order; extra nodes
      // are ignored.
      int count = model.nodes.Count < def_model.nodes.Count ? model.nodes.Count : def_model.nodes.Count;
      for (int i = 0; i < count; i++)
      {
        Point3 p = model.nodes[i].pos;
        points_tree.insert(p.X, p.Y, p.Z);
        disp.Add(def_model.nodes[i].pos - model.nodes[i].pos);
        pos.Add(model.nodes[i].pos);
      }
      points_tree.order();
      // No nodes leaves both output lists empty.
      if (pos.Count == 0)
        return;

      for (int i = 0; i < points.Count; i++)
      {
        // Returns three indices; all zero when no non-collinear triple was found, which the
        // zero-length checks then skip.
        List<int> inds = find_neighbors(points[i], points_tree, pos);
        // First principal direction
        Vector3 e_i = pos[inds[1]] - pos[inds[0]];
        var e_i_l = e_i.Length;
        if (e_i_l == 0) continue;
        e_i.Unitize();
        // Normal strain along the edge: relative displacement projected on the edge, divided by
        // its length.
        double u_i = ((disp[inds[1]] - disp[inds[0]]) * e_i) / e_i_l;

        // Second principal direction
        Vector3 e_ii = pos[inds[2]] - pos[inds[0]];
        var e_ii_l = e_ii.Length;
        if (e_ii_l == 0) continue;
        e_ii.Unitize();
        double u_ii = ((disp[inds[2]] - disp[inds[0]]) * e_ii) / e_ii_l;

        // Third principal direction
        Vector3 e_iii = pos[inds[2]] - pos[inds[1]];
        var e_iii_l = e_iii.Length;
        if (e_iii_l == 0) continue;
        e_iii.Unitize();
        double u_iii = ((disp[inds[2]] - disp[inds[1]]) * e_iii) / e_iii_l;


        var u_acc = disp[inds[0]] + disp[inds[1]] + disp[inds[2]];

        var local_x = e_i;

        var local_y = Vector3.CrossProduct(local_x, e_ii);
        // Collinear edges give no plane; the point is skipped and yields no output vectors, so
        // outputs may be shorter than points.
        if (local_y.IsTiny()) continue;
        local_y.Unitize();

        // Determine strains based on Roark pg 398-399.
        var local_z = Vector3.CrossProduct(local_y, local_x);
        var cos_i_x_i = local_x * e_ii;
        var cos_i_y_i = local_z * e_ii;
        var cos_ii_x_ii = local_x * e_iii;
        var cos_ii_y_ii = local_z * e_iii;

        var sin_i_x_i = cos_i_y_i * cos_i_y_i;
        var sin_i_y_i = cos_i_x_i * cos_i_x_i;
        var sin_ii_x_ii = cos_ii_y_ii * cos_ii_y_ii;
        var sin_ii_y_ii = cos_ii_x_ii * cos_ii_x_ii;
        var moiff = 1 / cos_i_y_i;
        var denom = 1 / cos_ii_y_ii /
          (-cos_i_y_i * cos_ii_x_ii + cos_i_x_i * cos_ii_y_ii);

        double eps_x = u_i;
        double eps_y = -denom * moiff *
          (u_iii * sin_i_x_i - sin_i_x_i * sin_ii_y_ii * u_i - u_ii * sin_ii_x_ii +
           sin_ii_x_ii * sin_i_y_i * u_i) / 2;

        double cox = denom *
          (-u_ii * cos_ii_x_ii * cos_ii_y_ii + cos_ii_y_ii * u_i * cos_ii_x_ii * sin_i_y_i + cos_i_y_i *
           cos_i_x_i * u_iii - cos_i_y_i * u_i * cos_i_x_i * sin_ii_y_ii) * moiff;

        // Mohr's circle: theta is twice the principal angle, hence rot = theta / 2.
        var theta = Math.Atan2(2 * eps_y, eps_x - cox);
        double e12 = (eps_x + cox) / 2;
        double e2 = (eps_x - cox) / 2 * Math.Cos(theta);
        double ey = eps_y * Math.Sin(theta);
        double eps_1 = e12 + e2 + ey;
        double eps_2 = e12 - e2 - ey;
        double rot = 0.5 * theta;
        // Orders so that eps_1 is the larger value; adding pi turns the axis by half a turn.
        if (eps_1 < eps_2)
        {
          var tmp = eps_1;
          eps_1 = eps_2;
          eps_2 = tmp;
          rot += System.Math.PI;
        }

        local_x.Rotate(rot, local_y);
        var local_yy = Vector3.CrossProduct(local_x, local_y);
        
        Vector3 vt1 = local_x * eps_1 * scale;
        Vector3 vt2 = local_yy * eps_2 * scale;

        // Signs are chosen to point along the summed displacement of the three nodes.
        if ((vt1 * u_acc) < 0) vt1 = -vt1;
        if ((vt2 * u_acc) < 0) vt2 = -vt2;

        vt1_dirs.Add(vt1);
        vt2_dirs.Add(vt2);
      }
    }


    /// <summary>
    /// Search the nearest neighbors of a given point. Tries to find points that
    /// do not lie on a common line.
    /// </summary>
    /// <param name="pos">Positions of the geometry nodes as used in the NKDTree</param>
    private static List<int> find_neighbors(Point3 point, feb.NKDTree points_tree, List<Point3> pos)
    {
      int i = 3;
      feb.VectIndexes closest;
      // Find points that do not lie on a common line.
      do
      {
        // Each pass asks for one more neighbour and tests the farthest against the first edge, up
        // to 20.
        closest = points_tree.nNearest(point.X, point.Y, point.Z, i);
        if (closest.Count < i) break;
        Vector3 f = pos[closest[1]] - pos[closest[0]];
        f.Unitize();
        Vector3 g = pos[closest[i - 1]] - pos[closest[0]];
        g.Unitize();
        if (!Vector3.CrossProduct(f, g).IsTiny()) break;
        ++i;
      } while (i != 21);

      List<int> ret = new List<int>();
      // Too few nodes in the tree gives the all-zero triple.
      if (closest.Count < i)
      {
        ret.Add(0);
        ret.Add(0);
        ret.Add(0);
      }
      else
      {
        ret.Add(closest[0]);
        ret.Add(closest[1]);
        // Third point is the farthest found, which passed the non-collinearity test or was the
        // last tried.
        ret.Add(closest[closest.Count - 1]);
      }

      return ret;
    }
  }
}
