/*
 * Drives the report panel's two ZedGraph charts and the controls that steer them. graph1 plots the
 * selected account's balance over time, and a range dragged on it feeds graph2, which shows that
 * range's spending and income either as red and black pies or as a bar chart. The tests reach the
 * protected mouse handlers by reflection and then pump the message loop so that animations finish
 * before any assertion. Toolbar buttons and Report menu items are checked to flip the same
 * SettingsPlot values and to keep each other's Checked and Enabled states in step. Expected totals
 * are recomputed from the account's own transactions.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZedGraph;

namespace ramen.Tests
{
    /// <summary>
    /// The report panel's toolbar, the Report menu and the mouse on both charts, through the plotter
    /// as GuiInterface joins it.
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// Ends of the range first dragged on graph1; later steps shift them by whole days.
        /// </summary>
        private static readonly DateTime Aug5 = new DateTime(2026, 8, 5, 6, 0, 0);
        private static readonly DateTime Sep14 = new DateTime(2026, 9, 14, 6, 0, 0);

        /// <summary>
        /// Both statements imported and the checking account chosen in the account list.
        /// </summary>
        private static FormMain Start()
        {
            FormMain main = Harness.StartWithBothAccounts();
            Harness.SelectAccount(main, "Example Bank (Checking)");
            return main;
        }

        /// <summary>
        /// Lets the plotter's 0.5 s animations run to their end.
        /// </summary>
        private static void Pump(int ms)
        {
            // The loop always runs at least once: DoEvents lets timers and paint messages run, and
            // the 10 ms sleep keeps it from spinning until the time is up.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            while (DateTime.Now < end);
        }

        /// <summary>
        /// Searches every ToolStrip on the report form for an item with this visible text; an
        /// unknown text throws an ArgumentException naming it, so a renamed button fails the test
        /// at once.
        /// </summary>
        private static ToolStripItem Tool(FormMain main, string text)
        {
            foreach (Control c in main.formReport.Controls)
            {
                if (c is ToolStrip)
                {
                    foreach (ToolStripItem item in ((ToolStrip)c).Items)
                    {
                        if (item.Text == text) return item;
                    }
                }
            }
            throw new ArgumentException(text);
        }

        private static ToolStripMenuItem Menu(FormMain main, string text)
        {
            // Report menu items are found by their text.
            return Harness.MenuItem(main, "Report", text);
        }

        private static void Mouse(Control c, string what, MouseButtons button, Point p, int delta = 0)
        {
            // OnMouseDown, OnMouseMove, OnMouseUp and OnMouseWheel are protected on Control, so
            // reflection calls them with a one-click MouseEventArgs; delta matters only for the
            // wheel, where -120 is one notch down.
            typeof(Control).GetMethod("OnMouse" + what, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, delta) });
        }

        private static void Drag(ZedGraphControl graph, Point from, Point to)
        {
            Mouse(graph, "Down", MouseButtons.Left, from);
            // The move passes the midpoint first; a drag from x 100 to x 300 goes through x 200.
            Mouse(graph, "Move", MouseButtons.Left, new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2));
            Mouse(graph, "Move", MouseButtons.Left, to);
            Mouse(graph, "Up", MouseButtons.Left, to);
            // 700 ms outlasts the 0.5 s animation that follows the release.
            Pump(700);
        }

        /// <summary>
        /// The point of graph1 at a date, halfway up.
        /// </summary>
        private static Point At(FormMain main, DateTime date)
        {
            GraphPane pane = main.formReport.graph1.GraphPane;
            // GeneralTransform maps the date on the x scale and the middle of the y scale to
            // pixels; a y scale of 0 to 2000 gives a y value of 1000.
            return Point.Round(pane.GeneralTransform(new XDate(date), (pane.YAxis.Scale.Min + pane.YAxis.Scale.Max) / 2, CoordType.AxisXYScale));
        }

        private static double Sum(GraphPane pane)
        {
            // Adds up every slice value in a pie pane; any curve that is not a PieItem makes the
            // cast throw.
            double sum = 0;
            foreach (CurveItem slice in pane.CurveList)
            {
                sum += ((PieItem)slice).Value;
            }
            return sum;
        }

        /// <summary>
        /// graph2 shows the checking account's spending (red) and income (black) between two dates.
        /// </summary>
        private static void AssertRange(FormMain main, DateTime d0, DateTime d1)
        {
            double red = 0, black = 0;
            foreach (Transaction t in main.controller.SelectedAccount.Transactions)
            {
                // The start is inclusive and the end exclusive; amounts of 100 and -40 give black
                // 100 and red 40.
                if (t.DatePosted >= d0 && t.DatePosted < d1)
                {
                    if (t.Amount > 0) black += t.Amount; else red -= t.Amount;
                }
            }
            // The expected title is the account name, a newline, both short dates and the whole
            // number of days between them.
            Assert.Equal(string.Format("Example Bank (Checking)\n{0} to {1} ({2} days)", d0.ToShortDateString(), d1.ToShortDateString(), (d1 - d0).Days), main.formReport.graph2.MasterPane.Title.Text);
            // The pie totals only have to match the transaction sums to within a cent.
            Assert.InRange(Sum(main.controller.plotter.PiePaneRed) - red, -0.01, 0.01);
            Assert.InRange(Sum(main.controller.plotter.PiePaneBlack) - black, -0.01, 0.01);
        }

        /// <summary>
        /// A bar coloured by Z fades from white to its colour, which shows at its far end.
        /// </summary>
        private static Color BarColor(BarItem bars, PointPair point)
        {
            // Fills a 100 by 1 bitmap with the bar's brush for this point, so the point's Z picks
            // the colour, then reads the last pixel, where the fill reaches that colour.
            using (Bitmap bitmap = new Bitmap(100, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.FillRectangle(bars.Bar.Fill.MakeBrush(new RectangleF(0, 0, 100, 1), point), 0, 0, 100, 1);
                return bitmap.GetPixel(99, 0);
            }
        }

        private static void AssertColor(Color expected, Color actual)
        {
            // Colours match when the summed absolute RGB differences total 48 or less; (255,0,0)
            // against (240,10,5) differs by 30 and passes.
            Assert.InRange(Math.Abs(expected.R - actual.R) + Math.Abs(expected.G - actual.G) + Math.Abs(expected.B - actual.B), 0, 48);
        }

        [Fact]
        public void DragsOnTheBalanceChartSelectMoveAndResizeTheRangeOrPan()
        {
            FormMain main = Start();
            try
            {
                ZedGraphControl graph1 = main.formReport.graph1;
                // Select mode is the default: the setting is false and both the menu item and the
                // button are checked.
                Assert.False(Properties.SettingsPlot.Default.ReportPanNotSelect);
                Assert.True(Menu(main, "Select mode").Checked);
                Assert.True(((ToolStripButton)Tool(main, "Select mode")).Checked);

                // With no range yet, a drag in select mode creates one from its start point to its
                // end point.
                Drag(graph1, At(main, Aug5), At(main, Sep14));
                AssertRange(main, Aug5, Sep14);

                // A drag inside the range moves it, and one on its edge moves that edge.
                Drag(graph1, At(main, Aug5.AddDays(20)), At(main, Aug5.AddDays(30)));
                // Grabbing at day 20, inside the range, and releasing at day 30 moves both ends by
                // 10 days.
                AssertRange(main, Aug5.AddDays(10), Sep14.AddDays(10));
                // Grabbing the right edge, now at the end plus 10 days, and dropping it 6 days
                // later moves only that edge, to the end plus 16.
                Drag(graph1, At(main, Sep14.AddDays(10)), At(main, Sep14.AddDays(16)));
                AssertRange(main, Aug5.AddDays(10), Sep14.AddDays(16));
                // Hovering inside the range with no button pressed shows cursor_Hand.
                Mouse(graph1, "Move", MouseButtons.None, At(main, Aug5.AddDays(20)));
                Assert.Same(main.cursor_Hand, graph1.Cursor);

                // The Pan mode button sets ReportPanNotSelect and moves the menu check marks to
                // match.
                Tool(main, "Pan mode").PerformClick();
                Assert.True(Properties.SettingsPlot.Default.ReportPanNotSelect);
                Assert.True(Menu(main, "Pan mode").Checked);
                Assert.False(Menu(main, "Select mode").Checked);
                double min = graph1.GraphPane.XAxis.Scale.Min;
                Mouse(graph1, "Down", MouseButtons.Left, At(main, Aug5));
                // In pan mode, pressing the button shows cursor_HandGrab.
                Assert.Same(main.cursor_HandGrab, graph1.Cursor);
                Point to = At(main, Aug5.AddDays(10));
                Mouse(graph1, "Move", MouseButtons.Left, to);
                Mouse(graph1, "Up", MouseButtons.Left, to);
                // XDate units are days, so a 10-day drag lowers the axis minimum by about 10, and
                // the selected range stays where it was.
                Assert.InRange(graph1.GraphPane.XAxis.Scale.Min - min, -10.5, -9.5);
                AssertRange(main, Aug5.AddDays(10), Sep14.AddDays(16));
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void BarAndPieButtonsSwapTheCategoryChartAndItsOptions()
        {
            FormMain main = Start();
            try
            {
                // A range has to exist before graph2 has anything to show.
                Drag(main.formReport.graph1, At(main, Aug5), At(main, Sep14));

                Tool(main, "Bar chart").PerformClick();
                Pump(700);
                // Bar mode sets ReportBarNotPie, unchecks the pie button, disables the pie-only
                // black option and enables the bar-only zero-hiding tool.
                Assert.True(Properties.SettingsPlot.Default.ReportBarNotPie);
                Assert.True(Menu(main, "Bar chart").Checked);
                Assert.False(((ToolStripButton)Tool(main, "Pie chart")).Checked);
                Assert.False(Menu(main, "Plot black (pie chart only)").Enabled);
                Assert.False(Tool(main, "Plot black (pie chart only)").Enabled);
                Assert.True(Tool(main, "Hide zero bars now (bar chart only)").Enabled);
                // Black bars, a blank spacer, then red bars, each in its category's colour.
                GraphPane barPane = main.formReport.graph2.MasterPane.PaneList[0];
                BarItem bars = (BarItem)barPane.CurveList[0];
                // The bar lengths are held on X and are compared to within 0.01 by
                // RoundedComparer.
                Assert.Equal(new double[] { 5000, 0, 1876.65 }, new double[] { bars.Points[0].X, bars.Points[1].X, bars.Points[2].X }, new RoundedComparer());
                // Both real bars are expected in the unknown node's colour2, and the spacer bar in
                // black.
                Color unknown = main.controller.Project.PCatTree.UnknownNode.ColorInfo.color2;
                AssertColor(unknown, BarColor(bars, bars.Points[0]));
                AssertColor(Color.Black, BarColor(bars, bars.Points[1]));
                AssertColor(unknown, BarColor(bars, bars.Points[2]));

                // The menu's Pie chart item reverses every setting that the bar button changed.
                Menu(main, "Pie chart").PerformClick();
                Pump(700);
                Assert.False(Properties.SettingsPlot.Default.ReportBarNotPie);
                Assert.True(((ToolStripButton)Tool(main, "Pie chart")).Checked);
                Assert.False(Menu(main, "Bar chart").Checked);
                Assert.True(Tool(main, "Plot black (pie chart only)").Enabled);
                Assert.False(Tool(main, "Hide zero bars now (bar chart only)").Enabled);
                // Pie mode has three panes; the third is the ghost pie used while hovering.
                Assert.Equal(3, main.formReport.graph2.MasterPane.PaneList.Count);
                // Switching back keeps the range and its pie totals.
                AssertRange(main, Aug5, Sep14);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void MouseOnTheCategoryChartHighlightsZoomsAndMoves()
        {
            FormMain main = Start();
            try
            {
                ZedGraphControl graph2 = main.formReport.graph2;
                ReportPlotter plotter = main.controller.plotter;
                Drag(main.formReport.graph1, At(main, Aug5), At(main, Sep14));
                // Chart.Rect is the pie's pixel rectangle, and its centre falls inside the single
                // slice.
                RectangleF pie = plotter.PiePaneRed.Chart.Rect;
                Point centre = Point.Round(new PointF(pie.X + pie.Width / 2, pie.Y + pie.Height / 2));

                // Hovering the one slice splits it into its names, in their colours, on the ghost pie.
                Mouse(graph2, "Move", MouseButtons.None, centre);
                Pump(700);
                Assert.True(graph2.MasterPane.PaneList[2].CurveList.Count > 1);
                foreach (CurveItem slice in graph2.MasterPane.PaneList[2].CurveList)
                {
                    // Each slice label ends in a space and a value, so cutting at the last space
                    // leaves the raw name used to look up its tree node.
                    string name = slice.Label.Text.Substring(0, slice.Label.Text.LastIndexOf(' '));
                    AssertColor(main.controller.GetSTNFromUnfriendly(name).ColorInfo.color2, ((PieItem)slice).Fill.Color);
                }
                // OnMouseLeave is also protected; leaving the chart empties the ghost pie.
                typeof(Control).GetMethod("OnMouseLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(graph2, new object[] { EventArgs.Empty });
                Pump(700);
                Assert.Empty(graph2.MasterPane.PaneList[2].CurveList);

                // A wheel delta of -120 shrinks the pie, so its rectangle gets narrower.
                Mouse(graph2, "Wheel", MouseButtons.None, centre, -120);
                Pump(700);
                Assert.True(plotter.PiePaneRed.Chart.Rect.Width < pie.Width);

                pie = plotter.PiePaneRed.Chart.Rect;
                // Dragging from the centre by 30 by 20 pixels moves the rectangle by the same
                // offset, compared to one decimal place.
                Drag(graph2, centre, centre + new Size(30, 20));
                Assert.Equal(pie.X + 30, plotter.PiePaneRed.Chart.Rect.X, 1);
                Assert.Equal(pie.Y + 20, plotter.PiePaneRed.Chart.Rect.Y, 1);

                // In bar mode the bar in the row under the mouse is highlighted by its ghost.
                Tool(main, "Bar chart").PerformClick();
                Pump(700);
                GraphPane barPane = graph2.MasterPane.PaneList[0];
                // Scale point (100, 3) lies in one bar row near the start of the bars; hovering
                // there adds a ghost to the pane's GraphObjList.
                Mouse(graph2, "Move", MouseButtons.None, Point.Round(barPane.GeneralTransform(100, 3, CoordType.AxisXYScale)));
                Pump(700);
                Assert.NotEmpty(barPane.GraphObjList);
                Assert.Equal(0, barPane.CurveList[0].Points[2].X);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void DifferentialModeBinsTheTransactionsByTheKernelSize()
        {
            FormMain main = Start();
            try
            {
                GraphPane pane = main.formReport.graph1.GraphPane;
                // The kernel size controls stay disabled outside differential mode.
                Assert.False(Menu(main, "Kernel size...").Enabled);
                Assert.False(Tool(main, "Kernel size").Enabled);

                Tool(main, "Differential mode").PerformClick();
                Assert.True(Properties.SettingsPlot.Default.ReportDifferentialMode);
                Assert.True(Menu(main, "Differential mode").Checked);
                Assert.True(Menu(main, "Kernel size...").Enabled);
                Assert.True(Tool(main, "Kernel size").Enabled);
                // Turning differential mode on shows bars whose ClusterScaleWidth, their width in
                // x-scale units, equals the 7-day kernel.
                Assert.Equal(7, pane.BarSettings.ClusterScaleWidth);

                ((ToolStripDropDownButton)Tool(main, "Kernel size")).DropDownItems[2].PerformClick();
                // Drop-down item 2 sets a kernel size of 3, and the menu's item 2 becomes checked
                // to match.
                Assert.Equal(3, Properties.SettingsPlot.Default.ReportDifferentialKernelSize);
                Assert.True(((ToolStripMenuItem)Menu(main, "Kernel size...").DropDownItems[2]).Checked);
                Assert.Equal(3, pane.BarSettings.ClusterScaleWidth);

                // Every transaction is one bar at the centre of its 3-day bin, coloured as its name.
                int count = 0;
                // Bins are measured from the first transaction's date, as an XDate day count.
                double t0 = new XDate(main.controller.SelectedAccount.Transactions[0].DatePosted);
                foreach (CurveItem curve in pane.CurveList)
                {
                    BarItem bars = (BarItem)curve;
                    for (int i = 0; i < bars.Points.Count; i++)
                    {
                        // The offset divided by 3 must leave a fraction of 0.5: a bar at t0 + 4.5
                        // is 1.5 bins in, the centre of the second bin.
                        Assert.Equal(0.5, ((bars.Points[i].X - t0) / 3) % 1, 6);
                        // A bar's Tag holds lines of text, and the second line is the raw name.
                        string name = ((string)bars.Points[i].Tag).Split('\n')[1];
                        AssertColor(main.controller.GetSTNFromUnfriendly(name).ColorInfo.color2, BarColor(bars, bars.Points[i]));
                        count++;
                    }
                }
                // Counting every point in every curve must give exactly one bar per transaction.
                Assert.Equal(main.controller.SelectedAccount.Transactions.Count, count);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void AllAccountsPlotsEveryBalanceUntilDifferentialModeTurnsItOff()
        {
            FormMain main = Start();
            try
            {
                GraphPane pane = main.formReport.graph1.GraphPane;
                // Without the option, only the selected account is plotted, as a single curve.
                Assert.Equal(new string[] { "Example Bank (Checking)" }, Array.ConvertAll(pane.CurveList.ToArray(), c => c.Label.Text));

                Tool(main, "Plot all accounts").PerformClick();
                Assert.True(Properties.SettingsPlot.Default.ReportPlotAllAccounts);
                Assert.True(Menu(main, "Plot all accounts").Checked);
                // Plot all accounts draws one curve for each account in the project.
                Assert.Equal(main.controller.Project.PAccountManager.Accounts.Count, pane.CurveList.Count);

                Menu(main, "Differential mode").PerformClick();
                // Differential mode clears the all-accounts setting and disables both of its
                // controls, leaving a bar chart titled with the single account.
                Assert.False(Properties.SettingsPlot.Default.ReportPlotAllAccounts);
                Assert.False(Menu(main, "Plot all accounts").Checked);
                Assert.False(Menu(main, "Plot all accounts").Enabled);
                Assert.False(((ToolStripButton)Tool(main, "Plot all accounts")).Checked);
                Assert.False(Tool(main, "Plot all accounts").Enabled);
                Assert.Equal("Example Bank (Checking)", pane.Title.Text);
                Assert.All(pane.CurveList, c => Assert.IsType<BarItem>(c));
            }
            finally { Harness.Close(main); }
        }

        private class RoundedComparer : System.Collections.Generic.IEqualityComparer<double>
        {
            /// <summary>
            /// Doubles count as equal within 0.01; GetHashCode returns one constant, so near-equal
            /// values are never split apart by their hashes.
            /// </summary>
            public bool Equals(double x, double y) { return Math.Abs(x - y) < 0.01; }
            public int GetHashCode(double x) { return 0; }
        }
    }
}
