namespace Quadaria.Geometry
{
    /// <summary>
    /// Type of a Brep trim; values match the host's BrepTrimType.
    /// </summary>
    public enum BrepTrimType3 : int
    {
        Unknown = 0,
        Boundary = 1,
        Mated = 2,
        Seam = 3,
        Singular = 4,
        CurveOnSurface = 5,
        PointOnSurface = 6,
        Slit = 7
    }
}
