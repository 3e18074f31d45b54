/*
 * Builds the report window: a toolbar whose items call ReportPlotter's option methods, above two
 * ZedGraph charts in a split container. The toolbar's click handlers use plotter, so LinkToPlotter
 * has to run before the toolbar is used. The plotter's state comes back through
 * SetToolBarCheckState and SetCursor. graph2's mouse is tracked here: panStart turns a press into
 * a drag of the pies or bars, and hoveredSlice and hoveredBar make the plotter get exactly one
 * hover and one unhover call per change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using ramen.Properties;

namespace ramen
{
    /// <summary>
    /// The report panel: graph1 charts the balance over time, graph2 the categories as pies or
    /// bars, and the toolbar offers the items of the Report menu. What the charts hold is
    /// ReportPlotter's; this panel passes the mouse on to it.
    /// </summary>
    public class FormReport : FormSubWindow
    {
        internal enum ToolBarButtonID { AllAccounts, DifferentialMode, ShowSegmentsOfCoverage, PanNotSelect, ZoomMode, BarNotPie, PlotBlack, HideZerobars, ShrinkScale, Kernel, FontSize }

        internal ZedGraphControl graph1;
        internal ZedGraphControl graph2;
        private SplitContainer splitContainer;
        private ToolStrip toolStrip;
        private ToolStripButton TSB_PanMode, TSB_SelectMode, TSB_PlotAllAccounts, TSB_DifferentialMode, TSB_ShowSegmentsOfCoverage, TSB_ZoomMode, TSB_BarChart, TSB_PieChart, TSB_PlotBlack;
        private ToolStripDropDownButton TSB_KernelSize, TSB_FontSize;
        private ToolStripSplitButton TSB_HideZeroBarsNow, TSB_ShrinkScaleNow;
        private ToolStripMenuItem TSB_HideZeroBarsAutomatically, TSB_ShrinkScaleAutomatically;

        private ReportPlotter plotter;

        /// <summary>
        /// graph1's cursor as SetCursor last chose it. ZedGraph sets its own after every mouse move
        /// the plotter leaves to it, so this one is set again after ZedGraph's.
        /// </summary>
        private Cursor graph1Cursor = Cursors.Default;

        /// <summary>
        /// Where the drag of the pies began, or null while no button is down on graph2.
        /// </summary>
        private Point? panStart;
        /// <summary>
        /// Null here and -1 in hoveredBar mean nothing is hovered; Hover compares new targets
        /// against these fields.
        /// </summary>
        private PieItem hoveredSlice;
        private int hoveredBar = -1;

        public FormReport(FormMain m, GuiInterface c) : base(m, c)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows a state on the toolbar with the meaning FormMain.SetReportToolBarCheckState gives
        /// it on the Report menu. The zoom mode also sets whether the wheel zooms graph1's y axis.
        /// </summary>
        internal void SetToolBarCheckState(ToolBarButtonID button, int SupplementalInt)
        {
            // For the toggle buttons any positive value means on. For Kernel and FontSize the
            // value is the index of the item to check instead: for Kernel, 3 checks the fourth
            // item, which reads "4".
            bool on = SupplementalInt > 0;
            switch (button)
            {
                case ToolBarButtonID.AllAccounts:
                    TSB_PlotAllAccounts.Checked = on;
                    break;
                case ToolBarButtonID.DifferentialMode:
                    TSB_DifferentialMode.Checked = on;
                    // A kernel size only applies in differential mode, and all-accounts plotting
                    // is offered only outside it.
                    TSB_KernelSize.Enabled = on;
                    TSB_PlotAllAccounts.Enabled = !on;
                    break;
                case ToolBarButtonID.ShowSegmentsOfCoverage:
                    TSB_ShowSegmentsOfCoverage.Checked = on;
                    break;
                case ToolBarButtonID.PanNotSelect:
                    TSB_PanMode.Checked = on;
                    TSB_SelectMode.Checked = !on;
                    break;
                case ToolBarButtonID.ZoomMode:
                    TSB_ZoomMode.Image = on ? Resources.magnifier_hv32 : Resources.magnifier_h32;
                    TSB_ZoomMode.Text = "Zoom mode currently: " + (on ? "horizontal/vertical" : "horizontal") + " (click to switch)";
                    graph1.IsEnableVZoom = on;
                    break;
                case ToolBarButtonID.BarNotPie:
                    TSB_BarChart.Checked = on;
                    TSB_PieChart.Checked = !on;
                    // Plot black is meant for pies, and hiding zero bars or shrinking the scale is
                    // meant for bars, so each is enabled only in its own chart mode.
                    TSB_PlotBlack.Enabled = !on;
                    TSB_HideZeroBarsNow.Enabled = on;
                    TSB_ShrinkScaleNow.Enabled = on;
                    break;
                case ToolBarButtonID.PlotBlack:
                    TSB_PlotBlack.Checked = on;
                    break;
                case ToolBarButtonID.HideZerobars:
                    TSB_HideZeroBarsAutomatically.Checked = on;
                    break;
                case ToolBarButtonID.ShrinkScale:
                    TSB_ShrinkScaleAutomatically.Checked = on;
                    break;
                case ToolBarButtonID.Kernel:
                case ToolBarButtonID.FontSize:
                    ToolStripItemCollection items = (button == ToolBarButtonID.Kernel ? TSB_KernelSize : TSB_FontSize).DropDownItems;
                    // This works as a radio group: only the item at the given index is checked,
                    // and an index out of range leaves none checked.
                    for (int i = 0; i < items.Count; i++)
                    {
                        ((ToolStripMenuItem)items[i]).Checked = i == SupplementalInt;
                    }
                    break;
            }
        }

        /// <summary>
        /// Pan mode shows an open hand over the chart and a closed one while dragging; select mode
        /// an I-beam. The selection shows a hand, as it can be moved, and its edges the horizontal
        /// resizer. Over a data point, whose value ZedGraph shows, the cursor is the plain arrow.
        /// </summary>
        internal void SetCursor(ReportPlotter.GraphHoverState state, bool mousePressed, bool readyForScroll)
        {
            // The hand is drawn closed while a button is held down, so the pan and selection
            // cursors show a grab during a drag.
            Cursor hand = mousePressed ? mw.cursor_HandGrab : mw.cursor_Hand;
            switch (state)
            {
                case ReportPlotter.GraphHoverState.Pane:
                    // When the plotter reports it is ready to scroll, the plain arrow is kept
                    // instead of the mode's cursor.
                    graph1Cursor = readyForScroll ? Cursors.Default : (SettingsPlot.Default.ReportPanNotSelect ? hand : mw.cursor_ArrowSelect);
                    break;
                case ReportPlotter.GraphHoverState.SelectionRegion:
                    graph1Cursor = hand;
                    break;
                case ReportPlotter.GraphHoverState.SelectionBoundaryX0:
                case ReportPlotter.GraphHoverState.SelectionBoundaryX1:
                    graph1Cursor = mw.cursor_ArrowPan;
                    break;
                default:
                    graph1Cursor = Cursors.Default;
                    break;
            }
            graph1.Cursor = graph1Cursor;
        }

        /// <summary>
        /// graph1's mouse goes to the plotter's Exec handlers; on graph2 the wheel zooms, a drag
        /// moves the pies or bars, and the slice or bar under the mouse is highlighted.
        /// </summary>
        internal void LinkToPlotter(ReportPlotter plotter)
        {
            this.plotter = plotter;

            graph1.MouseDownEvent += plotter.ExecMouseDown;
            graph1.MouseUpEvent += plotter.ExecMouseUp;
            graph1.MouseMoveEvent += plotter.ExecMouseMove;
            // Runs after ZedGraph's own handler (graph1.MouseMove is ZedGraph's, never raised).
            ((Control)graph1).MouseMove += delegate { graph1.Cursor = graph1Cursor; };
            // The wheel zooms graph1's scales; the selection and the segments are fitted to them.
            graph1.ZoomEvent += delegate
            {
                plotter.RefreshPlot1RegionSelection();
                plotter.RefreshPlot1RegionSOCSoft();
                plotter.RefreshPlot1Invalidate();
            };

            // One notch of the wheel (120) is a step of 10.
            graph2.MouseWheel += delegate(object sender, MouseEventArgs e) { plotter.MouseWheel(e.Delta / 12f); };
            // Each of these handlers returns true when it has handled the event entirely, so
            // ZedGraph takes no default action of its own for it.
            graph2.MouseDownEvent += graph2_MouseDownEvent;
            graph2.MouseMoveEvent += graph2_MouseMoveEvent;
            graph2.MouseUpEvent += graph2_MouseUpEvent;
            graph2.MouseLeave += delegate { Hover(null, null, -1); };
            // Mono sends the wheel to the focused control.
            graph1.MouseEnter += delegate { graph1.Focus(); };
            graph2.MouseEnter += delegate { graph2.Focus(); };
            graph2.Resize += delegate { plotter.PieResized(); };

            // LinkToZGC shows every other state; these two are shown and applied here.
            plotter.SetOptionPanNotSelect(SettingsPlot.Default.ReportPanNotSelect);
            // The zoom mode is pushed to both the toolbar and the Report menu so that they agree
            // from the start.
            int zoomMode = SettingsPlot.Default.ReportZoomModeHVNotH ? 1 : 0;
            SetToolBarCheckState(ToolBarButtonID.ZoomMode, zoomMode);
            mw.SetReportToolBarCheckState(ToolBarButtonID.ZoomMode, zoomMode);
        }

        /// <summary>
        /// Every press on graph2 starts a drag, whichever button is used; returning true keeps
        /// ZedGraph from panning or zooming graph2 itself.
        /// </summary>
        private bool graph2_MouseDownEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            panStart = e.Location;
            return true;
        }

        private bool graph2_MouseUpEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            if (panStart.HasValue)
            {
                // The whole offset from the press point is committed. A press at (100,50) and a
                // release at (130,40) pass (30,-10). Clearing panStart lets later moves hover
                // again.
                plotter.PiePanAbsolute(e.X - panStart.Value.X, e.Y - panStart.Value.Y);
                panStart = null;
            }
            return true;
        }

        private bool graph2_MouseMoveEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            if (panStart.HasValue)
            {
                // The offset is measured from the press point, not from the previous move. No
                // hover is tested while a drag is under way.
                plotter.PiePanRelative(e.X - panStart.Value.X, e.Y - panStart.Value.Y);
                return true;
            }

            GraphPane slicePane = null;
            CurveItem curve = null;
            int bar = -1;
            if (SettingsPlot.Default.ReportBarNotPie)
            {
                // In bar mode the plotter's bar pane is graph2's only pane. A bar is found by its
                // row, as the hovered bar itself is drawn at zero length under its ghost.
                GraphPane barPane = graph2.MasterPane.PaneList[0];
                // The mouse position is turned into axis values, and y then identifies the row.
                double x, y;
                barPane.ReverseTransform(e.Location, out x, out y);
                // The range check keeps the mouse within the rows of the first curve: with 5
                // points, y must lie between 0.5 and 5.5.
                if (barPane.Chart.Rect.Contains(e.Location) && barPane.CurveList.Count > 0 && y > 0.5 && y < barPane.CurveList[0].Points.Count + 0.5)
                {
                    // Rows are numbered from 1 on the axis. A y of 2.7 rounds to 3, which is bar
                    // index 2.
                    bar = (int)Math.Round(y) - 1;
                }
            }
            else
            {
                int index;
                // The red pane is tested first, and the first pane with a pie slice under the
                // mouse wins.
                foreach (GraphPane pane in new GraphPane[] { plotter.PiePaneRed, plotter.PiePaneBlack })
                {
                    if (pane.FindNearestPoint(e.Location, out curve, out index) && curve is PieItem)
                    {
                        slicePane = pane;
                        break;
                    }
                }
            }
            // FindNearestPoint can also report a curve that is not a pie, so the slice is passed
            // only when a pie pane matched.
            Hover(slicePane, slicePane != null ? (PieItem)curve : null, bar);
            // Returning false lets ZedGraph go on with its own handling of the move.
            return false;
        }

        /// <summary>
        /// Unhovers what the mouse has left, then hovers what it is over now.
        /// </summary>
        private void Hover(GraphPane pane, PieItem slice, int bar)
        {
            // The old target is always unhovered before the new one is hovered, so the plotter
            // never sees two hovered slices or bars at once.
            if (slice != hoveredSlice)
            {
                if (hoveredSlice != null)
                {
                    plotter.PieMouseUnhover(hoveredSlice);
                }
                hoveredSlice = slice;
                if (slice != null)
                {
                    plotter.PieMouseHover(pane, slice);
                }
            }
            if (bar != hoveredBar)
            {
                if (hoveredBar >= 0)
                {
                    plotter.BarMouseUnhover(hoveredBar);
                }
                hoveredBar = bar;
                if (bar >= 0)
                {
                    plotter.BarMouseHover(bar);
                }
            }
        }

        /// <summary>
        /// Every toolbar item is drawn as its image only; its text is not shown beside it.
        /// </summary>
        private T Add<T>(T item) where T : ToolStripItem
        {
            item.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStrip.Items.Add(item);
            return item;
        }

        private ToolStripButton AddButton(string text, Image image, EventHandler click)
        {
            return Add(new ToolStripButton(text, image, click));
        }

        private ToolStripDropDownButton AddDropDown(string text, Image image, string[] items, Action<int> choose)
        {
            ToolStripDropDownButton button = Add(new ToolStripDropDownButton(text, image));
            foreach (string item in items)
            {
                button.DropDownItems.Add(new ToolStripMenuItem(item));
            }
            // Items are added in the order of the array, so the clicked item's index is its
            // position in that array.
            button.DropDownItemClicked += delegate(object sender, ToolStripItemClickedEventArgs e) { choose(button.DropDownItems.IndexOf(e.ClickedItem)); };
            return button;
        }

        private ToolStripSplitButton AddSplit(string text, Image image, EventHandler now, ToolStripMenuItem automatically)
        {
            ToolStripSplitButton button = Add(new ToolStripSplitButton(text, image));
            // Clicking the main part acts at once, while the drop-down holds the menu item that
            // toggles doing it automatically.
            button.ButtonClick += now;
            button.DropDownItems.Add(automatically);
            return button;
        }

        /// <summary>
        /// The kernel drop-down lists sizes 1 to 14 and passes index i as size i+1, while the font
        /// drop-down passes its index unchanged, 0 for "Smallest" through 4 for "Biggest".
        /// </summary>
        private void InitializeComponent()
        {
            graph1 = new ZedGraphControl();
            graph2 = new ZedGraphControl();
            splitContainer = new SplitContainer();
            toolStrip = new ToolStrip();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            toolStrip.SuspendLayout();
            SuspendLayout();

            toolStrip.ImageScalingSize = new Size(32, 32);
            TSB_PanMode = AddButton("Pan mode", Resources.Icon_Hand32, delegate { plotter.SetOptionPanNotSelect(true); });
            TSB_SelectMode = AddButton("Select mode", Resources.Icon_SelectMode32, delegate { plotter.SetOptionPanNotSelect(false); });
            toolStrip.Items.Add(new ToolStripSeparator());
            TSB_PlotAllAccounts = AddButton("Plot all accounts", Resources.Icon_MultipleAccounts32, delegate { plotter.ToggleOptionAllAccounts(); });
            toolStrip.Items.Add(new ToolStripSeparator());
            TSB_DifferentialMode = AddButton("Differential mode", Resources.Icon_DifferentialMode32, delegate { plotter.ToggleOptionDifferentialMode(); });
            string[] kernelSizes = new string[14];
            for (int i = 0; i < kernelSizes.Length; i++)
            {
                kernelSizes[i] = (i + 1).ToString();
            }
            TSB_KernelSize = AddDropDown("Kernel size", Resources.Icon_kernel32, kernelSizes, i => plotter.SetOptionKernelSize(i + 1));
            toolStrip.Items.Add(new ToolStripSeparator());
            TSB_ShowSegmentsOfCoverage = AddButton("Show segments of coverage", Resources.segmentofcoverage32, delegate { plotter.ToggleOptionShowSegmentsOfCoverage(); });
            TSB_ZoomMode = AddButton("Zoom mode currently: horizontal (click to switch)", Resources.magnifier_h32, delegate { plotter.ToggleOptionZoomMode(); });
            AddButton("Recenter chart", Resources.recenterchart32, delegate { plotter.RecenterChart(); });
            toolStrip.Items.Add(new ToolStripSeparator());
            AddButton("More general", Resources.Icon_General32, delegate { plotter.MoreGeneral(); });
            AddButton("More specific", Resources.Icon_Specific32, delegate { plotter.MoreSpecific(); });
            toolStrip.Items.Add(new ToolStripSeparator());
            TSB_BarChart = AddButton("Bar chart", Resources.Icon_Bar32, delegate { plotter.SetOptionBarNotPie(true); });
            TSB_PieChart = AddButton("Pie chart", Resources.Icon_Pie32, delegate { plotter.SetOptionBarNotPie(false); });
            TSB_PlotBlack = AddButton("Plot black (pie chart only)", Resources.Icon_RedBlackPie32, delegate { plotter.ToggleOptionPlotBlack(); });
            toolStrip.Items.Add(new ToolStripSeparator());
            TSB_FontSize = AddDropDown("Font size", Resources.Icon_TextSize32, new string[] { "Smallest", "Small", "Medium", "Big", "Biggest" }, i => plotter.SetOptionFontSize(i));
            toolStrip.Items.Add(new ToolStripSeparator());
            TSB_HideZeroBarsAutomatically = new ToolStripMenuItem("Hide zero bars automatically", null, delegate { plotter.ToggleOptionHideZeroBarsAutomatically(); });
            TSB_HideZeroBarsNow = AddSplit("Hide zero bars now (bar chart only)", Resources.Icon_HideZeroBars32, delegate { plotter.HideZeroBarsNow(); }, TSB_HideZeroBarsAutomatically);
            TSB_ShrinkScaleAutomatically = new ToolStripMenuItem("Reset scale automatically", null, delegate { plotter.ToggleOptionShrinkScaleAutomatically(); });
            TSB_ShrinkScaleNow = AddSplit("Shrink scale now (bar chart only)", Resources.Icon_ScaleBars32, delegate { plotter.ShrinkScaleNow(); }, TSB_ShrinkScaleAutomatically);
            // 
            // toolStrip
            // 
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new Size(800, 39);
            // 
            // graph1
            // 
            graph1.Dock = DockStyle.Fill;
            graph1.Name = "graph1";
            // 
            // graph2
            // 
            graph2.Dock = DockStyle.Fill;
            graph2.Name = "graph2";
            // 
            // splitContainer
            // 
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Name = "splitContainer";
            splitContainer.Panel1.Controls.Add(graph1);
            splitContainer.Panel2.Controls.Add(graph2);
            splitContainer.Size = new Size(800, 500);
            splitContainer.SplitterDistance = 480;
            // 
            // FormReport
            // 
            ClientSize = new Size(800, 539);
            Controls.Add(splitContainer);
            Controls.Add(toolStrip);
            Name = "FormReport";
            Text = "Report";
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.ResumeLayout(false);
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
