/*
 * Makes a changed copy of a builder element orientation. The constructor copies the axis lists and
 * the angles. The setters replace the x list (slot 0) or the z list (slot 2), and Reader wraps the
 * result in a new orientation. The shell variant also keeps the mesh so that its Reader builds a
 * shell orientation.
 */
using System.Collections.Generic;
using System.Linq;
using Quadaria.Geometry;
using Quadaria.Utilities;

namespace Quadaria.Elements
{
    /// <summary>
    /// Writers work on copies of an orientation's lists; Reader returns the changed orientation.
    /// </summary>
    public class BuilderElementOrientationWriter : IBuilderElementOrientationWriter
    {
        protected readonly List<ExtendedList<Vector3>> Ori;
        protected readonly List<double> Alphas;

        public BuilderElementOrientationWriter(List<ExtendedList<Vector3>> ori, List<double> alphas)
        {
            // Copying each inner list keeps the source orientation unchanged by later setter
            // calls. ori must have at least three entries for the slot 2 setters to work.
            Ori = ori.Select(o => new ExtendedList<Vector3>(o)).ToList();
            Alphas = new List<double>(alphas);
        }

        public Vector3 ZOri { set { Ori[2] = new ExtendedList<Vector3>(value); } }

        public List<Vector3> XOriList { set { Ori[0] = new ExtendedList<Vector3>(value); } }

        public List<Vector3> ZOriList { set { Ori[2] = new ExtendedList<Vector3>(value); } }

        public virtual IBuilderElementOrientation Reader => new BuilderElementOrientation(Ori, Alphas);
    }

    public class BuilderElementShellOrientationWriter : BuilderElementOrientationWriter
    {
        readonly IReadonlyMesh _mesh;

        public BuilderElementShellOrientationWriter(IReadonlyMesh mesh, List<ExtendedList<Vector3>> ori, List<double> alphas)
            : base(ori, alphas)
        {
            _mesh = mesh;
        }

        public override IBuilderElementOrientation Reader => new BuilderElementShellOrientation(_mesh, Ori, Alphas);
    }
}
