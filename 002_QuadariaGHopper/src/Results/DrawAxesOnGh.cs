/*
 * Draws a shell section's local axes as arrows in the Grasshopper viewport. RegisterRenderer must
 * be called with a ShellSec_LocalAxesRenderer before DrawView, because DrawView reads that
 * renderer's origins, axes and colors; any other renderer type leaves the field null.
 */
using System;
using System.Text;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Quadaria.Results.ShellSection;
using Quadaria.GHopper.Geometry;

namespace Quadaria.GHopper.Results
{
    public class DrawAxesOnGh : IDrawViewBehaviour
    {
        private IGH_PreviewArgs _args;
        private ShellSec_LocalAxesRenderer _renderer;

        public DrawAxesOnGh(IGH_PreviewArgs args)
        {
            _args = args;
        }

        public void DrawView()
        {
            for(int i = 0; i < _renderer.Origins.Count; i++)
            {
                var position = ToRhino.Convert(_renderer.Origins[i]);
                var rhAxes = ToRhino.Convert(_renderer.AxesList[i]);
                var rhColors = _renderer.AxesColors;

                // Each origin gets exactly three arrows. Arrow j runs from the origin to the j-th
                // converted axis end point and takes the j-th entry of AxesColors.
                for (int j = 0; j < 3; j++)
                {
                    var line = new Line(position, rhAxes[j]);
                    _args.Display.DrawArrow(line, rhColors[j]);
                }
            }
        }

        public void RegisterRenderer(IRenderer renderer)
        {
            _renderer = renderer as ShellSec_LocalAxesRenderer;
        }
    }
}
