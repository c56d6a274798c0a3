using System;
using System.Collections.Generic;
using System.Linq;
using Quadaria.Geometry;


namespace SynoRo.Utilities
{
    /// <summary>
    /// Section properties of closed outlines in the Y-Z plane; the X coordinate of every point is
    /// ignored. Results use the Y-Z naming as stored: inertia.X is Iyy (about y, from Z), inertia.Y
    /// is Izz.
    /// </summary>
    public static class CroSecProperties
    {
        /// <summary>
        /// Cross section properties of polylines
        /// </summary>
        /// <param name="plines"> Polyline paths </param>
        /// <returns> Cross section properties </returns>
        public static CrossSectionProperties crosecProperties(List<PolyLine3> plines)
        {
            // Green's theorem sums over each edge of every outline; counter-clockwise outlines add
            // area, clockwise ones subtract it, so holes must run opposite to the outer boundary.
            double A = 0.0, S1y = 0.0, S1z = 0.0, Iyy = 0.0, Izz = 0.0, Iyz = 0.0;
            foreach (PolyLine3 pl in plines)
            {
                if (pl.Points.Any())
                {
                    List<Point3> points = pl.Points.ToList();
                    // Appending the start point closes the outline, so the last edge back to the
                    // first point is included.
                    points.Add(pl.PointAtStart);

                    for (int i = 0; i < points.Count - 1; i++)
                    {
                        // Twice the signed area of the triangle formed by the origin and the edge.
                        // For the edge (1,0)-(0,1) in (Y,Z) this is 1.
                        double dA = (points[i].Y * points[i + 1].Z) - (points[i + 1].Y * points[i].Z);
                        A += dA;
                        // S1y sums Z and is divided by area to give Cy, which is therefore the Z
                        // coordinate of the centroid despite its name.
                        S1y += dA * (points[i].Z + points[i + 1].Z);
                        S1z += dA * (points[i].Y + points[i + 1].Y);
                        Iyy += dA * ((Math.Pow(points[i].Z + points[i + 1].Z, 2)) - (points[i].Z * points[i + 1].Z));
                        Izz += dA * ((Math.Pow(points[i].Y + points[i + 1].Y, 2)) - (points[i].Y * points[i + 1].Y));
                        Iyz += dA * ((points[i].Y + points[i + 1].Y) * (points[i].Z + points[i + 1].Z) - 0.5 * ((points[i].Y * points[i + 1].Z) + (points[i].Z * points[i + 1].Y)));
                    }
                }
            }

            //mult by 0.5
            A /= 2;
            // mult by 1/6
            S1y /= 6;
            S1z /= 6;
            // mult by 1/12
            Iyy /= 12;
            Izz /= 12;
            Iyz /= 12;

            // An empty list or zero net area gives A = 0, and then the centroid becomes NaN or
            // infinite.
            double Cy = S1y / A;
            double Cz = S1z / A;

            // Steiner calculation -> move to Cog
            Iyy -= Cy * Cy * A;
            Izz -= Cz * Cz * A;
            Iyz -= Cy * Cz * A;

            var tmpCrosProp = new CrossSectionProperties()
            {
                A = A,
                cog = new Point3(0, Cz, Cy),
                inertia = new Vector3(Iyy, Izz, Iyz)
            };
            return tmpCrosProp;
        }

        /// <summary>
        /// Intersection of line and y axis
        /// </summary>
        /// <param name="p0"> Start point </param>
        /// <param name="p1"> End point </param>
        /// <returns>Intersection or null</returns>
        public static Point3? intersectXY(Point3 p0, Point3 p1)
        {
            // Returns null unless the segment strictly crosses Z = 0; a segment touching or lying
            // on the axis returns nothing.
            if ((p0.Z <= 0 && p1.Z <= 0) || (p0.Z >= 0 && p1.Z >= 0))
                return null;

            double dist = p1.Y - p0.Y;
            double y_Z = 0.0;

            if (dist != 0)
                y_Z = p0.Y - (p0.Z * dist) / (p1.Z - p0.Z);
            else
                y_Z = p0.Y;

            return new Point3(0, y_Z, 0);
        }

        /// <summary>
        /// Calculate the maximum and minimum z -Values of a polyline
        /// </summary>
        /// <param name="plines"> Polyline </param>
        public static (double, double) MinMaxZ(List<PolyLine3> plines)
        {
            // With no points at all, min stays double.MaxValue and max stays double.MinValue.
            double min = double.MaxValue;
            double max = double.MinValue;
            foreach (PolyLine3 pl in plines)
            {
                foreach (Point3 pt in pl.Points)
                {
                    min = min < pt.Z ? min : pt.Z;
                    max = max > pt.Z ? max : pt.Z;

                }
            }
            return (min, max);
        }

        /// <summary>
        /// Moves and rotates a polyline
        /// </summary>
        /// <param name="plines"> Polyline </param>
        /// <param name="t"> Move vector </param>
        /// <param name="angle"> Rotation angle </param>
        public static List<PolyLine3> MoveAndRotate(List<PolyLine3> plines, Vector3 t, double angle)
        {
            List<PolyLine3> plys = new List<PolyLine3>();
            // Rotation is applied after the translation, about the new origin; the X coordinate is
            // dropped to 0.
            double her = Math.Sin(angle);
            double wer = Math.Cos(angle);

            foreach (PolyLine3 pl in plines)
            {
                List<Point3> points = new List<Point3>();
                foreach (Point3 pt in pl.Points)
                {
                    Point3 tmp = new Point3(pt + t);

                    double y_t = tmp.Y * wer - tmp.Z * her;
                    double z_t = tmp.Y * her + tmp.Z * wer;
                    points.Add(new Point3(0, y_t, z_t));
                }
                plys.Add(new PolyLine3(points));
            }
            return plys;
        }

