using System.Windows.Forms;
using ZedGraph;

namespace ramen
{
    public class FormReport : FormSubWindow
    {
        internal enum ToolBarButtonID { AllAccounts, DifferentialMode, ShowSegmentsOfCoverage, PanNotSelect, ZoomMode, BarNotPie, PlotBlack, HideZerobars, ShrinkScale, Kernel, FontSize }

        internal ZedGraphControl graph1 = new ZedGraphControl();
        internal ZedGraphControl graph2 = new ZedGraphControl();

        public FormReport(FormMain m, GuiInterface c) : base(m, c) { Text = "Report"; }

        internal void SetToolBarCheckState(ToolBarButtonID button, int SupplementalInt) { }
        internal void SetCursor(ReportPlotter.GraphHoverState state, bool mousePressed, bool readyForScroll) { }
        internal void LinkToPlotter(ReportPlotter plotter) { }
    }
}
