using System;
using System.Collections.Generic;
using Quadaria.Geometry;

namespace Quadaria.Geometry
{
  /// <summary>
  /// This static class solves the mathematical intersection problem of
  /// many lines in three space. Every line has a pointer to its parent
  /// line via the `line_index` Member. Lets say there are two line that 
  /// intersect each other: 'L0' and 'L1'. For this example let's further 
  /// assume `line_index` of line 'L0' is '0' and `line_index' of line 'L1' 
  /// is '1'. We can now construct a table of local coordinates `s` in each
  /// line:
  /// 
  /// idx     { parents ,  s }
  /// -----------------------
  ///  1      {    1    , 0.4 } 
  ///  3      {    1    , 0.7 }
  ///  0      {    0    , 0.0 }
  ///  3      {    0    , 0.3 }
  ///  4      {    0    , 0.4 }
  ///  1      {    0    , 0.5 }
  ///  3      {    0    , 0.6 }
  ///  9      {    0    , 0.9 }
  ///  2      {    0    , 0.1 }
  ///  1      {    1    , 0.7 }
  ///  1      {    0    , 1.0 }
  /// -----------------------
  /// </summary>
  public static class Line3Line3Intersection
  {
    /// <summary>
    /// Sweeps the lines along X and tests only pairs whose X ranges overlap. Returns one list of
    /// pieces per input line, in input order, and two points per hit, one on each line.
    /// </summary>
    public static Tuple<List<List<Line3>>, List<Point3>> solve(
      List<Line3> lines,
      double ldist)
    {

      double EPS = 1e-6;
      double LOW = EPS;

      List<Point3> intersections = new List<Point3>();
      // ldist serves as the tolerance for everything: lines shorter than it are skipped, closest
      // points nearer than it count as hits, and pieces shorter than it are dropped.
      ldist = Math.Abs(ldist);

      List<PrioPoint> prio_sorted_vertices = new List<PrioPoint>(lines.Count * 2);
      List<List<double>> line_coords = new List<List<double>>();
      Dictionary<int, int> open_lines = new Dictionary<int, int>(prio_sorted_vertices.Count);
      for (int i = 0; i < lines.Count; i++)
      {
        Point3 P0 = lines[i].PointAtStart;
        Point3 P1 = lines[i].PointAtEnd;
        
        //avoids too small segments in a specific  direction
        if( (P0.X - P1.X) < 0 )
        {
          P0.X = P0.X - LOW;
          P1.X = P1.X + LOW;
        }
        else
        {
          P0.X = P0.X + LOW;
          P1.X = P1.X - LOW;
        }

        prio_sorted_vertices.Add(new PrioPoint(P0, i));
        prio_sorted_vertices.Add(new PrioPoint(P1, i));
        line_coords.Add(new List<double>(10));
      }

      // The first endpoint of a line opens it and the second closes it. Each pair is tested once,
      // when the later line opens.
      prio_sorted_vertices.Sort();
      foreach (var v in prio_sorted_vertices)
      {
        int L1 = v.line_index;
        if (open_lines.ContainsKey(L1))
        {
          open_lines.Remove(L1);
          continue;
        }

        int num_open = open_lines.Count;
        int[] OL = new int[num_open];
        open_lines.Values.CopyTo(OL, 0);

        Line3 line1 = lines[L1];
        double l1_length = line1.Length;
        // A short line is never added to open_lines, so its second endpoint also lands here and is
        // skipped again. Such a line gets no cut coordinates.
        if (l1_length < ldist) continue;

        /// vector of line1
        Point3 P1 = line1.PointAtStart;
        Point3 P2 = line1.PointAtEnd;
        Vector3 D1 = P2 - P1;

        for (int j = 0; j < num_open; j++)
        {
          int L2 = OL[j];
          Line3 line2 = lines[L2];
          double l2_length = line2.Length;
          if (l2_length < ldist) continue;

          /// vector of line2
          Point3 P3 = line2.PointAtStart;
          Point3 P4 = line2.PointAtEnd;
          Vector3 D2 = P4 - P3;

          /// connecting vectors
          Vector3 Z = P1 - P3;

          /// other helper variables
          double a = Z * D2;
          double b = D2 * D1;
          double c = Z * D1;
          double e = D2 * D2;
          double d = D1 * D1 * e - b * b;

          /// nearly parallel case
          if (Math.Abs(d) < LOW)
          {
            double S = 0;
            double T = 0;
            double m = LOW;

            if ((P1.X - P3.X) * (P1.X - P3.X) + (P1.Y - P3.Y) * (P1.Y - P3.Y) + (P1.Z - P3.Z) * (P1.Z - P3.Z) < m)
            {
              S = 0;
              T = 0;
            }
            else if ((P1.X - P4.X) * (P1.X - P4.X) + (P1.Y - P4.Y) * (P1.Y - P4.Y) + (P1.Z - P4.Z) * (P1.Z - P4.Z) < m)
            {
              S = 0;
              T = 1;
            }
            else if ((P2.X - P3.X) * (P2.X - P3.X) + (P2.Y - P3.Y) * (P2.Y - P3.Y) + (P2.Z - P3.Z) * (P2.Z - P3.Z) < m)
            {
              S = 1;
              T = 0;
            }
            else if ((P2.X - P4.X) * (P2.X - P4.X) + (P2.Y - P4.Y) * (P2.Y - P4.Y) + (P2.Z - P4.Z) * (P2.Z - P4.Z) < m)
            {
              S = 1;
              T = 1;
            }
            else
            {
              continue;
            }

            /// compose corresponding points on line1 and line2
            Point3 TIS1 = new Point3(P1 + S * D1);
            Point3 TIS2 = new Point3(P3 + T * D2);


            if (TIS1.DistanceTo(TIS2) < ldist)
            {
              /// remeber coordindates of the intersections wrt line1 (numerator) and line2 (denominator)
              line_coords[L1].Add(S);
              line_coords[L2].Add(T);

              intersections.Add(TIS1);
              intersections.Add(TIS2);
            }
          }
          else
          {
            // For (0,0,0)-(2,0,0) against (1,-1,0)-(1,1,0): a=2, b=0, c=-2, e=4, d=16, which gives
            // S=0.5 and T=0.5.
            double num = a * b - c * e;
            double S = num / d;
            double T = (a + b * S) / e;
            double TOL;

            /// consider lowest line length
            TOL = ldist / l1_length;
            if (S > 1 + TOL || S < -TOL) continue;

            /// consider other lowest line length
            TOL = ldist / l2_length;
            if (T > 1 + TOL || T < -TOL) continue;

            /// constitute the corresponding points on line1 and line2
            Point3 TIS1 = new Point3(P1 + S * D1);
            Point3 TIS2 = new Point3(P3 + T * D2);

            // Skew lines whose closest points are ldist or farther apart are not hits.
            if (TIS1.DistanceTo(TIS2) < ldist)
            {
              /// remeber coordindates of the intersections wrt line1 (numerator) and line2 (denominator)
              line_coords[L1].Add(S);
              line_coords[L2].Add(T);

              // Both closest points are stored, so each hit adds two entries, which may nearly
              // coincide.
              intersections.Add(TIS1);
              intersections.Add(TIS2);
            }
          }
        }
        // Used as a set: key and value are the same line index.
        open_lines.Add(L1, L1);
      }

      /// splits lines into segements
      var Segmentation = new List<List<Line3>>();
      for (int i = 0; i < line_coords.Count; i++)
      {
        var I = line_coords[i];
        int n = I.Count;
        // A line with no hits is returned unchanged, even when it is shorter than ldist.
        if (n == 0)
        {
          Segmentation.Add(new List<Line3>() { lines[i] });
          continue;
        }
        // Sorting makes the cuts run from start to end. Cuts {0.5, 0.2} on a line of length 10
        // give pieces of length 2, 3 and 5.
        I.Sort();

        Point3 P1 = lines[i].PointAtStart;
        Point3 P2 = lines[i].PointAtEnd;
        Vector3 D = P2 - P1;

        List<Line3> S = new List<Line3>();
        Segmentation.Add(S);

        Point3 old = P1;
        Line3 segment;
        Point3 now = P1 + D * I[0];

        segment = new Line3(old, now);
        // Pieces shorter than ldist are dropped, so duplicate cuts add nothing when ldist > 0. A
        // dropped piece leaves a gap between its neighbours.
        if (segment.Length >= ldist) S.Add(segment);

        old = now;
        for (int j = 1; j < n; j++)
        {
          now = P1 + D * I[j];
          segment = new Line3(old, now);
          if (segment.Length >= ldist) S.Add(segment);
          old = now;
        }

        segment = new Line3(old, P2);
        if (segment.Length >= ldist) S.Add(segment);
      }

      return new Tuple<List<List<Line3>>, List<Point3>>(Segmentation, intersections);
    }
  }

}
