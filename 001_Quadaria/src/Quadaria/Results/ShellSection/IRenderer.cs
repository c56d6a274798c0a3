/*
 * Renders a ShellSectionState using the given renderer info.
 */
using Quadaria.Geometry;
using Quadaria.PreviewData;

namespace Quadaria.Results.ShellSection
{
  public interface IRenderer
  {
    void Render(ShellSectionState state, ShellSec_RendererInfo renderArg);
  }
}
