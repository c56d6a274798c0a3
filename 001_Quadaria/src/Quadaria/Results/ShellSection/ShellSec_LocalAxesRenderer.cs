/*
 * Builds a scaled local axis triad at the midpoint of each segment of every shell-section
 * polyline, then asks the registered draw behaviour to redraw.
 */
using System.Collections.Generic;
using System.Drawing;
using Quadaria.Geometry;

namespace Quadaria.Results.ShellSection
{
  public class ShellSec_LocalAxesRenderer : IRenderer
  {
    private readonly IDrawViewBehaviour _drawViewBehaviour;

    public Color[] AxesColors { get; } = {Color.FromName("Red"), Color.FromName("Green"), Color.FromName("Blue")};

    public ShellSec_LocalAxesRenderer(IDrawViewBehaviour drawViewBeh)
    {
      _drawViewBehaviour = drawViewBeh;
      // Registration happens once, here. Render only triggers DrawView on this same behaviour.
      _drawViewBehaviour.RegisterRenderer(this);
    }

    public List<Point3> Origins { get; set; }
    public List<Vector3[]> AxesList { get; set; }

    public void Render(
      ShellSectionState state,
      ShellSec_RendererInfo arg)
    {
      // create the scaled axes and origins
      var scale = arg.ScaleAxes;
      AxesList = new List<Vector3[]>();
      Origins = new List<Point3>();
      for (int i = 0; i < state.Polylines.Count; i++)
      {
        var polyline = state.Polylines[i];
        var polyNormals = state.Normals[i];
        for (int j = 0; j < polyline.Count -1; j++)
        {
          var point = 0.5*(polyline[j + 1] + polyline[j]);
          var vec = new Vector3[3];
          // x is the unit segment direction, z is the segment's normal, and y is the unitized z ^
          // x. All three are multiplied by ScaleAxes, and z keeps the normal's own length.
          vec[0] = scale * (polyline[j + 1] - polyline[j]).Unitized;
          vec[2] = scale * polyNormals[j];
          vec[1] = scale * (vec[2] ^ vec[0]).Unitized;
          AxesList.Add(vec);
          Origins.Add(point);
        }
      }
      
      DrawView();
    }

    private void DrawView()
    {
      _drawViewBehaviour.DrawView();
    }
  }
}
