/*
 * Two visitors that turn model elements into display geometry. ElementGeometryVisitor gathers a
 * line between the end nodes of each beam, spring and truss, plus the stored mesh of each membrane
 * and shell. It skips inactive elements, skips hidden ones while visibleOnly is set, and result
 * appends both kinds of geometry to the caller's lists. ShellsUtilisationTopAndBottomLayer ignores
 * beams and trusses. For each membrane or shell it builds two copies of the mesh placed on the
 * lower and upper face of one cross-section layer, each with signed utilization values per node.
 */
using System.Collections.Generic;
using System.Linq;
using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Utilities;
using feb;
using System;
using Model = Quadaria.Models.Model;

namespace Quadaria.Results
{
  public class ElementGeometryVisitor : MeshResultsVisitor
  {
    protected List<Line3> _lines = new List<Line3>();

    /// <summary>
    /// Set to true by the constructor; when false, hidden elements are included, while inactive
    /// ones are always skipped.
    /// </summary>
    public bool visibleOnly { get; set; }

    public ElementGeometryVisitor(Model model, LCSuperPosition lcSuperImp, int layer_ind = 0)
      : base(model, lcSuperImp, layer_ind)
    {
      this.visibleOnly = true;
    }

    public virtual void result(List<Line3> lines, List<IMesh> meshes)
    {
      foreach (IMesh mesh in this._meshes)
        meshes.Add(mesh);
      foreach (Line3 line3 in this._lines)
        lines.Add(line3);
    }

    public override void VisitBeam(ModelBeam beam) => this.VisitElementStraightLine(beam);

    public void VisitElementStraightLine(ModelElementStraightLine sl_elem)
    {
      if (!sl_elem.IsActive || !sl_elem.is_visible && this.visibleOnly)
        return;
      // Uses undeformed node positions and only the first two node indexes.
      Point3 pos1 = this._model.nodes[sl_elem.node_inds[0]].pos;
      Point3 pos2 = this._model.nodes[sl_elem.node_inds[1]].pos;
      this._lines.Add(new Line3(pos1, pos2));
    }

    public override void VisitMembrane(ModelMembrane membrane)
    {
      if (!membrane.IsActive || !membrane.is_visible && this.visibleOnly)
        return;
      // Adds the element's own mesh object, not a copy.
      this._meshes.Add(membrane.mesh);
    }

    public override void VisitShell(ModelShell shell)
    {
      if (!shell.IsActive || !shell.is_visible && this.visibleOnly)
        return;
      this._meshes.Add(shell.mesh);
    }

    public override void VisitSpring(ModelSpring spring) => this.VisitElementStraightLine(spring);

    public override void VisitTruss(ModelTruss truss) => this.VisitElementStraightLine(truss);
  }

  public class ShellsUtilisationTopAndBottomLayer : ColoredMeshResultsVisitor
  {
    public ShellsUtilisationTopAndBottomLayer(
      Model model,
      LCSuperPosition lcSuperImp,
      int layer_ind,
      ResultsRenderLimits render_lims)
      : base(model, lcSuperImp, layer_ind, 100.0, "utilization", INIReader.Instance().asString("legend_utilization_number_fmt", "{0,9:0.0}%"), render_lims)
    {
      this._color_scheme = "shell_utilization_legend_colors";
      this.WithCaps = INIReader.Instance().asBool("with_caps", true);
    }

    public override void VisitBeam(ModelBeam beam)
    {
    }

    public override void VisitMembrane(ModelMembrane membrane) => this.VisitSurface(membrane);

    public override void VisitShell(ModelShell shell) => this.VisitSurface(shell);

    public override void VisitTruss(ModelTruss truss)
    {
    }

