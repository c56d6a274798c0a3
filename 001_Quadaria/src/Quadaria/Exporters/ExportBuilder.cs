/*
 * Declares the steps an export format implements, from newProduct through materials, sections,
 * nodes, elements, load cases, supports and loads to finishProduct. It also keeps one log shared
 * by all steps. buildMeshLoad is the only step with an empty default.
 */
using System.Text;
using Quadaria.Models;
using Quadaria.Elements;
using Quadaria.CrossSections;
using Quadaria.Materials;
using Quadaria.Nodes;
using Quadaria.Loads;
using Quadaria.Supports;

namespace Quadaria.Exporters
{
  /// <summary>
  /// Builder steps driven by ExportDirector; subclasses write one export format and log what they cannot export.
  /// </summary>
  public abstract class ExportBuilder
  {
    private readonly StringBuilder _log = new StringBuilder();

    public abstract void newProduct();
    public abstract void buildMaterial(FemMaterial material, int material_ind);
    public abstract void buildCroSec(CroSec crosec);
    public abstract void buildVertex(Node v);
    public abstract void buildElement(ModelElement e, Model model);
    public abstract void buildLoadCase(int lc_ind, Model model);
    public abstract void buildSupport(Support s);
    public abstract void buildPointLoad(PointLoad p);
    public abstract void buildElementLoad(ModelElement elem, Model model);
    public virtual void buildMeshLoad(MeshLoad ml) { }
    public abstract void finishProduct();

    public StringBuilder getLog() { return _log; }

    protected void logErrorMsg(string msg)
    {
      // Each message goes on its own line. getLog returns this same builder, not a copy.
      _log.AppendLine(msg);
    }
  }
}
