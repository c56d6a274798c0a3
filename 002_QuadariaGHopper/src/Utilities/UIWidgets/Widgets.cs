/*
 * Builds the option menus a component shows and keeps their state in GH_IO chunks. Each menu holds
 * panels and controls in its Controls list, which can nest to any depth. Write and Read walk that
 * tree in list order, so saved values only come back to the right controls if the same tree has
 * been built, in the same order, before Read runs. Setters raise ValueChanged only when the value
 * really differs. Radio buttons inside a group pass every change to the group, which keeps the
 * MinActive and MaxActive bounds and raises the event itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GH_IO.Serialization;

namespace Quadaria.GHopper.Utilities.UIWidgets
{
    public delegate void ValueChangeEventHandler(object sender, EventArgs e);

    /// <summary>
    /// The menus and their controls; setting a control's value raises its ValueChanged, restoring a saved value does not.
    /// </summary>
    public abstract class GH_Attr_Widget
    {
        protected GH_Attr_Widget() { }

        protected GH_Attr_Widget(int ElementIndex, string UniqueID)
        {
            Index = ElementIndex;
            ID = UniqueID;
        }

        public int Index { get; }
        public string ID { get; }
        public string Name { get; set; }
        public string Header { get; set; }
        public string Desciption { get; set; }
        /// <summary>
        /// Children in display order; a child's position here also names its saved chunk, so
        /// inserting or reordering controls moves saved values onto other controls.
        /// </summary>
        public List<GH_Attr_Widget> Controls { get; } = new List<GH_Attr_Widget>();

        public event ValueChangeEventHandler ValueChanged;

        /// <summary>
        /// Sender is the widget itself, and with no subscribers nothing happens.
        /// </summary>
        protected void OnValueChanged() => ValueChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Depth-first, parent before its children: a menu holding panel P with controls A and B
        /// yields P, A, B.
        /// </summary>
        public IEnumerable<GH_Attr_Widget> Descendants() => Controls.SelectMany(c => new[] { c }.Concat(c.Descendants()));

        // Each control keeps its state in a chunk named by its position in its container.
        internal virtual void Write(GH_IWriter writer)
        {
            // Containers save only their children here; leaf controls override Write without
            // calling this base, so their own Controls are never written.
            for (int i = 0; i < Controls.Count; i++)
                Controls[i].Write(writer.CreateChunk("Control" + i));
        }

        internal virtual void Read(GH_IReader reader)
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                // A missing chunk, as in a file saved before a control existed, leaves that
                // control at its current value.
                GH_IReader chunk = reader.FindChunk("Control" + i);
                if (chunk != null)
                    Controls[i].Read(chunk);
            }
        }
    }

    public class GH_ExtendableMenu : GH_Attr_Widget
    {
        public GH_ExtendableMenu(int ElementIndex, string UniqueID) : base(ElementIndex, UniqueID) { }

        /// <summary>
        /// Starts collapsed until Expand or a saved state says otherwise.
        /// </summary>
        public bool Expanded { get; private set; }
        public List<ExtendedPlug> Inputs { get; } = new List<ExtendedPlug>();
        public List<ExtendedPlug> Outputs { get; } = new List<ExtendedPlug>();

        public void AddControl(GH_Attr_Widget control) => Controls.Add(control);
        public void Expand() => Expanded = true;
        public void Collapse() => Expanded = false;
        public void RegisterInputPlug(ExtendedPlug plug) => Inputs.Add(plug);
        public void RegisterOutputPlug(ExtendedPlug plug) => Outputs.Add(plug);
        public void RegisterOutputPlug(IEnumerable<ExtendedPlug> plugs) => Outputs.AddRange(plugs);

        internal override void Write(GH_IWriter writer)
        {
            writer.SetBoolean("Expanded", Expanded);
            base.Write(writer);
        }

        internal override void Read(GH_IReader reader)
        {
            // Files without the item keep the current state instead of failing on GetBoolean.
            if (reader.ItemExists("Expanded"))
                Expanded = reader.GetBoolean("Expanded");
            base.Read(reader);
        }

        internal static void Write(GH_IWriter writer, List<GH_ExtendableMenu> menus)
        {
            // Menus are numbered Menu0, Menu1 and so on by list position, mirroring the Control
            // chunks inside each menu.
            for (int i = 0; i < menus.Count; i++)
                menus[i].Write(writer.CreateChunk("Menu" + i));
        }

        internal static void Read(GH_IReader reader, List<GH_ExtendableMenu> menus)
        {
            // A null reader makes the whole read a no-op, leaving every menu at its built-in
            // state.
            for (int i = 0; reader != null && i < menus.Count; i++)
            {
                GH_IReader chunk = reader.FindChunk("Menu" + i);
                if (chunk != null)
                    menus[i].Read(chunk);
            }
        }
    }

    public class MenuPanel : GH_Attr_Widget
    {
        public MenuPanel(int ElementIndex, string UniqueID) : base(ElementIndex, UniqueID) { }

        public bool ShowToolTip { get; set; } = true;

        public void AddControl(GH_Attr_Widget control) => Controls.Add(control);
    }

    /// <summary>
    /// Uses the parameterless base constructor, so Index stays 0 and ID stays null.
    /// </summary>
    public class MenuStaticText : GH_Attr_Widget
    {
        public string Text { get; set; }
    }

    public class MenuCheckBox : GH_Attr_Widget
    {
        bool m_active;

        public MenuCheckBox(int ElementIndex, string UniqueID, string text) : base(ElementIndex, UniqueID)
        {
            Text = text;
        }

        public string Text { get; }

        public bool Active
        {
            get => m_active;
            set
            {
                // Same value, no event, so assigning the current state from code does not trigger
                // a re-solve.
                if (value == m_active)
                    return;
                m_active = value;
                OnValueChanged();
            }
        }

        internal override void Write(GH_IWriter writer) => writer.SetBoolean("Active", m_active);

        internal override void Read(GH_IReader reader)
        {
            // Writes the field directly, bypassing the Active setter.
            if (reader.ItemExists("Active"))
                m_active = reader.GetBoolean("Active");
        }
    }

    public class MenuSlider : GH_Attr_Widget
    {
        double m_value;

        /// <summary>
        /// The value is stored as given; neither here nor in the Value setter is it held to the
        /// MinValue..MaxValue range.
        /// </summary>
        public MenuSlider(int ElementIndex, string UniqueID, double minValue, double maxValue, double value, int numDecimals = 2)
            : base(ElementIndex, UniqueID)
        {
            MinValue = minValue;
            MaxValue = maxValue;
            m_value = value;
            NumDecimals = numDecimals;
        }

        public double MinValue { get; }
        public double MaxValue { get; }
        public int NumDecimals { get; }
        public string NumberFormat { get; set; }

        public double Value
        {
            get => m_value;
            set
            {
                // Exact double comparison: any difference, however small, raises ValueChanged.
                if (value == m_value)
                    return;
                m_value = value;
                OnValueChanged();
            }
        }

        internal override void Write(GH_IWriter writer) => writer.SetDouble("Value", m_value);

        internal override void Read(GH_IReader reader)
        {
            if (reader.ItemExists("Value"))
                m_value = reader.GetDouble("Value");
        }
    }

    public class MenuRadioButton : GH_Attr_Widget
    {
        public enum Alignment { Horizontal, Vertical }

        /// <summary>
        /// Internal so the group can switch buttons without going through Active and its routing
        /// back into the group.
        /// </summary>
        internal bool m_active;
        internal MenuRadioButtonGroup m_group;

        public MenuRadioButton(int ElementIndex, string UniqueID, string text, Alignment align = Alignment.Horizontal)
            : base(ElementIndex, UniqueID)
        {
            Text = text;
            Align = align;
        }

        public string Text { get; }
        public Alignment Align { get; }

        // Within a group, a button follows the group's rules and the group reports the change.
        public bool Active
        {
            get => m_active;
            set
            {
                // Outside a group the new state is stored and no event is raised at all.
                if (m_group == null)
                    m_active = value;
                else
                    m_group.Set(m_group.Controls.IndexOf(this), value);
            }
        }

        internal override void Write(GH_IWriter writer) => writer.SetBoolean("Active", m_active);

        internal override void Read(GH_IReader reader)
        {
            if (reader.ItemExists("Active"))
                m_active = reader.GetBoolean("Active");
        }
    }

    public class MenuRadioButtonGroup : GH_Attr_Widget
    {
        public enum LayoutDirection { Horizontal, Vertical }

        public MenuRadioButtonGroup(int ElementIndex, string UniqueID) : base(ElementIndex, UniqueID) { }

        public LayoutDirection Direction { get; set; }
        public int MaxActive { get; set; } = 1;
        public int MinActive { get; set; }

        /// <summary>
        /// Casts every control, so the group must contain only buttons, as AddButton ensures;
        /// anything else throws when enumerated.
        /// </summary>
        IEnumerable<MenuRadioButton> Buttons => Controls.Cast<MenuRadioButton>();

        public void AddButton(MenuRadioButton button)
        {
            // The group is set before the button is listed, so from then on its Active setter
            // routes through Set.
            button.m_group = this;
            Controls.Add(button);
        }

        public List<bool> GetPattern() => Buttons.Select(b => b.m_active).ToList();

        /// <summary>
        /// Positions of the active buttons: a pattern of false, true, true gives 1, 2.
        /// </summary>
        public List<int> GetActiveInt() => Enumerable.Range(0, Controls.Count).Where(i => ((MenuRadioButton)Controls[i]).m_active).ToList();

        /// <summary>
        /// Only turns a button on; an index outside Controls throws from the list indexer.
        /// </summary>
        public void SetActive(int index) => Set(index, true);

        // Activating beyond MaxActive releases the other active buttons; deactivating below MinActive is refused.
        internal void Set(int index, bool active)
        {
            var button = (MenuRadioButton)Controls[index];
            // No change, no event.
            if (button.m_active == active)
                return;
            if (active)
            {
                button.m_active = true;
                // Others are released in list order while too many remain active. With MaxActive
                // 2, buttons 0 and 1 active and button 2 switched on, the count is 3, so button 0
                // is released and button 1 stays. With the default MaxActive 1 only the new button
                // remains.
                foreach (MenuRadioButton other in Buttons.Where(b => b != button && b.m_active).ToList())
                    if (Buttons.Count(b => b.m_active) > MaxActive)
                        other.m_active = false;
            }
            else if (Buttons.Count(b => b.m_active) > MinActive)
                button.m_active = false;
            else
                return;
            // The group, not the button, is the sender.
            OnValueChanged();
        }
    }

    public class MenuDropDown : GH_Attr_Widget
    {
        public class Entry
        {
            public Entry(string name, string content, int index)
            {
                this.name = name;
                this.content = content;
                // Index is the list position at the time of adding; after Clear numbering starts
                // again at 0.
                this.index = index;
            }

            public string name { get; }
            public string content { get; }
            public int index { get; }
        }

        int m_value;

        public MenuDropDown(int ElementIndex, string UniqueID, string UniqueName) : base(ElementIndex, UniqueID)
        {
            // The third argument goes into Name, not Header or ID.
            Name = UniqueName;
        }

        public List<Entry> Items { get; } = new List<Entry>();
        public int VisibleItemCount { get; set; }

        public int Value
        {
            get => m_value;
            set
            {
                // Not checked against Items here; any int is stored.
                if (value == m_value)
                    return;
                m_value = value;
                OnValueChanged();
            }
        }

        public void AddItem(string name, string content) => Items.Add(new Entry(name, content, Items.Count));

        public void Clear()
        {
            Items.Clear();
            // Resets the field directly, so no ValueChanged even if the selection was non-zero.
            m_value = 0;
        }

        /// <summary>
        /// Only the selection number is saved, not the entries; the item list has to be rebuilt in
        /// the same order for the value to point at the same entry.
        /// </summary>
        internal override void Write(GH_IWriter writer) => writer.SetInt32("Value", m_value);

        internal override void Read(GH_IReader reader)
        {
            if (reader.ItemExists("Value"))
                m_value = reader.GetInt32("Value");
        }
    }
}