        /// <summary>
        /// Removes the lower part of polyline
        /// </summary>
        /// <param name="plines"> Polyline </param>
        public static List<PolyLine3> RemoveLowerPart(List<PolyLine3> plines)
        {
            List<PolyLine3> plys = new List<PolyLine3>();
            foreach (PolyLine3 pl in plines)
            {
                if (pl.Points.Any())
                {
                    List<Point3> points = pl.Points.ToList();
                    // Closes the outline so the wrap-around edge is clipped as well.
                    points.Add(points.ElementAt(0));

                    List<Point3> new_points = new List<Point3>();
                    for (int i = 0; i < points.Count() - 1; i++)
                    {
                        Point3 p0 = points[i];
                        Point3 p1 = points[i + 1];
                        // Edges lying fully at or below Z = 0 contribute only an end point lying
                        // exactly on the axis. Only points with Z >= 0 and crossing points are kept,
                        // so the result is the part above the axis.
                        if (p0.Z <= 0 && p1.Z <= 0)
                        {
                            if (p1.Z == 0)
                                new_points.Add(p1);
                        }
                        else if (p0.Z < 0 && p1.Z > 0)
                        {
                            Point3? intersect = intersectXY(p0, p1);

                            if (intersect.HasValue)
                                new_points.Add(intersect.Value);
                            new_points.Add(p1);
                        }
                        else if (p0.Z > 0 && p1.Z < 0)
                        {
                            new_points.Add(p0);

                            Point3? intersect = intersectXY(p0, p1);

                            if (intersect.HasValue)
                                new_points.Add(intersect.Value);
                        }
                        else
                        {
                            // Both ends are at or above zero here, and only p1 is added; p0 was
                            // already added as the end of the previous edge.
                            new_points.Add(p1);
                        }
                    }
                    plys.Add(new PolyLine3(new_points));
                }
            }
            return plys;
        }

        /// <summary>
        /// Rotates the polyline
        /// </summary>
        /// <param name="plines"> Polyline </param>
        public static List<PolyLine3> Rotate90(List<PolyLine3> plines)
        {
            List<PolyLine3> plys = new List<PolyLine3>();
            foreach (PolyLine3 pl in plines)
            {
                List<Point3> points = new List<Point3>();
                foreach (Point3 pt in pl.Points)
                {
                    // A quarter turn: (Y, Z) becomes (-Z, Y), so the former Y extent becomes the Z
                    // extent for the second axis.
                    points.Add(new Point3(0, -pt.Z, pt.Y));
                }
                plys.Add(new PolyLine3(points));
            }
            return plys;
        }

        /// <summary>
        /// Calculates all cross section properties
        /// </summary>
        /// <param name="plines"> Polylines </param>
        /// <returns>Cross sections properties</returns>
        public static CrossSectionProperties solve(List<PolyLine3> plines)
        {
            var crossProp = crosecProperties(plines);
            Vector3 inertia = crossProp.inertia;

            // When Iyy and Izz are equal and Iyz is zero within a relative 1e-10, the principal
            // direction is not defined and alpha is set to 0.
            if (Math.Max(Math.Abs(inertia.X - inertia.Y), 2 * Math.Abs(inertia.Z)) / Math.Max(Math.Max(inertia.X, inertia.Y), 1e-10) > 1e-10)
                crossProp.alpha = Math.Atan2(2 * inertia.Z, inertia.X - inertia.Y) * 0.5;
            else
                crossProp.alpha = 0;

            // Moves the centroid to the origin and rotates by alpha, so the recomputed inertia is
            // about the principal axes.
            List<PolyLine3> solution = MoveAndRotate(plines, -new Vector3(crossProp.cog), crossProp.alpha);

            var tmpCrossProp = crosecProperties(solution);
            crossProp.inertia_princ = tmpCrossProp.inertia;

            Vector3 I = tmpCrossProp.inertia;

            var (min, max) = MinMaxZ(solution);
            // Dividing by a negative min makes Wely_z_neg negative.
            crossProp.Wely_z_neg = I.X / min;
            crossProp.Wely_z_pos = I.X / max;

            //plastische Widerstandsmoment bestimmen
            var plyTMP = RemoveLowerPart(solution);
            tmpCrossProp = crosecProperties(plyTMP);

            // The plastic modulus equals twice the first moment of the upper half, A times the
            // centroid Z. This assumes Z = 0 splits the area equally, which holds only for
            // symmetric sections about the centroid.
            crossProp.Wply = tmpCrossProp.A * tmpCrossProp.cog.Z * 2;

            solution = Rotate90(solution);
            (min, max) = MinMaxZ(solution);

            // The signs are negated because, after Rotate90, the extreme Z values correspond to
            // the negated Y extent.
            crossProp.Welz_y_neg = -I.Y / min;
            crossProp.Welz_y_pos = -I.Y / max;

            //plastische Widerstandsmoment bestimmen
            plyTMP = RemoveLowerPart(solution);
            tmpCrossProp = crosecProperties(plyTMP);
            crossProp.Wplz = tmpCrossProp.A * tmpCrossProp.cog.Z * 2;

            return crossProp;
        }
    }
}
