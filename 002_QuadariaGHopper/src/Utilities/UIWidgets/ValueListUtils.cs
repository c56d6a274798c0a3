using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;

namespace Quadaria.GHopper.Utilities.UIWidgets
{
    /// <summary>
    /// "Expand ValueLists": value-list sources for enum-like inputs, kept filled with the current option names.
    /// </summary>
    public static class ValueListUtils
    {
        // Gives the input a value list as source (unless it has one) and fills it with the options.
        public static void expandValueList(GH_Component component, int input,
            GH_ValueListMode mode = GH_ValueListMode.DropDown, List<string> valueList_options = null)
        {
            IGH_Param param = component.Params.Input[input];
            if (!param.Sources.OfType<GH_ValueList>().Any())
            {
                var list = new GH_ValueList { ListMode = mode };
                component.OnPingDocument()?.AddObject(list, false);
                param.AddSource(list);
            }
            if (valueList_options != null)
                updateValueLists(component, input, valueList_options, null, mode);
        }

        // Refills the input's value lists whose items differ from the options: numeric inputs get the
        // option's index as value, the others its name as text, unless values are given.
        public static void updateValueLists(GH_Component component, int input, List<string> valueList_options,
            List<string> values = null, GH_ValueListMode mode = GH_ValueListMode.DropDown)
        {
            IGH_Param param = component.Params.Input[input];
            bool numeric = param is Param_Integer || param is Param_Number;
            List<string> names = valueList_options;
            List<string> expressions = names.Select((n, i) => values?[i] ?? (numeric ? i.ToString() : "\"" + n + "\"")).ToList();
            foreach (GH_ValueList list in param.Sources.OfType<GH_ValueList>())
            {
                if (list.ListItems.Select(i => i.Name).SequenceEqual(names) && list.ListItems.Select(i => i.Expression).SequenceEqual(expressions))
                    continue;
                // The selection is kept by name.
                var selected = new HashSet<string>(list.SelectedItems.Select(i => i.Name));
                list.ListItems.Clear();
                for (int i = 0; i < names.Count; i++)
                    list.ListItems.Add(new GH_ValueListItem(names[i], expressions[i]) { Selected = selected.Contains(names[i]) });
                list.ListMode = mode;
                // The new items reach the input in the next solution.
                component.OnPingDocument()?.ScheduleSolution(1, doc => list.ExpireSolution(false));
            }
        }
    }
}
