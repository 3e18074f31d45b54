// Stand-in for the DockDotNET docking library (not served by any registry here): each docked window
// sits in a container of its own under a caption, docked to a side of its parent container with a
// splitter on its inner edge, or filling the parent's rest; a hidden window gives its room to the others.
namespace DockDotNET
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public enum DockContainerType { Document, ToolWindow, BorderPanel }
    public enum DockVisualStyle { VisualStudio2005 }

    /// <summary>A form shown as a panel inside a DockContainer.</summary>
    public class DockWindow : Form
    {
        private bool isVisible;

        public DockContainerType DockType { get; set; }
        public bool HideOnClose { get; set; }

        /// <summary>The container this window was docked into.</summary>
        public DockContainer HostContainer { get; internal set; }

        /// <summary>Whether the panel shows; a hidden panel's room goes to its neighbours.</summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                HostContainer?.ArrangeAll();
            }
        }
    }

    /// <summary>
    /// Holds one window under its caption, and around it the containers docked into this one, in
    /// the order they were docked.
    /// </summary>
    public class DockContainer : Panel
    {
        private DockWindow window;
        private Label caption;
        private Splitter splitter;
        private DockStyle side;
        private Size restore;
        private readonly List<DockContainer> docked = new List<DockContainer>();

        public int SplitterWidth { get; set; } = 4;

        /// <summary>Docks the window in a new container at the given side of this one's rest.</summary>
        public void DockWindow(DockWindow window, DockStyle style)
        {
            DockContainer host = new DockContainer();
            host.Dock = host.side = style;
            host.SplitterWidth = SplitterWidth;
            host.window = window;
            host.caption = new Label();
            host.caption.Text = window.Text;
            host.caption.Dock = DockStyle.Top;
            host.caption.Height = 18;
            host.caption.TextAlign = ContentAlignment.MiddleLeft;
            host.caption.BackColor = SystemColors.ActiveCaption;
            host.caption.ForeColor = SystemColors.ActiveCaptionText;
            window.TopLevel = false;
            window.FormBorderStyle = FormBorderStyle.None;
            window.Dock = DockStyle.Fill;
            host.Controls.Add(window);
            host.Controls.Add(host.caption);
            window.HostContainer = host;
            // Controls dock from the back of the z-order: the new container goes inside the earlier
            // ones, and this container's own caption and window take what is left.
            Controls.Add(host);
            host.BringToFront();
            if (style != DockStyle.Fill)
            {
                host.splitter = new Splitter();
                host.splitter.Dock = style;
                host.splitter.Size = new Size(SplitterWidth, SplitterWidth);
                Controls.Add(host.splitter);
                host.splitter.BringToFront();
            }
            if (this.window != null)
            {
                caption.BringToFront();
                this.window.BringToFront();
            }
            docked.Add(host);
            host.ArrangeAll();
        }

        /// <summary>Whether this container's window or one docked into it is visible.</summary>
        private bool Shows()
        {
            return window != null && window.IsVisible || docked.Exists(c => c.Shows());
        }

        /// <summary>Arranges all containers from the outermost one in, so that a window is shown
        /// only once its container is.</summary>
        internal void ArrangeAll()
        {
            Control c = this;
            while (c.Parent is DockContainer)
            {
                c = c.Parent;
            }
            ((DockContainer)c).Arrange();
        }

        /// <summary>
        /// Shows the parts that hold a visible window. When the part that fills the rest (this
        /// container's window, or a container docked with Fill) is hidden, the last docked part that
        /// shows fills it instead, and gets its own size back once that part shows again.
        /// </summary>
        private void Arrange()
        {
            bool filled = window == null || window.IsVisible;
            if (window != null)
            {
                window.Visible = caption.Visible = window.IsVisible;
            }
            for (int i = docked.Count - 1; i >= 0; i--)
            {
                DockContainer c = docked[i];
                bool shown = c.Shows();
                filled &= shown || c.side != DockStyle.Fill;
                DockStyle style = shown && !filled ? DockStyle.Fill : c.side;
                if (style != c.Dock)
                {
                    if (style == DockStyle.Fill)
                    {
                        c.restore = c.Size;
                    }
                    c.Dock = style;
                    if (style != DockStyle.Fill)
                    {
                        c.Size = c.restore;
                    }
                }
                c.Visible = shown;
                c.Arrange();
                if (c.splitter != null)
                {
                    c.splitter.Visible = shown && style != DockStyle.Fill;
                }
                filled |= shown;
            }
        }
    }

    /// <summary>The outermost container, filling the main window.</summary>
    public class DockManager : DockContainer
    {
        public static bool FastMoveDraw;
        public static DockVisualStyle Style;
        public DockManager(IContainer container) { }
        public int DockBorder { get; set; }
        public DockContainerType DockType { get; set; }
        public bool FastDrawing { get; set; }
        public bool ShowIcons { get; set; }
        public DockVisualStyle VisualStyle { get; set; }
    }
}
