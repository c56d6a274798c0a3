/*
 * Describes the units a switcher component can switch between. Each unit holds its own input and
 * output parameters, wrapped one by one in ExtendedPlug, together with its menus. The manager
 * keeps the units in registration order for the switcher to choose from.
 */
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace Quadaria.GHopper.Utilities.UIWidgets
{
    /// <summary>
    /// An evaluation unit of a switcher component: its own inputs, outputs and menus, added after the shared ones while it is active.
    /// </summary>
    public class ExtendedPlug
    {
        /// <summary>
        /// Only holds the parameter, which the switcher registers on the component and unregisters
        /// again.
        /// </summary>
        public ExtendedPlug(IGH_Param parameter)
        {
            Parameter = parameter;
        }

        public IGH_Param Parameter { get; }
    }

    public class EvaluationUnit
    {
        public EvaluationUnit(string name, string display_name, string description, Bitmap key = null)
        {
            Name = name;
            DisplayName = display_name;
            Description = description;
            Icon = key;
        }

        /// <summary>
        /// A value that is not a GH_ExtendableMenu is ignored.
        /// </summary>
        public EvaluationUnit(string name, string display_name, string description, object additionalMenu)
            : this(name, display_name, description)
        {
            if (additionalMenu is GH_ExtendableMenu menu)
                AddMenu(menu);
        }

        public string Name { get; }
        public string DisplayName { get; }
        public string Description { get; }
        public Bitmap Icon { get; set; }
        public List<ExtendedPlug> Inputs { get; } = new List<ExtendedPlug>();
        public List<ExtendedPlug> Outputs { get; } = new List<ExtendedPlug>();
        public List<GH_ExtendableMenu> Menus { get; } = new List<GH_ExtendableMenu>();

        public void AddMenu(GH_ExtendableMenu menu) => Menus.Add(menu);

        /// <summary>
        /// Parameters are set up here and only placed on a component when the switcher activates
        /// the unit.
        /// </summary>
        public void RegisterInputParam(IGH_Param param, string name, string nickname, string description,
            GH_ParamAccess access = GH_ParamAccess.item, IGH_Goo defValue = null)
        {
            Describe(param, name, nickname, description, access);
            // The default becomes the parameter's own (persistent) data, as the host's input managers do.
            if (defValue != null)
                param.GetType().GetMethod("SetPersistentData", new[] { typeof(object[]) })?.Invoke(param, new object[] { new object[] { defValue } });
            // Registration order is the order in which the unit's inputs follow the component's
            // shared ones.
            Inputs.Add(new ExtendedPlug(param));
        }

        public void RegisterOutputParam(IGH_Param param, string name, string nickname, string description,
            GH_ParamAccess access = GH_ParamAccess.item)
        {
            Describe(param, name, nickname, description, access);
            Outputs.Add(new ExtendedPlug(param));
        }

        /// <summary>
        /// Sets the parameter's name, nickname, description and access in one place for inputs and
        /// outputs.
        /// </summary>
        static void Describe(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
        {
            param.Name = name;
            param.NickName = nickname;
            param.Description = description;
            param.Access = access;
        }
    }

    /// <summary>
    /// Registration order matters: the switcher falls back to the first unit when no default is
    /// named.
    /// </summary>
    public class EvaluationUnitManager
    {
        public List<EvaluationUnit> Units { get; } = new List<EvaluationUnit>();

        public void RegisterUnit(EvaluationUnit unit) => Units.Add(unit);
    }
}
