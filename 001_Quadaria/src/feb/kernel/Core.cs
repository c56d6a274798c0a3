using System.Collections.Generic;

namespace feb.kernel
{
    // The kernel's central classes. Each area extends them as partial classes in its own files.

    public partial class Vec3d
    {
        public double x, y, z;

        public Vec3d() { }

        public Vec3d(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
    }

    public partial class Node
    {
        public Vec3d pos;
        public int ind = -1;
    }

    public abstract partial class Element
    {
        public List<Node> nodes = new List<Node>();
        public ElementCroSec crosec;
        public int id_num = -1;
    }

    public abstract partial class ElementCroSec
    {
        public Material material;
    }

    public partial class Material
    {
    }

    public abstract partial class Load
    {
    }

    public partial class Model
    {
        public List<Node> nodes = new List<Node>();
        public List<Element> elements = new List<Element>();
        public List<Material> materials = new List<Material>();
        public List<ElementCroSec> crosecs = new List<ElementCroSec>();
        public List<BoundaryCondition> bcs = new List<BoundaryCondition>();
        public int numLC = 1;
    }

    public partial class BoundaryCondition
    {
    }
}
