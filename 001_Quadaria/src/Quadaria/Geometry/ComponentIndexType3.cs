namespace Quadaria.Geometry
{
    /// <summary>
    /// Type of a component addressed by ComponentIndex3; values match the host's ComponentIndexType.
    /// </summary>
    public enum ComponentIndexType3 : int
    {
        InvalidType = 0,
        BrepVertex = 1,
        BrepEdge = 2,
        BrepFace = 3,
        BrepTrim = 4,
        BrepLoop = 5,
        NoType = -1
    }
}
