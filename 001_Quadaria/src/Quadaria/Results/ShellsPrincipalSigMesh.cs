/*
 * Builds colored meshes of one nodal stress quantity for each visible, active membrane or shell at
 * a chosen layer. For each surface it samples the result at both layer faces, zrel -1 and 1, only
 * to widen the running minimum and maximum used by the legend. It then samples the result at the
 * requested relative height, stores one value per surface node, and moves each mesh vertex to that
 * node's displaced position. The tag also selects the legend color scheme.
 */
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Utilities;

namespace Quadaria.Results
{
  public class ShellsPrincipalSigMesh : ColoredMeshResultsVisitor
  {
    protected feb.SurfaceResultTag _res_tag;
    protected double _z_rel;

    public ShellsPrincipalSigMesh(Models.Model model, LCSuperPosition lcSuperImp, int layer_ind,
      ResultsRenderLimits render_lims,
      feb.SurfaceResultTag tag, double z_rel)
      : base(model, lcSuperImp, layer_ind,
          UnitsConversionFactory.Conv().kN_cm2().toUnit(1),
          "stress" + UnitsConversionFactory.Conv().kN_cm2().unitB,
          INIReader.Instance().asString("legend_strain_number_fmt", "{0,9:0.00e+00}"),
          render_lims, null)
    {
      _res_tag = tag;
      _z_rel = z_rel;

      // Tags other than sig1, sig2 and sigV_signed leave _color_scheme unchanged.
      switch (_res_tag)
      {
        case feb.SurfaceResultTag.sig1:
          _color_scheme = "shell_sig1_legend_colors";
          break;

        case feb.SurfaceResultTag.sig2:
          _color_scheme = "shell_sig2_legend_colors";
          break;

        case feb.SurfaceResultTag.sigV_signed:
          _color_scheme = "shell_sigV_legend_colors";
          break;
      }
    }


    public override void VisitMembrane(ModelMembrane shell)
    {
      VisitSurface(shell);
    }


    public override void VisitShell(ModelShell shell)
    {
      VisitSurface(shell);
    }


    protected void VisitSurface(ModelMembrane shell)
    {
      if (!shell.is_visible || !shell.IsActive)
        return;

      if (_layer_ind < 0 || _layer_ind >= ((CroSec_Shell)shell.crosec).elem_crosecs[0].layers.Count)
        return;

      Mesh3 mesh3 = new Mesh3(shell.mesh);

      feb.ShellMesh fem_mesh = shell.feMesh(_model);

      // The legend header and factor are reset only for these three tags; any other tag keeps the
      // values set earlier.
      if (_res_tag == feb.SurfaceResultTag.sig1 ||
        _res_tag == feb.SurfaceResultTag.sig2 ||
        _res_tag == feb.SurfaceResultTag.sigV_signed)
      {
        // Do not overwrite if this is a combined results (half principal sigmas)

        _l_header = "stress" + UnitsConversionFactory.Conv().kN_cm2().unitB;
        _l_factor = UnitsConversionFactory.Conv().kN_cm2().toUnit(1);
      }

      // The ini key selects how element results are distributed to nodes, and averaging is the
      // default.
      feb.ValueDistributionType valDistribType =
        Utils.valueDistributionType(INIReader.Instance().asString("nodal_mesh_results_from_elements", "average"));

      double zrel;
      feb.VectReal nodResValues;
      int n;

      // i = 0 gives zrel -1 and i = 1 gives zrel 1, the two faces. These samples only move the
      // legend bounds and are not drawn.
      for (int i = 0; i < 2; i++)
      {
        zrel = 2 * i - 1;
        nodResValues = fem_mesh.nodalScalarResult(_model.febmodel, _res_tag, zrel, _lcSuperImp.lcFactors(_model, 1.0),
          _layer_ind, valDistribType);
        for (int k = 0; k < nodResValues.Count; k++)
        {
          // _min_res and _max_res accumulate over all visited surfaces, not per surface.
          _min_res = (_min_res < nodResValues[k]) ? _min_res : nodResValues[k];
          _max_res = (_max_res > nodResValues[k]) ? _max_res : nodResValues[k];
        }
      }


      nodResValues = fem_mesh.nodalScalarResult(_model.febmodel, _res_tag, _z_rel, _lcSuperImp.lcFactors(_model, 1.0),
        _layer_ind, valDistribType);

      // meshInd maps a model node index to its position in the FE result vector. Values are added
      // in node_inds order so that value k matches vertex k below.
      foreach (int i in shell.node_inds) _res_values.Add(nodResValues[fem_mesh.meshInd(i)]);
      n = 0;
      foreach (int i in shell.node_inds)
      {
        Point3 pos = _model.nodes[i].pos_disp;
        // Vertex n receives the displaced position of the n-th node in node_inds.
        mesh3.SetVertex(n++, pos);
      }

      _meshes.Add(mesh3);
    }
  }
}
