/*
 * Holds the display settings that shell-section renderers read. Text colour, format and height
 * come from INI entries with defaults black, "{0:f}" and 20, while the result dictionaries are
 * left null for subclasses to fill.
 */
using System.Collections.Generic;
using System.Drawing;
using Quadaria.Utilities;

namespace Quadaria.Results.ShellSection
{
  public abstract class ShellSec_RendererInfo
  {
    public bool DisplayMesh { get; set; } = true;
    public double ScaleAxes { get; set; } = 1;
    public Color TextColor { get; set; } = INIReader.Instance().asColor("crosec_text_color", Color.FromName("Black"));

    public string TextFormat { get; set; } =
      INIReader.Instance().asString("crosec_force_number_fmt", "{0:f}");

    public int TextHeight { get; set; } = INIReader.Instance().asInt("crosec_text_height", 20);

    /// <summary>
    /// BaseMeshObject matters to ShellSec_MeshRenderer only when DisplaySmooth is set: Element
    /// treats values as one per segment, Vertex as one per polyline point.
    /// </summary>
    protected ShellSec_RendererInfo(ShellSec_BaseObj baseObj)
    {
      BaseMeshObject = baseObj;
    }
    public bool DisplayText { get; set; }

    public bool DisplaySmooth { get; set; }

    public bool DisplayAxes { get; set; }

    public Dictionary<ShellSecResult, bool> DisplayResults { get; set; }

    public Dictionary<ShellSecResult, double> ScaleResults { get; set; }

    public ShellSec_BaseObj BaseMeshObject { get; set; }

    public string LcName { get; set; }

    public Dictionary<ShellSecResult, Color> ColorPos { get; set; }

    public Dictionary<ShellSecResult, Color> ColorNeg { get; set; }
  }
}
