/*
 * Builds, on first access, the list of Grasshopper cross-section wrappers from
 * CrossSectionValues.csv in the folder that crosssectionsPath returns. That same object is then
 * handed to every caller until ClearSingleton drops it. After that, the next access reads the file
 * again, so edits to the CSV show up only after a clear.
 */
using System.Collections.Generic;
using System.IO;
using Quadaria.CrossSections;
using Quadaria.GHopper.Utilities;

namespace Quadaria.GHopper.CrossSections
{
    /// <summary>
    /// Process-wide lazy table of the cross sections read from CrossSections/CrossSectionValues.csv beside the plug-in.
    /// </summary>
    public sealed class Default_CroSec_Table
    {
        public List<GH_CrossSection> gh_crosecs;

        static readonly object padlock = new object();
        static Default_CroSec_Table instance = null;

        Default_CroSec_Table()
        {
            var table = new CroSecTable();
            table.read(Path.Combine(Quadaria.Utilities.Utils.crosssectionsPath(), "CrossSectionValues.csv"));
            gh_crosecs = ToGH.Values(table.crosecs);
        }

        public static Default_CroSec_Table Instance
        {
            get
            {
                // The lock makes the null check and the construction one step, so concurrent first
                // accesses read the file only once and all get the same table.
                lock (padlock)
                {
                    return instance ?? (instance = new Default_CroSec_Table());
                }
            }
        }

        public static void ClearSingleton()
        {
            lock (padlock)
            {
                instance = null;
            }
        }
    }
}
