using Quadaria.CrossSections;
using Quadaria.Elements;
using Quadaria.Geometry;
using Quadaria.Loads.Combinations;
using Quadaria.Models;
using Quadaria.Utilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Quadaria.Results
{
  /// <summary>
  /// The base visitor ignores every element type; subclasses override only the types they draw.
  /// </summary>
  public class MeshResultsVisitor : ModelElementVisitor
  {
    protected int _layer_ind;

    protected LCSuperPosition _lcSuperImp;
    protected bool WithCaps;
    protected List<IMesh> _meshes = new List<IMesh>();

    public MeshResultsVisitor(Model model, LCSuperPosition lcSuperImp, int layer_ind) :
      base(model)
    {
      _layer_ind = layer_ind;
      _lcSuperImp = lcSuperImp;
    }

    public virtual void result(List<IMesh> meshes, ref List<String> legend_tags, ref List<Color> legend_colors)
    {
      List<IMesh> visited_meshes = new List<IMesh>();
      foreach (var mesh in _meshes)
      {
        if (mesh == null)
          continue;

        mesh.ComputeNormals();
        visited_meshes.Add(mesh);
      }

      legend_tags = new List<string>();
      legend_colors = new List<Color>();

      // add caps
      AddCaps(visited_meshes);
      meshes.AddRange(visited_meshes);
    }

    #region ModelElementVisitor

    public override void VisitBeam(ModelBeam beam)
    {
    }

    public override void VisitMembrane(ModelMembrane membrane)
    {
    }

    public override void VisitShell(ModelShell shell)
    {
    }

    public override void VisitSpring(ModelSpring spring)
    {
    }

    public override void VisitTruss(ModelTruss truss)
    {
    }

    #endregion ModelElementVisitor

    /// <summary>
    /// create mesh that seals caps, i.e., the areas where the beam section that
    /// are otherwise edges of the mesh. By doing so the mesh can be decomposed into
    /// individual straightfaces when preparing for the handover to rhino.
    /// </summary>
    /// <param name="meshes"></param>
    protected void AddCaps(List<IMesh> meshes)
    {
      if (!WithCaps)
        return;

      bool weld_meshes_per_element = INIReader.Instance().asBool("weld_meshes_per_element_for_output", true);

      // Caps join consecutive pairs of meshes, so an odd count cannot be capped.
      if (meshes.Count % 2 != 0)
      {
        throw new ArgumentException("Number of meshes us uneven: capping of boundary not possible");
      }

      List<IMesh> added_meshes = new List<IMesh>();
      // Indexing and the count both use meshes, the list whose pairs are capped.
      for (int i = 0; i < meshes.Count; i += 2)
      {
        Mesh3 cap = Mesh3.CapMesh(meshes[i], meshes[i + 1]);
        // A cap whose normals cannot be computed is left out, and only the pair itself is kept.
        if (cap.ComputeNormals())
        {
          // When welding, each element becomes one mesh made of both halves and the cap.
          if (weld_meshes_per_element)
          {
            Mesh3 each_element = new Mesh3(meshes[i]);
            each_element.Append(meshes[i + 1]);
            each_element.Append(cap);
            added_meshes.Add(each_element);
          }
          else
          {
            added_meshes.Add(meshes[i]);
            added_meshes.Add(meshes[i + 1]);
            added_meshes.Add(cap);
          }
        }
        else 
          if (weld_meshes_per_element)
          {
            Mesh3 each_element = new Mesh3(meshes[i]);
            each_element.Append(meshes[i + 1]);
            added_meshes.Add(each_element);
          }
          else
          {
            added_meshes.Add(meshes[i]);
            added_meshes.Add(meshes[i + 1]);
          }
      }
      // The output list is replaced by the capped or welded meshes.
      meshes.Clear();
      meshes.AddRange(added_meshes);
    } // AddCaps

    /// <summary>
    /// create vectors with nodal ccumulated height and eccent of all
    /// layers of the membrane
    /// </summary>
    /// <param name="shell"></param>
    /// <param name="layer_ind"></param>
    /// <param name="nodal_height"></param>
    /// <param name="nodal_eccent"></param>
    protected void nodalHeightEcce(ModelMembrane shell, int layer_ind,
      out List<double> nodal_height, out List<double> nodal_eccent)
    {
      nodal_height = new List<double>(shell.mesh.Vertices.Count);
      nodal_eccent = new List<double>(shell.mesh.Vertices.Count);
      List<int> counter = new List<int>(shell.mesh.Vertices.Count);
      for (int i = 0; i < shell.mesh.Vertices.Count; i++)
      {
        nodal_height.Add(0d);
        nodal_eccent.Add(0d);
        counter.Add(0);
      }

      // Face i is taken to match element cross-section i of the shell.
      shell.mesh.DuplicateMesh();
      for (int i = 0; i < shell.mesh.Faces.Count; i++)
      {
        ShellLayer shellLayer = ((CroSec_Shell)shell.crosec).elem_crosecs[i].layers[layer_ind];
        double height = shellLayer.height;
        double eccent = shellLayer.eccent;

        // Each face adds its layer height and eccentricity to its three corner vertices.
        nodal_height[shell.mesh.Faces[i].A] += height;
        nodal_height[shell.mesh.Faces[i].B] += height;
        nodal_height[shell.mesh.Faces[i].C] += height;
        nodal_eccent[shell.mesh.Faces[i].A] += eccent;
        nodal_eccent[shell.mesh.Faces[i].B] += eccent;
        nodal_eccent[shell.mesh.Faces[i].C] += eccent;
        counter[shell.mesh.Faces[i].A] += 1;
        counter[shell.mesh.Faces[i].B] += 1;
        counter[shell.mesh.Faces[i].C] += 1;
      }

      for (int i = 0; i < shell.mesh.Vertices.Count; i++)
      {
        // Vertices that no face uses stay at zero, which avoids dividing by zero.
        if (counter[i] == 0)
          continue;
        // Height is averaged and then halved. For example, two faces with heights 4 and 6 give
        // (10)/(2*2) = 2.5, while eccentricity gives the plain mean.
        nodal_height[i] /= 2 * counter[i];
        nodal_eccent[i] /= counter[i];
      }
    }
  } // MeshResultsVisitor


  /// <summary>
  /// Visits elements in parallel and keeps the original element order for the output.
  /// </summary>
  public class MeshResultsVisitorParallel : MeshResultsVisitor
  {
    protected List<ModelElement> res_elements_;
    protected ConcurrentDictionary<ModelElement, List<IMesh>> res_meshes_;

    #region result

    public MeshResultsVisitorParallel(Model model, LCSuperPosition lcSuperImp, int layer_ind) :
      base(model, lcSuperImp, layer_ind)
    {
      return;
    }

    public override void result(List<IMesh> meshes, ref List<string> legendTags, ref List<Color> legendColors)
    {
      // Normals are computed in parallel, since each list belongs to a single element.
      Parallel.ForEach(res_meshes_.Values, res_item =>
      {
        foreach (IMesh mesh in res_item)
        {
          mesh?.ComputeNormals();
        }
      });

      // The output follows the order of res_elements_, not the order threads finished in; elements
      // with no mesh are skipped.
      foreach (ModelElement e in res_elements_)
      {
        if (res_meshes_.TryGetValue(e, out List<IMesh> ms))
        {
          meshes.AddRange(res_meshes_[e]);
        }
      }

      legendTags = new List<string>();
      legendColors = new List<Color>();
    }

    #endregion result

    public override void VisitElements(List<string> ids = null)
    {
      // A fresh dictionary each visit, so no results carry over from earlier runs.
      res_meshes_ = new ConcurrentDictionary<ModelElement, List<IMesh>>();
      // A null or empty id list means all elements are visited.
      if (ids == null || ids.Count == 0)
      {
        Parallel.ForEach(_model.elems, elem => elem.Accept(this));
        res_elements_ = new List<ModelElement>(_model.elems);
      }
      else
      {
        List<int> elem_inds = _model.element_selector.Select(ids);
        Parallel.ForEach(elem_inds, elem_ind => _model.elems[elem_ind].Accept(this));
        res_elements_ = new List<ModelElement>(elem_inds.Count);
        foreach (int i in elem_inds)
          res_elements_.Add(_model.elems[i]);
      }
    }

    public override void VisitElements(IEnumerable<ModelElement> elems)
    {
      res_meshes_ = new ConcurrentDictionary<ModelElement, List<IMesh>>();
      // AsOrdered does not order the side effects; the output order comes from res_elements_.
      elems.AsParallel().AsOrdered().ForAll(e => e.Accept(this));
      res_elements_ = elems.ToList();
    }
  } // MeshResultsVisitorParallel

  /// <summary>
  /// generates meshes for visualizing the cross sections of beam elements as they are
  /// positioned within the model, respecting the current plane rotations at the nodes
  /// and the superimposed displacements and rotations
  /// </summary>
  public class BeamsCroSec : MeshResultsVisitor
  {

    #region ModelElementVisitor

    /// <summary>
    /// A separate caps flag passed to the mesh builder; it does not set WithCaps, which stays
    /// false, so AddCaps does nothing here.
    /// </summary>
    protected bool _withCaps;

    /// <summary>
    /// An empty superposition is used, since cross sections are drawn without a load case
    /// selection.
    /// </summary>
    public BeamsCroSec(Model model, int layer_ind = 0) :
      base(model, new LCSuperPosition(), layer_ind)
    {
      _withCaps = INIReader.Instance().asBool("with_caps", true);
    }

    public override void VisitBeam(ModelBeam beam)
    {
      beam.addCroSecMesh(_meshes, _model, _withCaps);
    }

    public override void VisitTruss(ModelTruss truss)
    {
      truss.addCroSecMesh(_meshes, _model, _withCaps);
    }

    #endregion ModelElementVisitor
  } // BeamsCroSec

  /// <summary>
  /// generates meshes for visualizing the cross sections of beam elements as they are
  /// positioned within the model, respecting the current plane rotations at the nodes
  /// and the superimposed displacements and rotations
  /// </summary>
  public class BeamsCroSecParallel : MeshResultsVisitorParallel
  {
    protected bool _withCaps;

    public BeamsCroSecParallel(Model model, int layer_ind = 0) :
      base(model, new LCSuperPosition(), layer_ind)
    {
      _withCaps = INIReader.Instance().asBool("with_caps", true);
    }

    #region result

    public override void VisitBeam(ModelBeam beam)
    {
      List<IMesh> meshes = new List<IMesh>();
      beam.addCroSecMesh(meshes, _model, _withCaps);
      // Each element writes to its own key in the concurrent dictionary.
      res_meshes_[beam] = meshes;
    }

    public override void VisitTruss(ModelTruss truss)
    {
      List<IMesh> meshes = new List<IMesh>();
      truss.addCroSecMesh(meshes, _model, _withCaps);
      res_meshes_[truss] = meshes;
    }

    /// <summary>
    /// A convenience wrapper for callers that don't need the legend, which is empty here anyway.
    /// </summary>
    public void Result(List<IMesh> meshes)
    {
      List<string> legendTags = new List<string>();
      List<Color> legendColors = new List<Color>();
      result(meshes, ref legendTags, ref legendColors);
    }

    #endregion
  } // BeamsCroSecParallel

  /// <summary>
  /// create meshes from element deformations derived from the nodal displacement vector
  /// for visualization. The mesh will be a closed polyline revolved along the axis of the element
  /// where the coordinates of the axis node of the polyline are moved by the deformations along
  /// the local axises, in other words: the coordinates of the implicit form of the axis are transformed
  /// by the superimposed deformations
  /// </summary>
  public class BeamsResultantDisp : ElementsResultantDisp
  {
    #region ModelElementVisitor

    public BeamsResultantDisp(Model model, LCSuperPosition lcSuperImp, int layer_ind, ResultsRenderLimits render_lims) :
      base(model, lcSuperImp, layer_ind, render_lims)
    {
      WithCaps = INIReader.Instance().asBool("with_caps", true);
    }

    public override void VisitBeam(ModelBeam beam)
    {
      // The values follow the vertices in visit order, as the colouring in the base class expects.
      beam.addResultantDispMesh(_meshes, _model, _res_values, WithCaps);
    }

    public override void VisitTruss(ModelTruss truss)
    {
      truss.addResultantDispMesh(_meshes, _model, _res_values, WithCaps);
    }

    #endregion ModelElementVisitor
  } // BeamsResultantDisp
}
