/*
 * Builds colored meshes of a utilization result for each visible, active membrane or shell at one
 * layer. For each node it takes the value from the upper or lower layer face, whichever has the
 * larger magnitude, and keeps its sign. Mesh vertices are placed at the displaced node positions.
 * The factor 100 and the percent format display the values as percentages.
 */
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Utilities;

namespace Quadaria.Results
{
  public class ShellsUtilisationMesh : ColoredMeshResultsVisitor
  {
    protected feb.SurfaceResultTag _res_tag;
    protected double _z_rel;

    public ShellsUtilisationMesh(Model model, LCSuperPosition lcSuperImp, int layer_ind,
      ResultsRenderLimits render_lims,
      feb.SurfaceResultTag tag, double z) : base(model, lcSuperImp, layer_ind,
      100,
      "utilization",
      INIReader.Instance().asString("legend_utilization_number_fmt", "{0,9:0.0}%"), render_lims, null)
    {
      _color_scheme = "shell_utilization_legend_colors";
      _res_tag = tag;
      _z_rel = z;
    }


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
      if (!surf.is_visible || !surf.IsActive)
        return;

      if (_layer_ind < 0 || _layer_ind >= ((CroSec_Shell)surf.crosec).elem_crosecs[0].layers.Count)
        return;

      IMesh mesh = surf.mesh.DuplicateMesh();
      mesh.ClearVertexColors();

      feb.ShellMesh fem_mesh = surf.feMesh(_model);

      // The header and factor are set again on every visit, replacing whatever was there before.
      _l_header = "utilization";
      _l_factor = 100;

      feb.ValueDistributionType valDistribType =
        Utils.valueDistributionType(INIReader.Instance().asString("nodal_mesh_results_from_elements", "average"));

      feb.VectReal nodResValuesMax = fem_mesh.nodalScalarResult(_model.febmodel, _res_tag, 1,
        _lcSuperImp.lcFactors(_model, 1.0), _layer_ind, valDistribType);
      feb.VectReal nodResValuesMin = fem_mesh.nodalScalarResult(_model.febmodel, _res_tag, -1,
        _lcSuperImp.lcFactors(_model, 1.0), _layer_ind, valDistribType);
      // Note: we use the fem node INDEX!
      foreach (int i in surf.node_inds)
      {
        int ind = fem_mesh.meshInd(i);
        // This keeps the signed value with the larger magnitude. For example, 0.3 on top and -0.7
        // below stores -0.7; equal magnitudes pick the lower face.
        double res = System.Math.Abs(nodResValuesMax[ind]) > System.Math.Abs(nodResValuesMin[ind])
          ? nodResValuesMax[ind]
          : nodResValuesMin[ind];
        _res_values.Add(res);
      }

      int n = 0;
      foreach (int i in surf.node_inds)
      {
        Point3 pos = _model.nodes[i].pos_disp;
        // Vertex n gets the displaced position of the n-th node in node_inds, matching the order
        // in which values were added above.
        mesh.SetVertex(n++, pos);
      }

      _meshes.Add(mesh);
    }
  }
}
