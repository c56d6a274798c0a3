// Stand-in for the visual-programming host's canvas side, written from the plug-in's calls: object attributes, canvas events, help pages.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI
{
    public class GH_CanvasMouseEvent : EventArgs
    {
        public MouseButtons Button { get; set; }
        public PointF CanvasLocation { get; set; }
    }
}

namespace Grasshopper.GUI.Canvas
{
    public enum GH_CanvasChannel { Wires, Objects, Overlay }
    public enum GH_ObjectResponse { Ignore, Capture, Release, Handled }

    public class GH_Canvas { }
}

namespace Grasshopper.GUI.HTML
{
    public enum GH_HtmlFormatterPalette { Black, Gray, Green, Neutral, Text, Warning }

    public class GH_HtmlFormatter
    {
        readonly List<string> m_remarks = new List<string>();

        public GH_HtmlFormatter(object owner) { }

        public string Title { get; set; }
        public string Description { get; set; }
        public string ContactURI { get; set; }
        /// <summary>
        /// Both palettes are ignored, and HtmlFormat builds a bare page of encoded paragraphs; the
        /// host's formatter styles each remark with the palettes given.
        /// </summary>
        public void AddRemark(string remark, GH_HtmlFormatterPalette titlePalette, GH_HtmlFormatterPalette bodyPalette) => m_remarks.Add(remark);

        public string HtmlFormat() => "<html><body><h1>" + WebUtility.HtmlEncode(Title) + "</h1><p>" + WebUtility.HtmlEncode(Description) + "</p>"
            + string.Concat(m_remarks.Select(r => "<p>" + WebUtility.HtmlEncode(r) + "</p>")) + "<p>" + WebUtility.HtmlEncode(ContactURI) + "</p></body></html>";
    }
}

namespace Grasshopper.Kernel
{
    public interface IGH_Attributes
    {
        IGH_DocumentObject DocObject { get; }
        RectangleF Bounds { get; set; }
        PointF Pivot { get; set; }
        void ExpireLayout();
        void PerformLayout();
    }

    public abstract class GH_Attributes<T> : IGH_Attributes where T : IGH_DocumentObject
    {
        protected GH_Attributes(T owner) { Owner = owner; }

        public T Owner { get; }
        public IGH_DocumentObject DocObject => Owner;
        public virtual RectangleF Bounds { get; set; }
        public virtual PointF Pivot { get; set; }
        public virtual void ExpireLayout() { }
        public void PerformLayout() => Layout();
        protected virtual void Layout() { }
        protected virtual void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) { }
        public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
        public virtual GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
        public virtual GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
        public virtual GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
    }
}

namespace Grasshopper.Kernel.Attributes
{
    public class GH_ComponentAttributes : GH_Attributes<IGH_Component>
    {
        /// <summary>
        /// Adds nothing to the empty base, whereas the host's component attributes lay out and draw
        /// the component with its parameter grips.
        /// </summary>
        public GH_ComponentAttributes(IGH_Component owner) : base(owner) { }
    }
}