    protected void VisitSurface(ModelMembrane surf)
    {
      // The layer index is checked only against the layers of the first element cross-section, yet
      // every face below reads that same index.
      if (!surf.is_visible || !surf.IsActive || this._layer_ind < 0 || this._layer_ind >= ((CroSec_Shell) surf.crosec).elem_crosecs[0].layers.Count)
        return;
      List<double> doubleList1 = new List<double>(surf.mesh.Vertices.Count);
      List<double> doubleList2 = new List<double>(surf.mesh.Vertices.Count);
      List<int> intList = new List<int>(surf.mesh.Vertices.Count);
      for (int index = 0; index < surf.mesh.Vertices.Count; ++index)
      {
        doubleList1.Add(0.0);
        doubleList2.Add(0.0);
        intList.Add(0);
      }
      // Template copy; each side below duplicates it again, so surf.mesh itself is never moved.
      IMesh iMesh = surf.mesh.DuplicateMesh();
      for (int index = 0; index < surf.mesh.Faces.Count; ++index)
      {
        ShellLayer layer = ((CroSec_Shell) surf.crosec).elem_crosecs[index].layers[this._layer_ind];
        double height = layer.height;
        double eccent = layer.eccent;
        // Each face adds its layer height and eccentricity to its three corner vertices and counts
        // the visit.
        doubleList1[surf.mesh.Faces[index].A] += height;
        doubleList1[surf.mesh.Faces[index].B] += height;
        doubleList1[surf.mesh.Faces[index].C] += height;
        doubleList2[surf.mesh.Faces[index].A] += eccent;
        doubleList2[surf.mesh.Faces[index].B] += eccent;
        doubleList2[surf.mesh.Faces[index].C] += eccent;
        ++intList[surf.mesh.Faces[index].A];
        ++intList[surf.mesh.Faces[index].B];
        ++intList[surf.mesh.Faces[index].C];
      }
      for (int index = 0; index < surf.mesh.Vertices.Count; ++index)
      {
        if (intList[index] != 0)
        {
          // Dividing the height sum by twice the count gives the average half-height: a vertex in
          // two faces with heights 0.2 and 0.3 gets 0.5/4 = 0.125. Vertices in no face keep 0 and
          // skip the division.
          doubleList1[index] /= 2 * intList[index];
          doubleList2[index] /= intList[index];
        }
      }
      ValueDistributionType valueType = Utils.valueDistributionType(INIReader.Instance().asString("nodal_mesh_results_from_elements", "average"));
      int layerIndex = this._layer_ind;
      ValueDistributionType distributionType = valueType;
      feb.ShellMesh shmesh = surf.feMesh(this._model);
      IEnumerable<Vector3> vector3s = surf.dispNormalVectors(this._model);
      // Runs twice, -1 for the lower face and +1 for the upper face of the layer.
      for (int index1 = -1; index1 < 2; index1 += 2)
      {
        VectReal vectReal = shmesh.nodalScalarResult(this._model.febmodel, SurfaceResultTag.util_signed, index1, this._lcSuperImp.lcFactors(this._model), layerIndex, distributionType);
        IMesh iMesh1 = iMesh.DuplicateMesh();
        using (IEnumerator<Vector3> enumerator = vector3s.GetEnumerator())
        {
          // Vertex index2 of the copy is set from node node_inds[index2], consuming one display
          // normal per node in the same order and appending one value per node to _res_values.
          for (int index2 = 0; index2 < surf.node_inds.Count; ++index2)
          {
            enumerator.MoveNext();
            this._res_values.Add(vectReal[index2]);
            Point3 pos_disp = this._model.nodes[surf.node_inds[index2]].pos_disp;
            // The offset along the normal is side times half-height plus eccentricity; with 0.125
            // and 0.02 the upper face lands at 0.145 and the lower at -0.105.
            double num1 = index1 * doubleList1[index2] + doubleList2[index2];
            Point3 vertex = pos_disp + num1 * enumerator.Current;
            iMesh1.SetVertex(index2, vertex);
          }
        }
        // Only the lower copy is flipped.
        if (index1 == -1)
          iMesh1.Flip(true, true, true);
        this._meshes.Add(iMesh1);
      }
    }
  }
}
