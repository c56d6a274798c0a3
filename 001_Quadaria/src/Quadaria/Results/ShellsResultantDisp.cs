/*
 * For each visible, active membrane or shell, adds a copy of its mesh with vertices moved to the
 * displaced node positions. It also adds one displacement magnitude per node for the colored-mesh
 * base visitor.
 */
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Utilities;

namespace Quadaria.Results
{
  public class ShellsResultantDisp : ElementsResultantDisp
  {
    public ShellsResultantDisp(Model model, LCSuperPosition lcSuperImp, int layer_ind, ResultsRenderLimits render_lims)
      : base(model, lcSuperImp, layer_ind, render_lims) { }


    public override void VisitMembrane(ModelMembrane membrane)
    {
      VisitSurface(membrane);
    }


    public override void VisitShell(ModelShell shell)
    {
      VisitSurface(shell);
    }


    protected void VisitSurface(ModelMembrane surf)
    {
      if (!surf.is_visible || !surf.IsActive) return;

      // Working on a copy leaves the surface's own mesh untouched while its vertices are moved
      // below.
      IMesh m = surf.mesh.DuplicateMesh();
      m.ClearVertexColors();

      _meshes.Add(m);

      int count = 0;
      double result;

      foreach (int ni in surf.node_inds)
      {
        // This is the square root of the squared nodal displacement under the superposed load-case
        // factors, projected by the display's projector, so the value is a non-negative magnitude.
        result = System.Math.Sqrt(_model.febmodel.statesCollection().squaredNodalDisplacement(
          _model.nodes[ni].ind, _lcSuperImp.lcFactors(_model, 1), _model.dp.basic.dispProjector.febProjector));
        _res_values.Add(result);
        m.SetVertex(count++, _model.nodes[ni].pos_disp);
      }
    }
  }
}
