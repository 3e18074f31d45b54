// Stand-in for the DockDotNET docking library (not served by any registry here).
namespace DockDotNET
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public enum DockContainerType { Document, ToolWindow, BorderPanel }
    public enum DockVisualStyle { VisualStudio2005 }

    public class DockWindow : Form
    {
        public DockContainerType DockType { get; set; }
        public bool HideOnClose { get; set; }
        public bool IsVisible { get; set; }
        public DockContainer HostContainer { get; internal set; }
    }

    public class DockContainer : Panel
    {
        public void DockWindow(DockWindow window, DockStyle style)
        {
            DockContainer host = new DockContainer();
            host.Dock = style;
            window.TopLevel = false;
            window.FormBorderStyle = FormBorderStyle.None;
            window.Dock = DockStyle.Fill;
            host.Controls.Add(window);
            Controls.Add(host);
            host.BringToFront();
            window.HostContainer = host;
            window.Show();
        }
    }

    public class DockManager : DockContainer
    {
        public static bool FastMoveDraw;
        public static DockVisualStyle Style;
        public DockManager(IContainer container) { }
        public int DockBorder { get; set; }
        public DockContainerType DockType { get; set; }
        public bool FastDrawing { get; set; }
        public bool ShowIcons { get; set; }
        public int SplitterWidth { get; set; }
        public DockVisualStyle VisualStyle { get; set; }
    }
}
