/*
 * Draws each text of a ShellSec_NumberRenderer, centered, at the position with the same index,
 * using one color and height for all. RegisterRenderer must supply that renderer type before
 * DrawView, since Texts is indexed up to the Positions count.
 */
using Grasshopper.Kernel;
using Quadaria.GHopper.Geometry;
using Quadaria.Results.ShellSection;

namespace Quadaria.GHopper.Results
{
    public class DrawNumbersOnGh : IDrawViewBehaviour
    {
        private IGH_PreviewArgs args;
        private ShellSec_NumberRenderer renderer;

        public DrawNumbersOnGh(IGH_PreviewArgs args)
        {
            this.args = args;
        }

        public void DrawView()
        {
            for (int i = 0; i < renderer.Positions.Count; i++)
                args.Display.Draw2dText(renderer.Texts[i], renderer.Color, ToRhino.Convert(renderer.Positions[i]), true, renderer.Height);
        }

        public void RegisterRenderer(IRenderer renderer)
        {
            this.renderer = renderer as ShellSec_NumberRenderer;
        }
    }
}
