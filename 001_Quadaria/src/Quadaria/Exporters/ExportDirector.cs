using System;
using System.Collections.Generic;
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.CrossSections;
using Quadaria.Nodes;

namespace Quadaria.Exporters
{
  /// <summary>
  /// Drives an ExportBuilder through a fixed order of steps: materials, sections, nodes, elements,
  /// load cases, then supports and loads.
  /// </summary>
  public class ExportDirector
  {
    public void ConstructExport(Quadaria.Models.Model m, ExportBuilder eb)
    {
      // newProduct must come first and finishProduct last, so that every build call falls between
      // them.
      eb.newProduct();
      // make material instances
      int i = 0;
      // Material indices are assigned by position, starting at 0.
      foreach (Quadaria.Materials.FemMaterial mat in m.materials)
        eb.buildMaterial(mat, i++);

      // make cross section instances
      Dictionary<Guid, bool> crosec_underEvaluation = new Dictionary<Guid, bool>();
      foreach (ModelElement elem in m.elems)
      {
        // Elements that share a section guid produce only one section entry; sections used by no
        // element are not exported.
        if (!crosec_underEvaluation.ContainsKey(elem.crosec.guid))
        {
          eb.buildCroSec(elem.crosec);
          crosec_underEvaluation[elem.crosec.guid] = true;
        }
      }

      // make the node instances
      foreach (Node node in m.nodes)
        eb.buildVertex(node);

      // make element instances
      foreach (ModelElement elem in m.elems)
        eb.buildElement(elem, m);

      // make the load case instances
      for (int c = 0; c < m.numLC; c++)
        eb.buildLoadCase(c, m);

      // make supports
      foreach (var support in m.supports)
        eb.buildSupport(support);

      // make nodal load instances
      foreach (var pointload in m.ploads)
        eb.buildPointLoad(pointload);

      // make element load instances
      foreach (ModelElement elem in m.elems)
        eb.buildElementLoad(elem, m);

      // make mesh load instances
      foreach (var meshload in m.mloads)
        eb.buildMeshLoad(meshload);

      eb.finishProduct();
    }
  }
}
