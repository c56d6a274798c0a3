namespace Quadaria.GHopper.Geometry
{
    /// <summary>
    /// Mesh of the core built from a Rhino mesh that keeps the Rhino mesh it came from (converted back as that same object).
    /// </summary>
    public class RhinoMesh : Quadaria.Geometry.Mesh3
    {
        public RhinoMesh(Rhino.Geometry.Mesh mesh) : base(ToSynoRo.Convert(mesh))
        {
            Mesh = mesh;
        }

        public Rhino.Geometry.Mesh Mesh { get; }
    }
}
