namespace Quadaria.Geometry
{
    /// <summary>
    /// Continuity type tested by ICurve.GetNextDiscontinuity; values match the host's Continuity.
    /// </summary>
    public enum Continuity3 : int
    {
        None = 0,
        C0_continuous = 1,
        C1_continuous = 2,
        C2_continuous = 3,
        G1_continuous = 4,
        G2_continuous = 5
    }
}
