/*
 * Static extension helpers that turn a radio-button pattern into a load orientation, widen the
 * item counts of a DataTreeStructure to fit several trees, and convert every number in a tree to
 * base units.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Quadaria.GHopper.Utilities.UIWidgets;
using Quadaria.Loads;
using Quadaria.Utilities;

namespace Quadaria.GHopper.Utilities
{
    public static class ExtensionsUtilities
    {
        public static void GetValueFrom(this ref LoadOrientation loadOrientation, MenuRadioButtonGroup buttonGroup)
        {
            // The last true entry wins, and if none is true the value stays as passed in. Example:
            // the pattern false,true,false gives (LoadOrientation)1.
            List<bool> pattern = buttonGroup.GetPattern();
            for (int i = 0; i < pattern.Count; i++)
            {
                if (pattern[i])
                    loadOrientation = (LoadOrientation)i;
            }
        }

        public static void Update<T>(
            this DataTreeStructure tree_struct, params GH_Structure<T>[] trees)
            where T : IGH_Goo
        {
            // Null or empty arguments leave the structure untouched, and null trees within the
            // array are skipped.
            if (trees == null || !trees.Any())
                return;
            foreach (var tree in trees)
            {
                if (tree is null)
                    continue;
                tree_struct.setBranchCount(tree.Branches.Count);
                // Each item count only grows, taking the larger of the stored count and this
                // tree's branch size.
                for (int i = 0; i < tree.Branches.Count; i++)
                {
                    tree_struct.item_count[i] =
                        tree_struct.item_count[i] > tree.Branches[i].Count
                        ? tree_struct.item_count[i] : tree.Branches[i].Count;
                }

                // Branches past this tree's end take at least the size of its last branch.
                // Example: branch sizes 2 and 4 against stored counts 1,1,1 give 2,4,4.
                if (tree.Branches.Count > 0)
                {
                    int last_branch_item_count = tree.Branches[tree.Branches.Count - 1].Count;
                    for (int i = tree.Branches.Count; i < tree_struct.Count(); i++)
                    {
                        tree_struct.item_count[i] =
                            tree_struct.item_count[i] > last_branch_item_count
                            ? tree_struct.item_count[i] : last_branch_item_count;
                    }
                }
            }
        }

        public static GH_Structure<GH_Number> ToBase(
            this UnitConversion unitConversion,
            GH_Structure<GH_Number> numbers)
        {
            // Values are converted on the result of Duplicate, one element of its flattened
            // sequence at a time.
            GH_Structure<GH_Number> ghStructure = numbers.Duplicate();
            for (int i = 0; i < ghStructure.DataCount; i++)
                ghStructure.ElementAt(i).Value = unitConversion.toBase(ghStructure.ElementAt(i).Value);
            return ghStructure;
        }
    }
}
