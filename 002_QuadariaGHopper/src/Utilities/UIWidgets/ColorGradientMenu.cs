/*
 * Adds a "Color Gradient" submenu to a component's context menu and keeps the chosen entry as an
 * index into a fixed table of colour gradients. Picking an entry stores its index and recomputes
 * the owning component. The component asks isSet before calling plotColors, because index -1, the
 * Default entry, has no gradient.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Quadaria.GHopper.Utilities.UIWidgets
{
    /// <summary>
    /// Context-menu choice of a colour gradient for result plots; no choice (index -1) leaves the plot colours to the model.
    /// </summary>
    public class ColorGradientMenu
    {
        /// <summary>
        /// Parallel to s_gradients: the name at index i labels the gradient at index i.
        /// </summary>
        static readonly string[] s_names = { "Spectrum", "Heat", "Blue-White-Red", "Greyscale" };
        static readonly Color[][] s_gradients =
        {
            new[] { Color.Blue, Color.Cyan, Color.Lime, Color.Yellow, Color.Red },
            new[] { Color.Black, Color.DarkRed, Color.Red, Color.Yellow, Color.White },
            new[] { Color.Blue, Color.White, Color.Red },
            new[] { Color.Black, Color.White },
        };

        readonly GH_Component m_owner;

        public ColorGradientMenu(GH_Component owner)
        {
            m_owner = owner;
        }

        public int gradientIndex { get; set; } = -1;

        /// <summary>
        /// False for -1 and for any index outside the table.
        /// </summary>
        public bool isSet => gradientIndex >= 0 && gradientIndex < s_gradients.Length;

        /// <summary>
        /// Valid only when isSet; each call returns a new list.
        /// </summary>
        public List<Color> plotColors() => s_gradients[gradientIndex].ToList();

        public void AppendColorGradientMenu(ToolStripDropDown menu)
        {
            ToolStripMenuItem item = GH_DocumentObject.Menu_AppendItem(menu, "Color Gradient");
            // Starting at -1 adds the Default entry first; the current choice is shown checked.
            for (int i = -1; i < s_names.Length; i++)
            {
                // A local copy, so each menu item's handler keeps its own index instead of the
                // loop variable.
                int index = i;
                item.DropDownItems.Add(new ToolStripMenuItem(i < 0 ? "Default" : s_names[i], null, (s, e) =>
                {
                    gradientIndex = index;
                    // Recomputes the owner so that the plots are redrawn with the new colours.
                    m_owner.ExpireSolution(true);
                }) { Checked = i == gradientIndex });
            }
        }
    }
}
