/*
 * Gives components attributes that carry menus of widgets. The menus are built in Setup each time
 * attributes are created, and their values are saved and loaded with the component. Read fills the
 * existing menus, so Setup must create them with the same structure before loading.
 * OnComponentLoaded runs after the base component has been read.
 */
using System.Collections.Generic;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

namespace Quadaria.GHopper.Utilities.UIWidgets
{
    /// <summary>
    /// A component whose attributes carry menus of widgets (set up once in Setup); the widget values are kept with the component.
    /// </summary>
    public class GH_ExtendableComponentAttributes : GH_ComponentAttributes
    {
        public GH_ExtendableComponentAttributes(GH_ExtendableComponent owner) : base(owner) { }

        public List<GH_ExtendableMenu> Menus { get; } = new List<GH_ExtendableMenu>();

        public float MinWidth { get; set; }

        public void AddMenu(GH_ExtendableMenu menu) => Menus.Add(menu);
    }

    public abstract class GH_ExtendableComponent : GH_Component
    {
        protected GH_ExtendableComponent(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        /// <summary>
        /// With attributes of another kind, an empty list is used, so saving writes no menu values
        /// and loading reads none.
        /// </summary>
        List<GH_ExtendableMenu> Menus => (Attributes as GH_ExtendableComponentAttributes)?.Menus ?? new List<GH_ExtendableMenu>();

        /// <summary>
        /// Setup is called each time attributes are created, with the new attributes, so menus are
        /// rebuilt there.
        /// </summary>
        public override void CreateAttributes()
        {
            var attr = new GH_ExtendableComponentAttributes(this);
            m_attributes = attr;
            Setup(attr);
        }

        protected virtual void Setup(GH_ExtendableComponentAttributes attr) { }

        protected virtual void OnComponentLoaded() { }

        protected virtual void OnComponentReset(GH_ExtendableComponentAttributes attr) { }

        // The menu control with this id, for a host that sets menu values.
        public GH_Attr_Widget FindWidget(string id) => Menus.SelectMany(m => m.Descendants()).FirstOrDefault(w => w.ID == id);

        public override bool Write(GH_IWriter writer)
        {
            // Menu values go into their own "Menus" chunk before the base component data.
            GH_ExtendableMenu.Write(writer.CreateChunk("Menus"), Menus);
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            // Loads values into the menus that already exist; OnComponentLoaded then runs after
            // the base data is read.
            GH_ExtendableMenu.Read(reader.FindChunk("Menus"), Menus);
            bool result = base.Read(reader);
            OnComponentLoaded();
            return result;
        }
    }
}
