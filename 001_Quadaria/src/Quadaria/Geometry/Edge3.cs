namespace Quadaria.Geometry
{
    /// <summary>
    /// Mesh edge between the vertex indices A and B.
    /// </summary>
    public struct Edge3
    {
        public int A { get; set; }
        public int B { get; set; }

        public Edge3(int a, int b)
        {
            A = a;
            B = b;
        }
    }
}
