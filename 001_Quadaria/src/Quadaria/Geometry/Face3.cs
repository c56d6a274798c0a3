/*
 * Mesh face of three or four vertex indexes. A triangle stores its third index twice, and that
 * equality is the only test of whether a face is a triangle.
 */
using System;
using System.Runtime.Serialization;

namespace Quadaria.Geometry
{
    /// <summary>
    /// Mesh face by vertex indices; a triangle has D equal to C.
    /// </summary>
    [Serializable, DataContract]
    public struct Face3
    {
        [DataMember] public int A { get; set; }
        [DataMember] public int B { get; set; }
        [DataMember] public int C { get; set; }
        [DataMember] public int D { get; set; }

        /// <summary>
        /// Face3(4, 5, 6) sets D = 6, so IsTriangle is true and this[3] returns 6.
        /// </summary>
        public Face3(int a, int b, int c) : this(a, b, c, c) { }
        public Face3(int a, int b, int c, int d)
        {
            A = a;
            B = b;
            C = c;
            D = d;
        }

        public bool IsTriangle { get { return C == D; } }
        public bool IsQuad { get { return C != D; } }
        public int this[int i]
        {
            get
            {
                switch (i)
                {
                    case 0: return A;
                    case 1: return B;
                    case 2: return C;
                    case 3: return D;
                }
                // Any index outside 0 to 3 throws.
                throw new IndexOutOfRangeException();
            }
        }
    }
}
