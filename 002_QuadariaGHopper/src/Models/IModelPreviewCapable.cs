/*
 * Contract for types that produce a GH_Model to preview a given Model.
 */
using Quadaria.Models;
using Quadaria.Loads;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace Quadaria.GHopper.Models
{
  public interface IModelPreviewCapable
  {

    GH_Model GetPreviewData(Model model);
  }
}
