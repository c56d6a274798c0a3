/*
 * Lets renderers be registered and a view be drawn.
 */
namespace Quadaria.Results.ShellSection
{
  public interface IDrawViewBehaviour
  {
    void RegisterRenderer(IRenderer renderer);
    void DrawView();
  }
}
