/*
 * Draws the report window's two ZedGraph charts and keeps them in step. plot1 shows account
 * balances over time as step curves, or in differential mode the selected account's transactions
 * as bars binned by kernel, with a date region the user drags out. plot2 sums the selected
 * account's transactions inside that region by category, shown as a red and a black pie or as one
 * horizontal bar chart. Mouse handlers move RegionX0/RegionX1 and then call RefreshPlot2Data,
 * which updates the PieAllocator totals and syncs the ZedGraph items through cached maps from
 * category index to pie slice or bar point. LinkToZGC must run before CreateReport, because it
 * builds the panes, region box and legends that every refresh method uses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing;

using ZedGraph;



namespace ramen
{

    /// <summary>
    /// Holds the chart objects, the selection region in plot1's x units, and the caches that tie
    /// allocator categories to pie slices and bar points. Most methods read and write these fields
    /// directly, so the order of calls matters.
    /// </summary>
    internal class ReportPlotter
    {

        /// <summary>
        /// The font-size toolbar index is an index into this array. LinkToZGC looks for an entry
        /// that exactly equals the saved LabelFontSize, and SetOptionFontSize indexes it directly,
        /// so toolbar values must stay within 0..4.
        /// </summary>
        internal static float[] Option_LabelFontSizes = new float[] {6, 9, 12, 18, 24 };


        /// <summary>
        /// GetHoverStatus converts this to x-axis units. For example, a chart 400 pixels wide
        /// showing 200 days gives 2 / 400 * 200 = 1 day of grab zone on each side of a boundary.
        /// </summary>
        private const float SelectionBoundaryHotZonePixels = 2.0f;

        /// <summary>
        /// The controller supplies the selected account and the category node for a transaction
        /// name.
        /// </summary>
        protected GuiInterface controller;

        /// <summary>
        /// Both toolbars, the report form's and the main window's, get every option state change,
        /// so the two always show the same check states.
        /// </summary>
        protected FormReport formReport;
        protected FormMain mw;

        /// <summary>
        /// plot1 is the balance-over-time chart with the selection region, and plot2 holds the pies
        /// or the bar chart.
        /// </summary>
        protected ZedGraphControl plot1, plot2, plot3;

        protected ZedGraph.GraphPane piePaneRed;
        protected ZedGraph.GraphPane piePaneBlack;
        protected ZedGraph.BarItem barItem;
        protected ZedGraph.TextObj legendRed;
        protected ZedGraph.TextObj legendBlack;
        protected ZedGraph.BoxObj legendProportional;
        // the ghost pie sits on top of the red and black pies:
        protected ZedGraph.GraphPane piePaneGhost;
        /// <summary>
        /// barPane replaces the three pie panes inside plot2.MasterPane when ReportBarNotPie is
        /// set; SetOptionBarNotPie swaps them.
        /// </summary>
        protected ZedGraph.GraphPane barPane;


        /// <summary>
        /// The same TextObj is shared by the object lists of both plots' master panes. It is null
        /// whenever RegistrationHandler.IsRegistered was true at the last RefreshWatermarks.
        /// </summary>
        protected ZedGraph.TextObj EvaluationWatermark;

        protected Project project;

        /// <summary>
        /// These are pixel offsets for panning plot2. absoluteTranslation is the offset committed
        /// at the end of a pan, and translation is the current offset including any pan in
        /// progress.
        /// </summary>
        protected int translationX, translationY, absoluteTranslationX, absoluteTranslationY;
        /// <summary>
        /// This is the offset already applied to the chart rects, so a relative pan only adds the
        /// difference.
        /// </summary>
        private int lastTranslationX, lastTranslationY;

        /// <summary>
        /// Virtual so a subclass can supply another allocator. GetPieSlices, CalculateSubSlices and
        /// the specificity methods go through this property, while UpdatePieView, UpdateBarView and
        /// AddPieSliceInSortedOrder read the pieAllocator field; in this class both are the same
        /// object.
        /// </summary>
        protected virtual PieAllocator AuthoritativePieAllocator
        {
            get { return pieAllocator; }
            set { pieAllocator = value; }
        }

        protected Account selectedAccount;
        protected PieAllocator pieAllocator;

        public GraphPane PiePaneRed
        {
            get { return piePaneRed; }
            set { piePaneRed = value; }
        }

        public GraphPane PiePaneBlack
        {
            get { return piePaneBlack; }
            set { piePaneBlack = value; }
        }




        // ghosting state:
        private bool ghosting;
        /// <summary>
        /// This is the shaded selection rectangle in plot1. RefreshPlot1Data re-adds it each time
        /// it clears the pane's object list.
        /// </summary>
        private BoxObj RegionBox;
        TextObj legendSelection;
        /// <summary>
        /// Shows the date under a selection boundary while it is hovered or dragged.
        /// </summary>
        TextObj legendHackyToolTip;

        /// <summary>
        /// Axis coordinates of the mouse press that starts a pan or a region move. ExecMouseUp
        /// resets them to -1.
        /// </summary>
        double DragX0 = -1;
        double DragY0 = -1;
        /// <summary>
        /// The selection boundaries, in the same day units as plot1's date axis
        /// (DateTime.FromOADate reads them). They are not kept ordered, so readers take Min and
        /// Max. The start value lies outside the range RefreshPlot2Title accepts, so a fresh
        /// plotter shows "No selected region".
        /// </summary>
        double RegionX0 = -657436;
        double RegionX1 = -657436;
        /// <summary>
        /// When the whole region is dragged, each move sets boundary = value at start + (mouse x -
        /// DragX0). The region follows the total mouse movement instead of adding up per-move
        /// steps.
        /// </summary>
        double RegionX0_AtStartDrag = -1;
        double RegionX1_AtStartDrag = -1;

        /// <summary>
        /// Holds one box per entry in selectedAccount.SegmentsOfCoverage, in the same order.
        /// RefreshPlot1RegionSOCSoft positions box k from entry k, so both lists must come from the
        /// same account.
        /// </summary>
        private List<BoxObj> SegmentsOfCoverage = new List<BoxObj>();

        // End state.
        internal virtual void CreateReport(Project p)
        {
            // Order matters here. plot1's curves are built before RecenterChart so the autoscale
            // sees them. The allocator is built from the category tree before the plot2 refresh,
            // because RefreshPlot2DataEtc sizes the slice and point maps from its category count.
            project = p;
            selectedAccount = controller.SelectedAccount;

            RefreshWatermarks();

            RefreshPlot1Data();
            RefreshPlot1RegionSOCHard();
            RecenterChart();

            // A new allocator starts at the most general level: only the top-level categories of
            // the tree.
            pieAllocator = new PieAllocator(p.PCatTree);

            RefreshPlot2Title();
            RefreshPlot2DataEtc();
            RefreshPlot2Invalidate();
        }

        /// <summary>
        /// Adds the watermark to both plots while the program is not registered, building it only
        /// once; the Contains checks keep repeated calls from adding it twice. Once registered, it
        /// removes the watermark and drops the reference, so a later unregistration builds a new
        /// one.
        /// </summary>
        private void RefreshWatermarks()
        {
            if (!RegistrationHandler.IsRegistered)
            {
                if (EvaluationWatermark == null)
                {
                    EvaluationWatermark = new TextObj("Ramen Evaluation Version", 0.5, 0.5);
                    // In PaneFraction coordinates, (0.5, 0.5) is the centre of the whole master
                    // pane whatever the axes show.
                    EvaluationWatermark.Location.CoordinateFrame = CoordType.PaneFraction;
                    EvaluationWatermark.FontSpec.Angle = 30;
                    // Alpha 90 makes the text translucent, and the ZOrder places it behind the
                    // legend so curves stay readable.
                    EvaluationWatermark.FontSpec.FontColor = Color.FromArgb(90, 255, 100, 100);
                    EvaluationWatermark.FontSpec.IsBold = true;
                    EvaluationWatermark.FontSpec.Size = 50;
                    EvaluationWatermark.FontSpec.Border.IsVisible = false;
                    EvaluationWatermark.FontSpec.Fill.IsVisible = false;
                    EvaluationWatermark.Location.AlignH = AlignH.Center;
                    EvaluationWatermark.Location.AlignV = AlignV.Center;
                    EvaluationWatermark.ZOrder = ZOrder.B_BehindLegend;
                }

                if (!plot1.MasterPane.GraphObjList.Contains(EvaluationWatermark))
                {
                    plot1.MasterPane.GraphObjList.Add(EvaluationWatermark);
                }

                if (!plot2.MasterPane.GraphObjList.Contains(EvaluationWatermark))
                {
                    plot2.MasterPane.GraphObjList.Add(EvaluationWatermark);
                }
            }
            else
            {
                if (EvaluationWatermark != null)
                {
                    if (plot1.MasterPane.GraphObjList.Contains(EvaluationWatermark))
                    {
                        plot1.MasterPane.GraphObjList.Remove(EvaluationWatermark);
                    }
                    if (plot2.MasterPane.GraphObjList.Contains(EvaluationWatermark))
                    {
                        plot2.MasterPane.GraphObjList.Remove(EvaluationWatermark);
                    }

                    EvaluationWatermark = null;
                }
            }
        }

        internal void RefreshPlot1Invalidate()
        {
            plot1.Invalidate();
        }

        internal void RefreshPlot2Invalidate()
        {
            plot2.Invalidate();
        }

        /// <summary>
        /// Rebuilds plot1's curves from scratch. Clearing GraphObjList also removes the region box,
        /// the coverage boxes and the two legends, which are added back at the end. Those objects
        /// are created in LinkToZGC, which must therefore run first.
        /// </summary>
        internal void RefreshPlot1Data()
        {
            GraphPane pane = plot1.GraphPane;

            pane.CurveList.Clear();
            pane.GraphObjList.Clear();


            // Differential mode draws only the selected account, as bars of single transactions
            // grouped into bins of ReportDifferentialKernelSize days. With no selected account the
            // pane is left empty.
            if (Properties.SettingsPlot.Default.ReportDifferentialMode)
            {
                Account thisAccount = selectedAccount;
                if (thisAccount != null)
                {
                    // An account with no transactions keeps these defaults (t0 at
                    // DateTime.MinValue and a span of two days), so the bin count below is still
                    // positive.
                    double t0 = new XDate(DateTime.MinValue);
                    TimeSpan timeSpan = TimeSpan.FromDays(2);

                    if (thisAccount.Transactions.Count > 0)
                    {
                        // The first transaction gives t0 and the span runs to the last one. A
                        // transaction earns a non-negative bin index j only if it is not earlier
                        // than the first, so this relies on Transactions being in date order.
                        t0 = new XDate(thisAccount.Transactions[0].DatePosted);
                        if (thisAccount.Transactions.Count > 1)
                        {
                            timeSpan = thisAccount.Transactions[thisAccount.Transactions.Count - 1].DatePosted - thisAccount.Transactions[0].DatePosted;
                        }
                    }

                    // Bin count is ceil(span / kernel + 1). For example, a span of 10 days with
                    // kernel 3 gives ceil(4.33) = 5 bins, indexes 0..4; the last transaction, at
                    // day 10, falls in floor(10 / 3) = 3.
                    int nKnl = (int)Math.Ceiling((timeSpan.TotalDays) / Properties.SettingsPlot.Default.ReportDifferentialKernelSize + 1.0);
                    System.Console.WriteLine("Setting up differential mode binning {0}", nKnl);

                    int nTransactionsPerKernelMax = 0;
                    // bin[j] lists the transactions of kernel j in order.
                    // transactionOuterKernelIndices[jj] lists the kernels that hold at least jj+1
                    // transactions, so layer jj gathers the jj-th transaction of each of those
                    // kernels.
                    List<List<TransactionInfoForDiffMode>> bin = new List<List<TransactionInfoForDiffMode>>();
                    List<List<int>> transactionOuterKernelIndices = new List<List<int>>();
                    for (int k = 0; k < nKnl; k++)
                    {
                        bin.Add(new List<TransactionInfoForDiffMode>());
                    }
                    for (int i = 0; i < thisAccount.Transactions.Count; i++)
                    {
                        Transaction t = thisAccount.Transactions[i];
                        XDate xd = new XDate(t.DatePosted);

                        String tooltip = String.Format("{0}\n{1}\ntransaction: {2}\nbalance: {3}", t.DatePostedString, project.PNameTable.GetDisplayName(t.Name), t.AmountString, t.RunningBalance);


                        // Example: kernel 7 and a transaction 10 days after t0 give j = 1. The bar
                        // is centred at t0 + 1.5 * 7 = t0 + 10.5, the middle of that bin.
                        int j = (int)Math.Floor((double)((float)(xd - t0) / Properties.SettingsPlot.Default.ReportDifferentialKernelSize));

                        double x = t0 + (j + 0.5) * Properties.SettingsPlot.Default.ReportDifferentialKernelSize;
                        // jj is this transaction's position in its bin before it is added, and is
                        // used as its layer number.
                        int jj = bin[j].Count;

                        FRIENDLINESS f = project.PNameTable.GetFriendliness(t.Name);
                        // The category tree node for the raw transaction name supplies the bar's
                        // colour pair.
                        SimpleTreeNode stn = controller.GetSTNFromUnfriendly(t.Name);

                        bin[j].Add(new TransactionInfoForDiffMode(x, t.Amount, tooltip, stn.ColorInfo));

                        // Layers are created lazily. The layer count always equals the largest bin
                        // size so far, and jj can only reach that count, so adding one list is
                        // always enough.
                        if (transactionOuterKernelIndices.Count < jj + 1)
                        {
                            transactionOuterKernelIndices.Add(new List<int>());
                        }
                        transactionOuterKernelIndices[jj].Add(j);
                        if (bin[j].Count > nTransactionsPerKernelMax)
                        {
                            nTransactionsPerKernelMax = bin[j].Count;
                        }
                    }
                    // Each layer becomes one BarItem. Its points are the layer's transactions, and
                    // Z numbers each distinct colour pair, so a single GradientByZ fill can colour
                    // every bar differently.
                    for (int k = 0; k < transactionOuterKernelIndices.Count; k++)
                    {
                        List<Color> color2 = new List<Color>();
                        SortedList<ColorPair, int> colors = new SortedList<ColorPair, int>();

                        PointPairCVList cpl = new PointPairCVList();

                        for (int i = 0; i < transactionOuterKernelIndices[k].Count; i++)
                        {
                            int j = transactionOuterKernelIndices[k][i];
                            PointPairCV pt = new PointPairCV(0, 0, 0);
                            pt.X = bin[j][k].x;
                            pt.Y = bin[j][k].y;
                            pt.Tag = bin[j][k].tooltip;

                            ColorPair cp = bin[j][k].colorInfo;

                            // The first time a colour pair appears it gets the next index. For
                            // example, pairs A, B, A give Z values 0, 1, 0 and colour stops
                            // [A.color2, B.color2].
                            if (!colors.ContainsKey(cp))
                            {
                                colors.Add(cp, colors.Count);
                                color2.Add(cp.color2);
                            }

                            pt.Z = colors[cp];

                            cpl.Add(pt);
                        }

                        // The account colour passed here is replaced by the gradient fill set just
                        // below. The legend is hidden in this mode, so the bar name is never
                        // shown.
                        BarItem bi = pane.AddBar(String.Format("k = {0}, {1}", k, transactionOuterKernelIndices[k].Count), cpl, selectedAccount.AccountColorColor);


                        // Repeating the last stop gives the gradient at least two colours and a
                        // RangeMax of at least 1. With Z running 0..n-1 against stops 0..n, Z = i
                        // lands on stop i.
                        color2.Add(color2[color2.Count - 1]);

                        bi.Bar.Fill = new Fill(color2.ToArray(), 0); // GradientByZ reads the colours along a horizontal line
                        bi.Bar.Fill.Type = FillType.GradientByZ;
                        bi.Bar.Fill.RangeMin = 0;
                        bi.Bar.Fill.RangeMax = color2.Count - 1;

                        bi.GetXAxis(pane).Type = AxisType.Date;
                    }


                        // With zero gaps, a cluster width of one kernel and overlay bars, each bar
                        // spans its whole bin in x, and the layers draw over one another instead
                        // of side by side.
                        pane.BarSettings.MinBarGap = 0;
                        pane.BarSettings.MinClusterGap = 0;
                        pane.BarSettings.ClusterScaleWidthAuto = false;
                        pane.BarSettings.ClusterScaleWidth = Properties.SettingsPlot.Default.ReportDifferentialKernelSize;
                        pane.BarSettings.Type = BarType.Overlay;

                    pane.Legend.IsVisible = false;


                    plot1.GraphPane.Title.Text = thisAccount.AccountName;


                }

            }
            else
            {
                // Normal mode draws one running-balance curve per account: every account, or only
                // the selected one.
                for (int i = 0; i < project.PAccountManager.Accounts.Count; i++)
                {
                    Account thisAccount = project.PAccountManager.Accounts[i];

                    if (Properties.SettingsPlot.Default.ReportPlotAllAccounts || thisAccount == selectedAccount)
                    {
                        PointPairList ppl = new PointPairList();
                        for (int j = 0; j < thisAccount.Transactions.Count; j++)
                        {
                            Transaction t = thisAccount.Transactions[j];
                            XDate xd = new XDate(t.DatePosted);

                            string tooltip = String.Format("{0}\n{1}\ntransaction: {2}\nbalance: {3}", t.DatePostedString, project.PNameTable.GetDisplayName(t.Name), t.AmountString, t.RunningBalance);



                            // The tooltip string rides on the point as its tag, which ZedGraph
                            // shows because IsShowPointValues is set in LinkToZGC.
                            ppl.Add(xd, t.RunningBalance, tooltip);
                        }
                        LineItem li = pane.AddCurve(thisAccount.AccountName, ppl, thisAccount.AccountColorColor, SymbolType.None);
                        li.Line.Width = 2;
                       
                        li.GetXAxis(pane).Type = AxisType.Date;
                        // ForwardStep holds each balance flat until the next transaction, as a
                        // running balance behaves.
                        li.Line.StepType = StepType.ForwardStep;
                    }
                }

                pane.Legend.IsVisible = true;

                plot1.GraphPane.Title.Text = "Overall report";
            }
            // expect to see accounts not marked as enabled in the report.  that might be confusing?

            pane.GraphObjList.Add(RegionBox);


            // The coverage boxes come back with their old positions. Callers that changed the axes
            // follow up with RefreshPlot1RegionSOCSoft.
            for (int i = 0; i < SegmentsOfCoverage.Count; i++)
            {
                pane.GraphObjList.Add(SegmentsOfCoverage[i]);
            }

            pane.GraphObjList.Add(legendSelection);
            pane.GraphObjList.Add(legendHackyToolTip);
            
            // AxisChange recomputes the axis scales for the new curves.
            plot1.AxisChange();
        }



        // this method ends up being called every frame while you drag a
        // boundary, so it needs to be a little efficient
        private void SynchronizeAllocatorToSliceMap()
        {
            // Resets all four caches to one empty entry per current category (null slice, point
            // -1), so their indexes line up with AuthoritativePieAllocator.CategorySlices. This
            // must run whenever the category list changes, before the views are updated.
            allocatorToSliceMapRed.Clear();
            allocatorToSliceMapBlack.Clear();
            allocatorToPointMapRed.Clear();
            allocatorToPointMapBlack.Clear();

            for (int i = 0; i < AuthoritativePieAllocator.CategorySlices.Count; i++)
            {
                allocatorToSliceMapRed.Add(null);
                allocatorToSliceMapBlack.Add(null);
                allocatorToPointMapRed.Add(-1);
                allocatorToPointMapBlack.Add(-1);
            }
        }

        /// <summary>
        /// Stores the controls, sets both toolbars from the saved settings, and builds the
        /// persistent panes, legends and boxes. Every refresh method depends on these, so this runs
        /// before CreateReport.
        /// </summary>
        internal void LinkToZGC(GuiInterface gc, ZedGraphControl zgc1,
            ZedGraphControl zgc2, ZedGraphControl zgc3, FormMain fm)
        {

            this.controller = gc;
            this.plot1 = zgc1;
            this.plot2 = zgc2;
            this.plot3 = zgc3;

            formReport = fm.formReport;
            mw = fm;

            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.AllAccounts, (Properties.SettingsPlot.Default.ReportPlotAllAccounts) ? 1 : 0);
            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.DifferentialMode, (Properties.SettingsPlot.Default.ReportDifferentialMode) ? 1 : 0);
            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.ShowSegmentsOfCoverage, (Properties.SettingsPlot.Default.ReportShowSegmentsOfCoverage) ? 1 : 0);
            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.BarNotPie, (Properties.SettingsPlot.Default.ReportBarNotPie) ? 1 : 0);
            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.PlotBlack, (Properties.SettingsPlot.Default.ReportBlacks) ? 1 : 0);
            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.HideZerobars, (Properties.SettingsPlot.Default.RemoveEmptyBars) ? 1 : 0);
            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.ShrinkScale, (Properties.SettingsPlot.Default.ShrinkBarXAxis) ? 1 : 0);
            // The Kernel toolbar index is the kernel size minus one, so size 1 maps to item 0.
            // SetOptionKernelSize uses the same offset.
            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.Kernel, Properties.SettingsPlot.Default.ReportDifferentialKernelSize - 1);

            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.AllAccounts, (Properties.SettingsPlot.Default.ReportPlotAllAccounts) ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.DifferentialMode, (Properties.SettingsPlot.Default.ReportDifferentialMode) ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.ShowSegmentsOfCoverage, (Properties.SettingsPlot.Default.ReportShowSegmentsOfCoverage) ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.BarNotPie, (Properties.SettingsPlot.Default.ReportBarNotPie) ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.PlotBlack, (Properties.SettingsPlot.Default.ReportBlacks) ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.HideZerobars, (Properties.SettingsPlot.Default.RemoveEmptyBars) ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.ShrinkScale, (Properties.SettingsPlot.Default.ShrinkBarXAxis) ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.Kernel, Properties.SettingsPlot.Default.ReportDifferentialKernelSize - 1);

            // Looks for the saved font size in Option_LabelFontSizes. If no entry matches exactly,
            // the FontSize toolbar state is left unchanged.
            for (int i = 0; i < Option_LabelFontSizes.Length; i++)
            {
                System.Console.WriteLine(Properties.SettingsPlot.Default.LabelFontSize);
                if (Option_LabelFontSizes[i] == Properties.SettingsPlot.Default.LabelFontSize)
                {
                    formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.FontSize, i);
                    mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.FontSize, i);
                    break;
                }
            }

            plot1.GraphPane.XAxis.Title.Text = "Date";
            plot1.GraphPane.YAxis.Title.Text = "Money";
            plot1.GraphPane.Chart.Fill = new Fill(Color.White, Color.LightGoldenrodYellow, 45.0f);
            plot1.GraphPane.Fill = new Fill(Color.White, Color.FromArgb(220, 220, 255), 45.0f);


            // RefreshPlot1RegionSelection recomputes this box's location from RegionX0/RegionX1,
            // so these constructor values matter only until it runs. With AxisXYScale and top-left
            // alignment, X is the left edge and Y the top edge, so that method sets Y to the
            // y-axis maximum and Height to the full y range.
            RegionBox = new BoxObj(3.9227, 5000, 50, 5000);
            RegionBox.Fill = new Fill(Color.FromArgb(200, Color.Black), Color.FromArgb(200, Color.LightGreen), 45.0f);
            RegionBox.ZOrder = ZOrder.E_BehindCurves;
            RegionBox.Location.CoordinateFrame = CoordType.AxisXYScale;
            RegionBox.Location.AlignH = AlignH.Left;
            RegionBox.Location.AlignV = AlignV.Top;


            // Shows the region length in days. RefreshPlot1RegionSelection places it with its
            // bottom edge 5% of the y range above the axis minimum, centred on the visible part of
            // the region.
            legendSelection = new TextObj("", 0, 0);
            legendSelection.FontSpec.Border.IsVisible = false;
            legendSelection.FontSpec.Fill = new Fill(Color.FromArgb(200, Color.LightGreen), Color.FromArgb(64, Color.Black), 45.0f);
            legendSelection.FontSpec.StringAlignment = StringAlignment.Center;
            legendSelection.Location.AlignH = AlignH.Center;
            legendSelection.Location.AlignV = AlignV.Bottom;

            legendHackyToolTip = new TextObj("", 0, 0);
            legendHackyToolTip.FontSpec.Border.IsVisible = false;
            legendHackyToolTip.FontSpec.Fill = new Fill(Color.FromArgb(200, Color.LightGreen), Color.FromArgb(64, Color.Black), 45.0f);
            legendHackyToolTip.FontSpec.StringAlignment = StringAlignment.Center;
            legendHackyToolTip.Location.AlignH = AlignH.Center;
            legendHackyToolTip.Location.AlignV = AlignV.Top;

            plot1.IsShowPointValues = true;




            // All four panes are created once and reused. Only their membership in
            // plot2.MasterPane changes, when switching between pie and bar view.
            piePaneRed = new GraphPane();
            piePaneBlack = new GraphPane();
            piePaneGhost = new GraphPane();
            barPane = new GraphPane();


            piePaneRed.Fill = new Fill(Color.Transparent);
            piePaneRed.Chart.Fill = new Fill(Color.Transparent);
            piePaneRed.Border.IsVisible = false;
            piePaneRed.Legend.IsVisible = false;
            // IsFontsScaled = false keeps label sizes fixed while the pies are resized by changing
            // their chart rects.
            piePaneRed.IsFontsScaled = false;


            piePaneBlack.Fill = new Fill(Color.Transparent);
            piePaneBlack.Chart.Fill = new Fill(Color.Transparent);
            piePaneBlack.Border.IsVisible = false;
            piePaneBlack.Legend.IsVisible = false;
            piePaneBlack.IsFontsScaled = false;

            piePaneGhost.Fill = new Fill(Color.Transparent);
            piePaneGhost.Chart.Fill = new Fill(Color.Transparent);
            piePaneGhost.Border.IsVisible = false;
            piePaneGhost.Legend.IsVisible = false;
            piePaneGhost.IsFontsScaled = false;
            // The ghost pane starts with an empty rect. PieMouseHover copies the hovered pie's
            // rect into it, so the ghost lies exactly over that pie.
            piePaneGhost.Chart.Rect = new RectangleF();


            barPane.Fill = new Fill(Color.Transparent);
            barPane.Chart.Fill = new Fill(Color.Transparent);
            barPane.Border.IsVisible = false;
            barPane.Legend.IsVisible = false;
            // BarBase.Y makes the bars horizontal: X is the amount and Y the bar's position. The
            // text-type y axis takes its labels from TextLabels, which UpdateBarView sets.
            barPane.BarSettings.Base = BarBase.Y;
            barPane.BarSettings.MinBarGap = 0F;
            barPane.BarSettings.MinClusterGap = 0F;

            barPane.XAxis.IsVisible = true;
            barPane.XAxis.Scale.MaxAuto = false;
            barPane.YAxis.IsVisible = true;
            barPane.YAxis.MajorTic.IsBetweenLabels = true;
            barPane.YAxis.Type = AxisType.Text;
            barPane.YAxis.Scale.IsPreventLabelOverlap = false;
            barPane.YAxis.Scale.Align = AlignP.Inside;


            // One BarItem holds every bar: the black bars first, then one blank separator, then
            // the red bars. allocatorToPointMap stores indexes into its Points.
            barItem = new BarItem("bar");

            barPane.CurveList.Clear();
            barPane.CurveList.Add(barItem);
            barPane.IsFontsScaled = false;

            plot2.IsEnableZoom = false;



            // Both totals sit in PaneFraction coordinates: red at the top-left, black at the
            // bottom-left of plot2.
            legendRed = new TextObj("Red total", 0.05, 0.05);
            legendRed.Location.CoordinateFrame = CoordType.PaneFraction;
            legendRed.FontSpec.Fill = new Fill(Color.White, Color.FromArgb(255, 100, 100), 45.0f);
            legendRed.FontSpec.StringAlignment = StringAlignment.Center;
            legendRed.Location.AlignH = AlignH.Left;
            legendRed.Location.AlignV = AlignV.Top;

            legendBlack = new TextObj("Black total", 0.05, 0.95);
            legendBlack.Location.CoordinateFrame = CoordType.PaneFraction;
            legendBlack.FontSpec.Fill = new Fill(Color.White, Color.FromArgb(255, 100, 100), 45.0f);
            legendBlack.FontSpec.StringAlignment = StringAlignment.Center;
            legendBlack.Location.AlignH = AlignH.Left;
            legendBlack.Location.AlignV = AlignV.Bottom;

            // This square stands for a money amount of legendArea at the current pie scale.
            // UpdatePieViewResizeOnly sizes it, and it is shown only in pie mode.
            legendProportional = new BoxObj(0.05, 0.5, 0.05, 0.05);
            legendProportional.Fill = new Fill(Color.FromArgb(128, 200, 0, 0), Color.FromArgb(128, 200, 0, 200), 45.0f);
            legendProportional.ZOrder = ZOrder.E_BehindCurves;
            legendProportional.Location.AlignH = AlignH.Left;
            legendProportional.Location.AlignV = AlignV.Center;
            legendProportional.Location.CoordinateFrame = CoordType.PaneFraction;


            plot2.MasterPane.Title.IsVisible = true;

            plot2.MasterPane.Fill = new Fill(Color.White, Color.MediumSlateBlue, 45.0f);
            plot2.MasterPane.PaneList.Clear();
            plot2.MasterPane.GraphObjList.Clear();
            // The first set of panes follows the saved setting. Later changes go through
            // SetOptionBarNotPie.
            if (Properties.SettingsPlot.Default.ReportBarNotPie)
            {
                plot2.MasterPane.Add(barPane);
            }
            else
            {
                plot2.MasterPane.Add(piePaneRed);
                plot2.MasterPane.Add(piePaneBlack);
                plot2.MasterPane.Add(piePaneGhost);
                plot2.MasterPane.GraphObjList.Add(legendProportional);
            }

            plot2.MasterPane.GraphObjList.Add(legendRed);
            plot2.MasterPane.GraphObjList.Add(legendBlack);
            // SetLayout needs a Graphics to measure with. The chart rects it produces are then
            // replaced by the resize methods.
            using (Graphics g = plot2.CreateGraphics())
            {
                plot2.MasterPane.SetLayout(g, PaneLayout.ExplicitCol21);
            }
        }

        internal virtual void MoreSpecific()
        {
            // The category list changes, so the cached slice and point maps no longer match.
            // RefreshPlot2DataEtc rebuilds them before recomputing.
            AuthoritativePieAllocator.MoreSpecific(true);
            RefreshPlot2DataEtc();
            RefreshPlot2Invalidate();
        }

        internal virtual void MoreGeneral()
        {
            AuthoritativePieAllocator.MoreGeneral(true);
            RefreshPlot2DataEtc();
            RefreshPlot2Invalidate();
        }

        internal virtual void RefreshSpecificityLevel()
        {
            AuthoritativePieAllocator.RefreshSpecificityLevel();
            RefreshPlot2DataEtc();
            RefreshPlot2Invalidate();
        }

        /// <summary>
        /// Used after the category list changes. The maps are resized, the old pie slices are
        /// dropped, and the totals are recomputed from the start.
        /// </summary>
        private void RefreshPlot2DataEtc()
        {
            SynchronizeAllocatorToSliceMap();
            piePaneRed.CurveList.Clear();
            piePaneBlack.CurveList.Clear();
            // Zeroing the cached indices makes GetPieSlices' distance index0 + index1, which is
            // never below range_count / 2. The next call therefore always clears the allocator and
            // sums the whole range again, which the freshly zeroed slices require.
            allocatorStaticIndex0 = 0;
            allocatorStaticIndex1 = 0;
            RefreshPlot2Data();
        }

        /// <summary>
        /// Nothing happens if the account is unchanged. plot1's curves are rebuilt only in
        /// single-account mode, since all-accounts mode already draws every account. The coverage
        /// boxes, the selection box and plot2 always follow the new account.
        /// </summary>
        internal void SelectedAccountChanged(Account a)
        {
            if (selectedAccount != a)
            {
                selectedAccount = a;
                if (!Properties.SettingsPlot.Default.ReportPlotAllAccounts)
                {
                    RefreshPlot1Data();
                }
                RefreshPlot1RegionSOCHard();
                RefreshPlot1RegionSOCSoft();
                RefreshPlot1RegionSelection();
                RefreshPlot1Invalidate();
                RefreshPlot2Title();
                RefreshPlot2Data();
                RefreshPlot2Invalidate();
            }
        }

        /// <summary>
        /// Gives axis units per pixel by reverse-transforming the pixels (0,0) and (1,1).
        /// RepositionLabelsOnGhostBar uses it to turn label sizes in pixels into axis distances.
        /// </summary>
        protected void GetPlotScale(GraphPane pane, out double xscale, out double yscale)
        {
            double x0, y0;
            pane.ReverseTransform(new PointF(0f, 0f), out x0, out y0);
            double x1, y1;
            pane.ReverseTransform(new PointF(1f, 1f), out x1, out y1);
            xscale = Math.Abs(x1 - x0);
            yscale = Math.Abs(y1 - y0);
        }

        public virtual RectangleF PiePaneChartRectRed
        {
            get { return piePaneRed.Chart.Rect; }
            set { piePaneRed.Chart.Rect = value; }
        }

        public virtual RectangleF PiePaneChartRectBlack
        {
            get { return piePaneBlack.Chart.Rect; }
            set { piePaneBlack.Chart.Rect = value; }
        }

        public virtual RectangleF BarPaneChartRect
        {
            get { return barPane.Chart.Rect; }
            set { barPane.Chart.Rect = value; }
        }

        /// <summary>
        /// Bounds outside the accepted range show "No selected region". Otherwise the length is
        /// rounded to whole days: for example, boundaries 100.4 and 103.6 give round(3.2) = "3
        /// days", and exactly one day reads "1 day".
        /// </summary>
        private void RefreshPlot2Title()
        {
            string accountText = (selectedAccount != null) ? selectedAccount.AccountName : "No selected account";
            string regionText = "No selected region";
            if (RegionX0 > -657435 && RegionX0 < 2958466 && RegionX1 > -657435 && RegionX1 < 2958466)
            {
                double x0 = Math.Min(RegionX0, RegionX1);
                double x1 = Math.Max(RegionX0, RegionX1);
                int regionDays = (int)Math.Round(x1 - x0);
                string daysText = (regionDays == 1) ? "1 day" : String.Format("{0} days", regionDays);
                regionText = String.Format("{0} to {1} ({2})", DateTime.FromOADate(x0).ToShortDateString(), DateTime.FromOADate(x1).ToShortDateString(), daysText);
            }
            plot2.MasterPane.Title.Text = String.Format("{0}\n{1}", accountText, regionText);
        }

        /// <summary>
        /// BlackPieVisibility is 1 or 0 (see ToggleOptionPlotBlack). It moves the red pie and
        /// scales the black one. CurrentPieScale is the amount per unit of squared relative
        /// diameter, so a pie's area grows linearly with its total.
        /// </summary>
        protected float BlackPieVisibility = 1.0f;
        protected float CurrentPieScale = 2000f;
        protected float CurrentBarScale = 1.0f;
        protected float legendArea = 1000;
        protected int Option_MaxNumberBarCurves = 5;


        protected bool Option_ReportDifferentialNoOverlap = true;

        /// <summary>
        /// Holds one transaction placed in a differential bin: the bin centre x, the amount y, the
        /// tooltip, and the colour pair of its category.
        /// </summary>
        protected class TransactionInfoForDiffMode
        {
            public double x, y;
            public string tooltip;
            public ColorPair colorInfo;
            public TransactionInfoForDiffMode(double xx, double yy, string tt, ColorPair cc)
            {
                x = xx;
                y = yy;
                tooltip = tt;
                this.colorInfo = cc;
            }
        }

        /// <summary>
        /// Keeps two running totals per category tree node: [0] for red (negative amounts, stored
        /// as positive values) and [1] for black (positive amounts). categorySlices is sorted by
        /// node, categorySlicesOrdering gives the display order, and NFP2CategoryMap maps a display
        /// name and friendliness to an index into categorySlices.Keys. That map is valid only while
        /// the keys are unchanged, so every change to the key set must be followed by
        /// RefreshNFP2CategoryMap.
        /// </summary>
        protected class PieAllocator
        {
            CatTree tree;
            SortedList<SimpleTreeNode, float[]> categorySlices = new SortedList<SimpleTreeNode, float[]>();
            List<SimpleTreeNode> categorySlicesOrdering = new List<SimpleTreeNode>();
            SortedList<NameFriendlinessPair, int> NFP2CategoryMap = new SortedList<NameFriendlinessPair, int>();

            int specificityLevel;

            public PieAllocator(CatTree ct)
            {
                tree = ct;
                SetupGeneral(true);

            }

            /// <summary>
            /// Copies only the tree and leaves the slice lists empty. CalculateSubSlices then fills
            /// them with one node's children.
            /// </summary>
            internal PieAllocator(PieAllocator original)
            {
                this.tree = original.tree;
            }

            /// <summary>
            /// Builds a new allocator, then replaces its slices and name map with this one's
            /// entries. The float[] totals are the same array objects, so adding to one allocator's
            /// totals changes the other's until Clear gives them new arrays.
            /// </summary>
            public PieAllocator Clone()
            {
                PieAllocator ret = new PieAllocator(tree);

                ret.CategorySlices.Clear();
                foreach (KeyValuePair<SimpleTreeNode, float[]> kvp in categorySlices)
                {
                    ret.CategorySlices.Add(kvp.Key, kvp.Value);
                }

                ret.NFP2CategoryMap.Clear();
                foreach (KeyValuePair<NameFriendlinessPair, int> kvp in NFP2CategoryMap)
                {
                    ret.NFP2CategoryMap.Add(kvp.Key, kvp.Value);
                }

                return ret;
            }

            public SortedList<SimpleTreeNode, float[]> CategorySlices
            {
                get { return categorySlices; }
                set { categorySlices = value; }
            }

            public List<SimpleTreeNode> CategorySlicesOrdering
            {
                get { return categorySlicesOrdering; }
                set { categorySlicesOrdering = value; }
            }

            internal SortedList<NameFriendlinessPair, int> PropNFP2CategoryMap
            {
                get { return NFP2CategoryMap; }
                set { NFP2CategoryMap = value; }
            }

            /// <summary>
            /// Resets to level 0. The top-level nodes of Tree come first and then those of
            /// TreeUnknown, and each block is sorted separately, so known categories always come
            /// before unknown ones in display order.
            /// </summary>
            internal void SetupGeneral(bool NFP2CategoryMapNeedsRefresh)
            {
                specificityLevel = 0;

                categorySlices.Clear();
                categorySlicesOrdering.Clear();
                for (int i = 0; i < tree.Tree.Nodes.Count; i++)
                { 
                    categorySlices.Add(tree.Tree.Nodes[i], new float[2]);
                    categorySlicesOrdering.Add(tree.Tree.Nodes[i]);
                }
                categorySlicesOrdering.Sort(0, tree.Tree.Nodes.Count, null);

                for (int i = 0; i < tree.TreeUnknown.Nodes.Count; i++)
                {
                    categorySlices.Add(tree.TreeUnknown.Nodes[i], new float[2]);
                    categorySlicesOrdering.Add(tree.TreeUnknown.Nodes[i]);
                }
                categorySlicesOrdering.Sort(tree.Tree.Nodes.Count, tree.TreeUnknown.Nodes.Count, null);

                if (NFP2CategoryMapNeedsRefresh)
                {
                    RefreshNFP2CategoryMap();
                }
            }

            /// <summary>
            /// Every friendly or unfriendly name node anywhere under category i maps to i.
            /// SortedList.Add throws if the same name and friendliness pair occurs under two
            /// categories.
            /// </summary>
            internal void RefreshNFP2CategoryMap()
            {
                NFP2CategoryMap.Clear();
                for (int i = 0; i < categorySlices.Count; i++)
                {
                    SimpleTreeNode stn = categorySlices.Keys[i];
                    List<SimpleTreeNode> lstn = stn.FindAll(n => n.NodeType == STN_NODETYPE.STN_NODE_UNFRIENDLYNAME || n.NodeType == STN_NODETYPE.STN_NODE_FRIENDLYNAME);
                    foreach (SimpleTreeNode stn2 in lstn)
                    {
                        FRIENDLINESS f = ((stn2.NodeType == STN_NODETYPE.STN_NODE_FRIENDLYNAME) ? FRIENDLINESS.FRIENDLY : FRIENDLINESS.UNFRIENDLY);
                        NFP2CategoryMap.Add(new NameFriendlinessPair(stn2.Text, f), i);
                    }
                }
            }

            /// <summary>
            /// Gives every category a new zeroed array rather than zeroing the old one, which also
            /// cuts any array sharing with a clone.
            /// </summary>
            internal void Clear()
            {
                for (int i = 0; i < categorySlices.Count; i++)
                {
                    categorySlices[categorySlices.Keys[i]] = new float[2];
                }
            }

            /// <summary>
            /// A positive amount adds sign * p to black. A negative amount subtracts sign * p from
            /// red, so red stays positive. For example, -25 with sign +1 adds 25 to red, and the
            /// same call with sign -1 removes it. A name with no category is logged and skipped.
            /// </summary>
            internal void AddTransaction(NameFriendlinessPair nfp, float p, int sign)
            {
                try
                {
                    int ix = NFP2CategoryMap[nfp];
                    if (p > 0)
                    {
                        categorySlices[categorySlices.Keys[ix]][1] += sign * p;
                    }
                    else
                    {
                        categorySlices[categorySlices.Keys[ix]][0] -= sign * p;
                    }
                }
                catch (KeyNotFoundException)
                {
                    System.Console.WriteLine("Hacky exception catch");
                }
            }

            /// <summary>
            /// Same arithmetic as AddTransaction, but an unknown name is skipped after a
            /// ContainsKey check. CalculateSubSlices needs this, because most transactions in the
            /// range belong to other categories.
            /// </summary>
            internal void AddTransactionButIgnoreIfNotFound(NameFriendlinessPair nfp, float p, int sign)
            {
                if (NFP2CategoryMap.ContainsKey(nfp))
                {
                    int ix = NFP2CategoryMap[nfp];
                
                    if (ix >= 0)
                    {
                        if (p > 0)
                        {
                            categorySlices[categorySlices.Keys[ix]][1] += sign * p;
                        }
                        else
                        {
                            categorySlices[categorySlices.Keys[ix]][0] -= sign * p;
                        }
                    }
                }
            }

            /// <summary>
            /// Walks down from the top-level nodes and keeps a node when it is a current slice or
            /// when all of its children are slices; otherwise it puts the node's children in its
            /// place and re-checks from there. Example: slices A1, A2 (children of A) and B1a, B1b
            /// (children of B1) with B2 give A, B1, B2. Inserting at i + 1 reverses each expanded
            /// node's children, and categorySlicesOrdering takes this order unsorted.
            /// </summary>
            internal void MoreGeneral(bool NFP2CategoryMapNeedsRefresh)
            {
                specificityLevel--;
                if (specificityLevel < 0)
                {
                    specificityLevel = 0;
                }

                List<SimpleTreeNode> nodeList = new List<SimpleTreeNode>();
                for (int i = 0; i < tree.Tree.Nodes.Count; i++)
                {
                    nodeList.Add(tree.Tree.Nodes[i]);
                }
                for (int i = 0; i < tree.TreeUnknown.Nodes.Count; i++)
                {
                    nodeList.Add(tree.TreeUnknown.Nodes[i]);
                }
                
                for (int i = 0; i < nodeList.Count; i++)
                {
                    if (!categorySlices.ContainsKey(nodeList[i]))
                    {
                        bool allMyChildrenArePresent = true;
                        for (int j = 0; j < nodeList[i].Nodes.Count; j++)
                        {
                            if (!categorySlices.ContainsKey(nodeList[i].Nodes[j]))
                            {
                                allMyChildrenArePresent = false;
                                break;
                            }
                        }
                        if (!allMyChildrenArePresent)
                        {
                            for (int j = 0; j < nodeList[i].Nodes.Count; j++)
                            {
                                nodeList.Insert(i + 1, nodeList[i].Nodes[j]);
                            }
                            nodeList.RemoveAt(i);
                            i--;
                        }
                    }
                }

                categorySlices.Clear();
                categorySlicesOrdering.Clear();
                for (int i = 0; i < nodeList.Count; i++)
                {
                    categorySlices.Add(nodeList[i], new float[2]);
                    categorySlicesOrdering.Add(nodeList[i]);
                }

                if (NFP2CategoryMapNeedsRefresh)
                {
                    RefreshNFP2CategoryMap();
                }
            }

            /// <summary>
            /// Replaces every slice that has children with those children, sorted within their
            /// group, and keeps leaf slices as they are. The level rises only if at least one node
            /// was expanded, so at the deepest level further calls change nothing.
            /// </summary>
            internal void MoreSpecific(bool NFP2CategoryMapNeedsRefresh)
            {
                bool specificityChanged = false;
                List<SimpleTreeNode> copyOfCategorySlicesOrdering = new List<SimpleTreeNode>();
                for (int i = 0; i < categorySlicesOrdering.Count; i++)
                {
                    copyOfCategorySlicesOrdering.Add(categorySlicesOrdering[i]);
                }
                    
                categorySlices.Clear();
                categorySlicesOrdering.Clear();

                for (int i = 0; i < copyOfCategorySlicesOrdering.Count; i++)
                {
                    if (copyOfCategorySlicesOrdering[i].Nodes.Count > 0)
                    {
                        for (int j = 0; j < copyOfCategorySlicesOrdering[i].Nodes.Count; j++)
                        {
                            categorySlices.Add(copyOfCategorySlicesOrdering[i].Nodes[j], new float[2]);
                            categorySlicesOrdering.Add(copyOfCategorySlicesOrdering[i].Nodes[j]);
                        }
                        categorySlicesOrdering.Sort(categorySlicesOrdering.Count - copyOfCategorySlicesOrdering[i].Nodes.Count, copyOfCategorySlicesOrdering[i].Nodes.Count, null);
                        specificityChanged = true;
                    }
                    else
                    {
                        categorySlices.Add(copyOfCategorySlicesOrdering[i], new float[2]);
                        categorySlicesOrdering.Add(copyOfCategorySlicesOrdering[i]);
                    }
                }

                if (specificityChanged)
                {
                    specificityLevel++;
                }

                if (NFP2CategoryMapNeedsRefresh)
                {
                    RefreshNFP2CategoryMap();
                }
            }

            public int SpecificityLevel
            {
                get { return specificityLevel; }
                set { specificityLevel = value; }
            }

            /// <summary>
            /// Rebuilds the slices for the current level from the top after the tree has changed,
            /// by replaying MoreSpecific level times. The name map is refreshed once at the end
            /// instead of after every step.
            /// </summary>
            internal void RefreshSpecificityLevel()
            {
                int copyOfSpecificityLevel = specificityLevel;
                SetupGeneral(false);
                for (int i = 0; i < copyOfSpecificityLevel; i++)
                {
                    MoreSpecific(false);
                }
                RefreshNFP2CategoryMap();
            }
        }

        // cached state
        List<PieItem> allocatorToSliceMapRed = new List<PieItem>();
        /// <summary>
        /// The four maps are indexed like CategorySlices. A null slice or a point of -1 means that
        /// category has no pie slice or bar on that side.
        /// </summary>
        List<PieItem> allocatorToSliceMapBlack = new List<PieItem>();
        List<int> allocatorToPointMapRed = new List<int>();
        List<int> allocatorToPointMapBlack = new List<int>();
        /// <summary>
        /// Remembers which account and which transaction range [index0, index1) the allocator
        /// currently sums, so GetPieSlices can apply only the difference.
        /// </summary>
        protected Account allocatorStaticAccount;
        protected int allocatorStaticIndex0;
        protected int allocatorStaticIndex1;
        protected float totalRed, totalBlack;
        /// <summary>
        /// 0 means no ghost, 1 means it lies over the red pie and 2 over the black one.
        /// UpdatePieViewResizeOnly uses it to keep the ghost aligned after a resize.
        /// </summary>
        protected int ghostPieLocation;
        protected Fill hoveredFill;
        protected PieItem hoveredSlice;
        /// <summary>
        /// barItem.Points holds nBarsBlack black bars, one separator at index nBarsBlack, then
        /// nBarsRed red bars.
        /// </summary>
        private int nBarsBlack, nBarsRed;
        Fill transparency = new Fill(Color.Transparent);
        /// <summary>
        /// These fills run parallel to the ghost pie's slices, or to the ghost bar's subslices, in
        /// the order they are added.
        /// </summary>
        protected List<Fill> subsliceFills = new List<Fill>();
        protected BoxObj hoveredBar;
        protected Fill hoveredBarFill;
        protected int hoveredBarIndex = -1;

        /// <summary>
        /// Sums the selected region, then redraws whichever view is active. The ghost is removed
        /// first, because the hovered slice or bar may be replaced or removed by the update.
        /// </summary>
        internal void RefreshPlot2Data()
        {
            GetPieSlices(selectedAccount, Math.Min(RegionX0, RegionX1), Math.Max(RegionX0, RegionX1));

            if (Properties.SettingsPlot.Default.ReportBarNotPie)
            {
                ForceDestroyGhostBar();
                UpdateBarView();
                UpdateBarViewResizeOnly();
            }
            else
            {
                ForceDestroyGhostPie();
                UpdatePieView();
                UpdatePieViewResizeOnly();
            }
        }

        /// <summary>
        /// Finds the transaction index range of [date0, date1). If the old and new ranges differ by
        /// fewer than half the range's count, it only adds or removes the transactions at the ends;
        /// otherwise it clears and sums everything. Example: [100, 200) to [103, 198) differs by 3
        /// + 2 = 5 &lt; 50, so transactions 100..102 and 198..199 are subtracted. A null account
        /// leaves both indexes 0 and ends with an empty allocator.
        /// </summary>
        protected virtual void GetPieSlices(Account a, double date0, double date1)
        {
            int index0 = 0;
            int index1 = 0;
            bool heuristic = false;
            if (a != null)
            {
                index0 = DumbBinarySearch(a.Transactions, date0);
                index1 = DumbBinarySearch(a.Transactions, date1);
                int range_count = index1 - index0;
                int interior_boundary_difference = Math.Abs(index0 - allocatorStaticIndex0) + Math.Abs(index1 - allocatorStaticIndex1);
                if (interior_boundary_difference < range_count / 2)
                {
                    heuristic = true;
                }
            }

            if (a != allocatorStaticAccount || !heuristic)
            {
                AuthoritativePieAllocator.Clear();
                for (int i = index0; i < index1; i++)
                {
                    AddTransactionToAllocator(AuthoritativePieAllocator, a.Transactions[i], +1);
                }
            }
            else
            {
                if (index0 < allocatorStaticIndex0)
                {
                    for (int i = index0; i < allocatorStaticIndex0; i++)
                    {
                        AddTransactionToAllocator(AuthoritativePieAllocator, a.Transactions[i], +1);
                    }
                }
                else
                {
                    for (int i = allocatorStaticIndex0; i < index0; i++)
                    {
                        AddTransactionToAllocator(AuthoritativePieAllocator, a.Transactions[i], -1);
                    }
                }

                if (index1 > allocatorStaticIndex1)
                {
                    for (int i = allocatorStaticIndex1; i < index1; i++)
                    {
                        AddTransactionToAllocator(AuthoritativePieAllocator, a.Transactions[i], +1);
                    }
                }
                else
                {
                    for (int i = index1; i < allocatorStaticIndex1; i++)
                    {
                        AddTransactionToAllocator(AuthoritativePieAllocator, a.Transactions[i], -1);
                    }
                }
            }
            // These become the baseline for the next incremental update.
            allocatorStaticAccount = a;
            allocatorStaticIndex0 = index0;
            allocatorStaticIndex1 = index1;
        }

        protected virtual void AddTransactionToAllocator(PieAllocator allocator, Transaction t, int sign)
        {
            // The lookup key is the display name plus friendliness, matching the keys
            // RefreshNFP2CategoryMap builds from node text and node type.
            string dispname = project.PNameTable.GetDisplayName(t.Name);
            FRIENDLINESS f = project.PNameTable.GetFriendliness(t.Name);
            NameFriendlinessPair nfp = new NameFriendlinessPair(dispname, f);

            allocator.AddTransaction(nfp, t.Amount, sign);
        }

        // this special version of AddTransaction, used only while constructing the black pies for subslices,
        // ignores transactions for which no category was found.
        protected virtual void AddTransactionToAllocatorButIgnoreIfNotFound(PieAllocator allocator, Transaction t, int sign)
        {
            string dispname = project.PNameTable.GetDisplayName(t.Name);
            FRIENDLINESS f = project.PNameTable.GetFriendliness(t.Name);
            NameFriendlinessPair nfp = new NameFriendlinessPair(dispname, f);

            allocator.AddTransactionButIgnoreIfNotFound(nfp, t.Amount, sign);
        }

        /// <summary>
        /// Lower-bound search: returns the first index whose date is not before the given date, or
        /// Count if there is none, so [index0, index1) covers dates in [x0, x1). For example, dates
        /// 1, 3, 3, 7 give 1 for 3, 3 for 4 and 4 for 8. The list must be in date order.
        /// </summary>
        private int DumbBinarySearch(List<Transaction> transactions, double date)
        {
            int lo = 0;
            int hi = transactions.Count;
            int mi = lo;

            while (hi > lo)
            {
                mi = (hi - lo) / 2 + lo;
                if ((double)(new XDate(transactions[mi].DatePosted)) >= date)
                {
                    hi = mi;
                }
                else
                {
                    lo = mi + 1;
                }
            }
            return lo;
        }





        protected virtual float AuthoritativeBlackPieVisibility
        {
            get { return BlackPieVisibility; }
            set { BlackPieVisibility = value; }
        }

        protected virtual float AuthoritativeBarScale
        {
            get { return CurrentBarScale; }
            set { CurrentBarScale = value; }
        }

        protected virtual float AuthoritativePieScale
        {
            get { return CurrentPieScale; }
            set { CurrentPieScale = value; }
        }

        /// <summary>
        /// Setting the size makes the square by giving it equal width and height, both in pane
        /// fractions.
        /// </summary>
        public virtual float LegendProportionalSquareSize
        {
            get { return (float)legendProportional.Location.Width; }
            set
            {
                legendProportional.Location.Width = value;
                legendProportional.Location.Height = value;
            }
        }

        #region Pie methods



        internal void PieResized()
        {
            UpdateViewResizeOnly();
        }

        /// <summary>
        /// Updates both pie charts and the invisible legend pie chart.
        /// </summary>
        protected virtual void UpdatePieView()
        {
            // get values we can use to update pieItems
            for (int i = 0; i < pieAllocator.CategorySlices.Count; i++)
            {
                // j = 0 handles the red pie from the totals' [0] entry, and j = 1 the black pie
                // from [1].
                for (int j = 0; j < 2; j++)
                {
                    List<PieItem> allocatorToSliceMap;
                    float value;
                    GraphPane pane;
                    if (j == 0) // 0 correspond to red, neg (neg = credit but I'm not using these words anymore, borrow means red here)
                    {
                        allocatorToSliceMap = allocatorToSliceMapRed;
                        value = pieAllocator.CategorySlices.Values[i][0];
                        pane = piePaneRed;
                    }
                    else // 1 corresponds to black, pos
                    {
                        allocatorToSliceMap = allocatorToSliceMapBlack;
                        value = pieAllocator.CategorySlices.Values[i][1];
                        pane = piePaneBlack;
                    }

                    // Totals of half a cent or less get no slice. An existing slice is updated in
                    // place so it keeps its place in the pie, and a new one goes in through
                    // AddPieSliceInSortedOrder.
                    if (value > 0.005)
                    {
                        if (allocatorToSliceMap[i] != null)
                        {
                            allocatorToSliceMap[i].Value = value;
                        }
                        else
                        {
                            AddPieSliceInSortedOrder(i, pane, allocatorToSliceMap, value);
                        }
                        // The label is rebuilt on every update so a change of
                        // ReportShowSliceAmounts takes effect.
                        allocatorToSliceMap[i].Label.Text = pieAllocator.CategorySlices.Keys[i].Text;
                        if (Properties.SettingsPlot.Default.ReportShowSliceAmounts)
                        {
                            allocatorToSliceMap[i].Label.Text += String.Format(" {0:C}", value);
                        }
                    }
                    else
                    {
                        if (allocatorToSliceMap[i] != null)
                        {
                            pane.CurveList.Remove(allocatorToSliceMap[i]);
                            allocatorToSliceMap[i] = null;
                        }
                    }
                }
            }
            // Totals are summed from the slices actually drawn, so amounts at or below the 0.005
            // cut-off are left out.
            totalBlack = 0;
            for (int i = 0; i < piePaneBlack.CurveList.Count; i++)
            {
                totalBlack += (float)((PieItem)piePaneBlack.CurveList[i]).Value;
            }
            totalRed = 0;
            for (int i = 0; i < piePaneRed.CurveList.Count; i++)
            {
                totalRed += (float)((PieItem)piePaneRed.CurveList[i]).Value;
            }

            legendBlack.Text = String.Format("Black total:\n{0:C}", totalBlack);
            legendRed.Text = String.Format("Red total:\n{0:C}", totalRed);
        }

        /// <summary>
        /// Red is centred at 0.5 - 0.25v of the height and black at 0.75. With v = 1 the pies sit
        /// at a quarter and three quarters; with v = 0 red is centred and black gets scale 0.
        /// Diameter goes with sqrt(total / CurrentPieScale): a total of 8000 at scale 2000 gives 2
        /// nominal squares over 0.9.
        /// </summary>
        protected void UpdatePieViewResizeOnly()
        {
            float centeringFactor = 0.5f - 0.25f * BlackPieVisibility;
            float blackScale = (float)Math.Sqrt(totalBlack / CurrentPieScale) * BlackPieVisibility;


            using (Graphics g = plot2.CreateGraphics())
            {
                RectangleF ClientRect = plot2.MasterPane.CalcClientRect(g, plot2.MasterPane.CalcScaleFactor());

                piePaneRed.Chart.Rect = GetPieChartRect(ClientRect, centeringFactor, (float)Math.Sqrt(totalRed / CurrentPieScale));
                piePaneBlack.Chart.Rect = GetPieChartRect(ClientRect, 0.75f, blackScale);

                // The ghost pie takes its base pie's new rect, so it stays over that pie after a
                // resize.
                if (ghostPieLocation == 1)
                {
                    piePaneGhost.Chart.Rect = piePaneRed.Chart.Rect;
                }
                else if (ghostPieLocation == 2)
                {
                    piePaneGhost.Chart.Rect = piePaneBlack.Chart.Rect;
                }

                {
                    float nomsq = GetNominalSquareSize(ClientRect);
                    // The side is sqrt(pi) / 2 times d, where d = sqrt(legendArea / scale) *
                    // nominal. So the square has the area of a circle of diameter d, which is the
                    // pie size for a total of legendArea before the 0.9 divisor in
                    // GetPieChartRect.
                    float sq = (float)Math.Sqrt(Math.PI * legendArea / CurrentPieScale) * nomsq / 2;
                    legendProportional.Location.Width = (double)sq / plot2.MasterPane.Rect.Width;
                    legendProportional.Location.Height = (double)sq / plot2.MasterPane.Rect.Height;

                    // Centres the square vertically: with height h in pane fraction, its top sits
                    // at (1 - h) / 2.
                    legendProportional.Location.Y = (1.0 - legendProportional.Location.Height) / 2;
                }
            }
            // The rects were just rebuilt without any pan offset, so the full translation is
            // applied again.
            ApplyTranslationAbsolute();
        }


        /// <summary>
        /// A utility method used to add new pie slices to the ZedGraph pie charts in "newest-at-the-top" order.
        /// </summary>
        /// <param name="sliceIndex">The index</param>
        /// <param name="pane">Either the red or black ZedGraph pie chart.</param>
        /// <param name="allocatorToSliceMap">Either the red or black mappings from the allocator to points.</param>
        private void AddPieSliceInSortedOrder(int sliceIndex, GraphPane pane, List<PieItem> allocatorToSliceMap, double value)
        {
            SimpleTreeNode stn = pieAllocator.CategorySlices.Keys[sliceIndex];

            string text = stn.Text;
            Color color1 = stn.ColorInfo.color1;
            Color color2 = stn.ColorInfo.color2;
            float angle = 45;
            double explode = 0;

            // Finds the next category after this one, in display order, that already has a slice,
            // and inserts the new slice just before it; with none, it appends. This keeps each
            // pie's slices in display order however they appear.
            int ordering = pieAllocator.CategorySlicesOrdering.IndexOf(stn);
            int nextIndex = -1;
            for (int i = ordering + 1; i < pieAllocator.CategorySlicesOrdering.Count; i++)
            {
                int ix = pieAllocator.CategorySlices.IndexOfKey(pieAllocator.CategorySlicesOrdering[i]);

                if (allocatorToSliceMap[ix] != null)
                {
                    nextIndex = pane.CurveList.IndexOf(allocatorToSliceMap[ix]);
                    break;
                }
            }

            if (nextIndex >= 0)
            {
                PieItem pie = new PieItem(value, color1, color2, angle, explode, text);
                pane.CurveList.Insert(nextIndex, pie); // inserts unsorted to the chart object.
                allocatorToSliceMap[sliceIndex] = pie;  // remembers sorted position in map.
            }
            else
            {
                allocatorToSliceMap[sliceIndex] = pane.AddPieSlice(value, color1, color2, angle, explode, text);
            }
            // New slices take the current label size; SetOptionFontSize updates the existing ones.
            allocatorToSliceMap[sliceIndex].LabelDetail.FontSpec.Size = Properties.SettingsPlot.Default.LabelFontSize;
        }

        /// <summary>
        /// The rect is as tall as the pie's diameter and widened on both sides, to at least a
        /// quarter diameter plus one pixel or to the client width. Example: client 600x400 with the
        /// black pie shown gives nominal 180 and, at scale 1, diameter 200, widened by 200 each
        /// side to 600x200. The width is at least 1.5d + 2, so for a positive diameter the ratio
        /// check passes.
        /// </summary>
        private RectangleF GetPieChartRect(RectangleF ClientRect, float YCenter, float scale)
        {
            float height = ClientRect.Height;
            float nominalSquare = GetNominalSquareSize(ClientRect);
            float diameter = scale * nominalSquare / 0.9f; // the best value so far
            float topcoord = height * (YCenter) - diameter / 2;

            RectangleF inflated = new RectangleF((ClientRect.Width - diameter) / 2 + ClientRect.X, topcoord, diameter, diameter);
            float inflateH = Math.Max(diameter * 0.25f + 1, (ClientRect.Width - diameter) / 2);

            inflated.Inflate(inflateH, 0);

            if (inflated.Width / inflated.Height < 1.5)
            {
                throw new Exception("too low an aspect ratio, needs to be higher!");
            }

            return inflated;
        }

        /// <summary>
        /// Splits the height between one pie, or two when black is visible, takes the smaller of
        /// width and per-pie height, and keeps 90% of it. Example: 600x400 with black shown gives
        /// min(600, 200) * 0.9 = 180.
        /// </summary>
        private float GetNominalSquareSize(RectangleF ClientRect)
        {
            float height = ClientRect.Height;
            float width = ClientRect.Width;

            height = height / (1.0f + BlackPieVisibility);

            if (width > height)
            {
                width = height;
            }
            else
            {
                height = width;
            }

            float nominalSquare = 0.9f * width;
            return nominalSquare;
        }

        /// <summary>
        /// The slice's own fill must be saved before the GhostVisibility setter makes it
        /// transparent. The ghost pane copies the slice's rect, so the subslices are drawn exactly
        /// over the hovered slice.
        /// </summary>
        internal virtual void PieMouseHover(GraphPane pane, PieItem slice)
        {
            hoveredSlice = slice;
            hoveredFill = slice.Fill;
            piePaneGhost.Chart.Rect = pane.Chart.Rect;
            AssembleGhostPie(pane, slice);
            GhostVisibility = 1.0f;
            if (pane == piePaneRed)
            {
                ghostPieLocation = 1;
            }
            else
            {
                ghostPieLocation = 2;
            }

            plot2.Invalidate();
        }

        /// <summary>
        /// The setter puts back the saved fill, border and label, and drops the ghost slices.
        /// </summary>
        internal virtual void PieMouseUnhover(PieItem slice)
        {
            GhostVisibility = 0.0f;

            plot2.Invalidate();
        }









        #region Pie ghosting methods

        /// <summary>
        /// Any value above 0.5 turns ghosting on. The setter changes hoveredSlice, so it needs a
        /// hover first.
        /// </summary>
        protected virtual float GhostVisibility
        {
            get
            {
                if (ghosting)
                {
                    return 1.0f;
                }
                else
                {
                    return 0.0f;
                }
            }
            set
            {
                ghosting = value > 0.5f;

                if (ghosting)
                {
                    hoveredSlice.Fill = transparency;
                    hoveredSlice.Border.IsVisible = false;
                    hoveredSlice.LabelDetail.IsVisible = false;
                }
                else
                {
                    hoveredSlice.Fill = hoveredFill;
                    hoveredSlice.Border.IsVisible = true;
                    hoveredSlice.LabelDetail.IsVisible = true;

                    piePaneGhost.CurveList.Clear();
                }
            }
        }

        /// <summary>
        /// Builds a pie with the same total as the hovered pie. Slices before the hovered one merge
        /// into one transparent filler, the hovered slice is replaced by its subslices, and the
        /// slices after it form a trailing filler, so the subslices land at the hovered slice's
        /// angles. Example: slices 30, 50 (hovered), 20, with children 20 and 30, give 30
        /// transparent, 20, 30, 20 transparent.
        /// </summary>
        protected void AssembleGhostPie(GraphPane pane, PieItem slice)
        {
            List<PieItem> allocatorToSliceMap;
            int blackNotRed;
            if (pane == piePaneRed)
            {
                allocatorToSliceMap = allocatorToSliceMapRed;
                blackNotRed = 0;
            }
            else
            {
                allocatorToSliceMap = allocatorToSliceMapBlack;
                blackNotRed = 1;
            }

            piePaneGhost.CurveList.Clear();
            subsliceFills.Clear();

            // the ghost pie is all invisible except the hovered slice, which is
            // split into redder/blacker subpies.  This is the best way of 
            // explaining the "virtual shadow parts".
            double emptyValue = 0;
            for (int i = 0; i < pane.CurveList.Count; i++)
            {
                PieItem tempSlice = (PieItem)pane.CurveList[i];
                if (tempSlice == slice)
                {
                    if (emptyValue > 0)
                    {
                        // The ghost pane was cleared above and this branch runs once, so a leading
                        // filler is always at index 0.
                        piePaneGhost.AddPieSlice(emptyValue, Color.Transparent, 0.0, "");
                        ((PieItem)piePaneGhost.CurveList[0]).Border.IsVisible = false;
                        ((PieItem)piePaneGhost.CurveList[0]).LabelDetail.IsVisible = false;
                        subsliceFills.Add(new Fill(Color.Transparent));
                    }

                    int allocatorIndex = allocatorToSliceMap.IndexOf(slice);
                    if (allocatorIndex < 0)
                    {
                        System.Console.WriteLine("AssembleGhostPie: bad allocator index {0} {1}", allocatorIndex, slice);
                    }
                    else
                    {
                        List<string> subsliceNames = new List<string>();
                        List<float> subsliceAmounts = new List<float>();
                        // The subslice fills follow the leading filler's, if there is one.
                        int firstSubsliceFill = subsliceFills.Count;
                        // CalculateSubSlices adds one fill per subslice to subsliceFills, so
                        // subslice j's fill is at firstSubsliceFill + j.
                        CalculateSubSlices(slice, -1, blackNotRed, allocatorIndex, out subsliceNames, out subsliceAmounts);

                        for (int j = 0; j < subsliceNames.Count; j++)
                        {
                            Fill fill = subsliceFills[firstSubsliceFill + j];
                            // Each subslice is pulled out slightly (explode 0.1) and labelled in
                            // the current font size.
                            PieItem pi = piePaneGhost.AddPieSlice(Math.Abs(subsliceAmounts[j]), fill.Color, fill.SecondaryValueGradientColor, 45.0f, 0.1, subsliceNames[j]);

                            pi.LabelDetail.FontSpec.Size = Properties.SettingsPlot.Default.LabelFontSize;
                            pi.LabelDetail.FontSpec.Fill = new Fill(Color.FromArgb(255, 224, 255), Color.FromArgb(255, 224, 64), 45.0f);
                        }
                    }


                    // Resets the sum so the slices after the hovered one form the trailing filler.
                    emptyValue = 0;
                }
                else
                {
                    emptyValue += tempSlice.Value;
                }
            }
            if (emptyValue > 0)
            {
                piePaneGhost.AddPieSlice(emptyValue, Color.Transparent, 0.0, "");
                ((PieItem)piePaneGhost.CurveList[piePaneGhost.CurveList.Count - 1]).Border.IsVisible = false;
                ((PieItem)piePaneGhost.CurveList[piePaneGhost.CurveList.Count - 1]).LabelDetail.IsVisible = false;
                subsliceFills.Add(new Fill(Color.Transparent));
            }
        }
        #endregion
        #endregion

        #region Bar methods

        /// <summary>
        /// Updates the bar chart, which includes the hovering effects and the texts that appear in y axis labels when an account is selected.  This includes animating the growth/shrinkage of bars.
        /// </summary>
        protected virtual void UpdateBarView()
        {
            // Each list holds category indexes in ascending order, since j runs upward. The
            // rebuild below depends on this when it walks each list with a cursor.
            List<int> negativesToBeInserted = new List<int>();
            List<int> negativesToBeDeleted = new List<int>();
            List<int> positivesToBeInserted = new List<int>();
            List<int> positivesToBeDeleted = new List<int>();

            // first, look for existing points that are too close or too far, also mark elements to be added or deleted.
            for (int i = 0; i < 2; i++)
            {
                List<int> toBeInserted;
                List<int> toBeDeleted;
                List<int> allocatorToPointMap;
                if (i == 0)
                {
                    toBeInserted = negativesToBeInserted;
                    toBeDeleted = negativesToBeDeleted;
                    allocatorToPointMap = allocatorToPointMapRed;
                }
                else
                {
                    toBeInserted = positivesToBeInserted;
                    toBeDeleted = positivesToBeDeleted;
                    allocatorToPointMap = allocatorToPointMapBlack;
                }

                // Existing bars only get their widths updated. A total at or below the cut-off
                // either marks the bar for deletion or sets it to width 0, depending on
                // RemoveEmptyBars.
                for (int j = 0; j < pieAllocator.CategorySlices.Count; j++)
                {
                    float value = pieAllocator.CategorySlices.Values[j][i];
                    if (value > 0.005)
                    {
                        if (allocatorToPointMap[j] >= 0)
                        {
                            barItem.Points[allocatorToPointMap[j]].X = value;
                        }
                        else
                        {
                            toBeInserted.Add(j);
                        }
                    }
                    else
                    {
                        if (Properties.SettingsPlot.Default.RemoveEmptyBars)
                        {
                            if (allocatorToPointMap[j] >= 0)
                            {
                                toBeDeleted.Add(j);
                            }
                        }
                        else
                        {
                            if (allocatorToPointMap[j] >= 0)
                            {
                                barItem.Points[allocatorToPointMap[j]].X = 0;
                            }
                        }
                    }
                }
            }

            // The points are rebuilt only when a bar appears or disappears. Otherwise the in-place
            // width changes above are enough.
            if (negativesToBeInserted.Count > 0 || positivesToBeInserted.Count > 0 || Properties.SettingsPlot.Default.RemoveEmptyBars && (negativesToBeDeleted.Count > 0 || positivesToBeDeleted.Count > 0))
            {
                int index = 0; // for the new indices in the mapping lists
                // unusedIndex equals the category count. It is the separator's Y and offsets the
                // red bars' Y values.
                int unusedIndex = pieAllocator.CategorySlices.Count; // we'll need another pp for the black total.
                List<string> textLabels = new List<string>();
                List<PointPair> points = new List<PointPair>();
                List<ColorPair> colorInfo = new List<ColorPair>();


                // Builds black (k = 1) before red, which gives the layout the total sums below
                // rely on: black bars, then the separator, then red bars.
                for (int k = 1; k >= 0; k--)
                {
                    List<int> toBeInserted;
                    List<int> toBeDeleted;
                    List<int> allocatorToPointMap;
                    if (k == 0)
                    {
                        toBeInserted = negativesToBeInserted;
                        toBeDeleted = negativesToBeDeleted;
                        allocatorToPointMap = allocatorToPointMapRed;
                    }
                    else
                    {
                        toBeInserted = positivesToBeInserted;
                        toBeDeleted = positivesToBeDeleted;
                        allocatorToPointMap = allocatorToPointMapBlack;
                    }

                    int insertCursor = 0;
                    int deleteCursor = 0;
                    for (int j = 0; j < pieAllocator.CategorySlices.Count; j++)
                    {
                        if (allocatorToPointMap[j] >= 0)
                        {
                            // A cursor is used instead of Contains because the delete and insert
                            // lists are sorted the same way j runs.
                            if (Properties.SettingsPlot.Default.RemoveEmptyBars && deleteCursor < toBeDeleted.Count && j == toBeDeleted[deleteCursor])
                            {
                                deleteCursor++;
                                allocatorToPointMap[j] = -1;
                            }
                            else
                            {
                                SimpleTreeNode stn = pieAllocator.CategorySlices.Keys[j];
                                // Reusing the existing PointPair keeps its current width. The map
                                // entry moves to the bar's new position.
                                points.Add(barItem.Points[allocatorToPointMap[j]]);
                                textLabels.Add(stn.Text);
                                colorInfo.Add(stn.ColorInfo);

                                allocatorToPointMap[j] = index++;
                            }
                        }
                        else
                        {
                            if (insertCursor < toBeInserted.Count && j == toBeInserted[insertCursor])
                            {
                                SimpleTreeNode stn = pieAllocator.CategorySlices.Keys[j];
                                // A new bar's Y is j for black and j + unusedIndex + 1 for red.
                                // For example, with 5 categories, red category 2 gets Y = 8.
                                points.Add(new PointPair(pieAllocator.CategorySlices.Values[j][k], j + (1 - k) * (unusedIndex + 1), stn.Text));
                                textLabels.Add(stn.Text);
                                colorInfo.Add(stn.ColorInfo);
                                insertCursor++;
                                allocatorToPointMap[j] = index++;
                            }
                        }
                    }

                    // nBarsBlack is taken before the separator is added, so it counts only black
                    // bars.
                    if (k == 1)
                    {
                        nBarsBlack = index;
                        // insert a space between the bars to keep the black/red bars apart
                        points.Add(new PointPair(0, unusedIndex, ""));
                        colorInfo.Add(new ColorPair(Color.White, Color.Black));
                        textLabels.Add("");
                        index++;
                    }
                }
                // Example: 3 black bars, the separator and 2 red give index 6, so nBarsRed = 6 - 3
                // - 1 = 2.
                nBarsRed = index - nBarsBlack - 1;


                if (colorInfo.Count == 1)
                {
                    // to prevent assert exception in Gradient
                    colorInfo.Add(new ColorPair(Color.White, Color.Black));
                }
                Color[] gradientMarginals = new Color[colorInfo.Count];



                barItem.Clear();
                string[] actualTextLabels = new string[points.Count];
                for (int i = 0; i < points.Count; i++)
                {
                    // Z equals the point's position, and the gradient's range runs 0..count-1, so
                    // bar i takes colorInfo[i].color2.
                    points[i].Z = i;
                    gradientMarginals[i] = colorInfo[i].color2;
                    barItem.AddPoint(points[i]);
                    actualTextLabels[i] = textLabels[i];
                }


                barItem.Bar.Fill = new Fill(gradientMarginals, 0); // GradientByZ reads the colours along a horizontal line
                barItem.Bar.Fill.Type = FillType.GradientByZ;
                barItem.Bar.Fill.RangeMin = 0;
                barItem.Bar.Fill.RangeMax = points.Count - 1;


                // The labels run parallel to the points, with an empty string for the separator.
                barPane.YAxis.Scale.TextLabels = actualTextLabels;
                // Point indexes have changed, so any ghost bar built for the old layout is
                // removed.
                ForceDestroyGhostBar();
            }


            // now compute values of total bars
            totalBlack = 0.0f;
            // Black is summed from the points before the separator and red from those after it.
            for (int i = 0; i < nBarsBlack; i++)
            {
                totalBlack += (float)barItem.Points[i].X;
            }
            totalRed = 0.0f;
            for (int i = nBarsBlack + 1; i < barItem.Points.Count; i++)
            {
                totalRed += (float)barItem.Points[i].X;
            }

            legendBlack.Text = String.Format("Black total:\n{0:C}", totalBlack);
            legendRed.Text = String.Format("Red total:\n{0:C}", totalRed);
        }

        /// <summary>
        /// Offsets the client rect by 8% right and 5% up, then grows or shrinks it on each side by
        /// (0.9 / scale - 1) of its size. At scale 1 the width becomes 0.8W; at scale 0.5 it
        /// becomes 2.6W.
        /// </summary>
        protected void UpdateBarViewResizeOnly()
        {
            RectangleF ClientRect;
            using (Graphics g = plot2.CreateGraphics())
            {
                ClientRect = plot2.MasterPane.CalcClientRect(g, plot2.MasterPane.CalcScaleFactor());
            }

            float oneMinus = (0.9f / CurrentBarScale) - 1.0f;

            ClientRect.Offset((float)(0.08 * ClientRect.Width), (float)(-0.05 * ClientRect.Height));
            ClientRect.Inflate((float)(oneMinus * ClientRect.Width), (float)(oneMinus * ClientRect.Height));

            barPane.Chart.Rect = ClientRect;

            // Only a ghost bar puts objects in barPane's GraphObjList, so its labels are moved
            // whenever it is present.
            if (barPane.GraphObjList.Count > 0)
            {
                RepositionLabelsOnGhostBar();
            }

            barPane.AxisChange();

            {
                // The label size is 95% of the chart height divided by all bars plus the
                // separator, capped at 1.5 times the label font. Example: height 300 with 3 + 2
                // bars gives 47.5, which is capped at 13.5 for font 9.
                float fsize = 0.95f * barPane.Chart.Rect.Height / (nBarsRed + nBarsBlack + 1);
                fsize = fsize > (1.5f * Properties.SettingsPlot.Default.LabelFontSize) ? (1.5f * Properties.SettingsPlot.Default.LabelFontSize) : fsize;
                barPane.YAxis.Scale.FontSpec.Size = fsize;

                ApplyTranslationAbsolute();
            }
        }


        /// <summary>
        /// Builds the ghost objects, then places their labels, which needs the objects in place.
        /// </summary>
        internal virtual void BarMouseHover(int ibar)
        {
            AssembleGhostBar(ibar);
            RepositionLabelsOnGhostBar();
            plot2.Invalidate();
        }

        internal virtual void BarMouseUnhover(int ibar)
        {
            hoveredBarIndex = -1;
            hoveredBar = null;

            barPane.GraphObjList.Clear();

            plot2.Invalidate();
        }

        /// <summary>
        /// Expects AssembleGhostBar's layout, with one box, line and label per subslice and the
        /// hovered bar box as the last object. That is why the loop stops one short of the end.
        /// </summary>
        protected virtual void RepositionLabelsOnGhostBar()
        {
            List<BoxObj> boxes = new List<BoxObj>();
            List<LineObj> lines = new List<LineObj>();
            List<TextObj> labels = new List<TextObj>();
            List<SizeF> labelSizes = new List<SizeF>();

            using (Graphics g = plot2.CreateGraphics())
            {
                for (int i = 0; i < barPane.GraphObjList.Count - 1; i++)
                {
                    if (barPane.GraphObjList[i].GetType() == typeof(BoxObj))
                    {
                        boxes.Add((BoxObj)barPane.GraphObjList[i]);
                    }
                    else if (barPane.GraphObjList[i].GetType() == typeof(LineObj))
                    {
                        lines.Add((LineObj)barPane.GraphObjList[i]);
                    }
                    else if (barPane.GraphObjList[i].GetType() == typeof(TextObj))
                    {
                        TextObj to = (TextObj)barPane.GraphObjList[i];
                        labels.Add(to);
                        labelSizes.Add(to.FontSpec.BoundingBox(g, to.Text, barPane.CalcScaleFactor()));
                    }
                }
            }

            int N = labels.Count;

            if (boxes.Count != N || lines.Count != N) // (labelSizes.Count != N) is guaranteed
            {
                throw new Exception("um, labels/boxes/lines mismatch");
            }

            double xscale, yscale;
            GetPlotScale(barPane, out xscale, out yscale);

            // try placing the labels halfway between the bars
            double topLabelY = 0;

            float labelGap = 0;
            float labelShiftX = 0;
            float normalOffset = 0;


            if (N > 0)
            {
                // The first label goes 1.5 box heights from the last subslice's box.
                topLabelY = boxes[N - 1].Location.Y - 1.5 * boxes[N - 1].Location.Height;
                labelGap = (float)(0.2 * yscale * labelSizes[N - 1].Height);
                labelShiftX = (float)(0.25 * xscale / yscale * boxes[N - 1].Location.Height);
            }

            float y2 = (float)topLabelY;

            float yShiftDueToDecentering;

            // Labels are stacked from the last subslice back to the first, each lower by its own
            // height in axis units plus a gap. Each leader line runs from its subslice's centre to
            // the left edge of its label.
            for (int i = N - 1; i >= 0; i--)
            {
                float boxCentreX = (float)(boxes[i].Location.X + boxes[i].Location.Width / 2);
                labels[i].Location.X = boxCentreX + labelShiftX;
                labels[i].Location.Y = y2;
                labels[i].Location.AlignH = AlignH.Left;

                lines[i].Location.Width = boxCentreX + labelShiftX - lines[i].Location.X;
                lines[i].Location.Height = y2 - lines[i].Location.Y;

                y2 -= (float)(labelSizes[i].Height * yscale) + labelGap;
            }


            // When a label ends more than a gap to the left of the next label's start, it cannot
            // overlap that label. So it and every earlier label are moved back to 1.5 box heights
            // from their own box.
            for (int i = N - 2; i >= 0; i--)
            {
                float labelEndX = (float)(labels[i].Location.X + xscale * labelSizes[i].Width * (labels[i].Location.AlignH == AlignH.Left ? 1f : 0.5f));
                if (labelEndX < labels[i + 1].Location.X - labelGap)
                {
                    yShiftDueToDecentering = (float)(boxes[i].Location.Y - 1.5 * boxes[i].Location.Height - labels[i].Location.Y);
                    for (int k = i; k >= 0; k--)
                    {
                        labels[k].Location.Y += yShiftDueToDecentering;
                        lines[k].Location.Height += yShiftDueToDecentering;
                    }
                }
            }


        }

        /// <summary>
        /// Searches the red map before the black map. For the separator bar, or a bar with no
        /// category, it returns -1 with BlackNotRedIndex -1.
        /// </summary>
        protected int ConvertHoveredBarIndexToAllocatorIndex(int ibar, out int BlackNotRedIndex, bool debugMode)
        {
            BlackNotRedIndex = -1;

            int allocatorIndex = -1;

            for (int i = 0; i < allocatorToPointMapRed.Count; i++)
            {
                if (ibar == allocatorToPointMapRed[i])
                {
                    BlackNotRedIndex = 0;
                    allocatorIndex = i;
                    break;
                }
            }

            if (allocatorIndex < 0)
            {
                for (int i = 0; i < allocatorToPointMapBlack.Count; i++)
                {
                    if (ibar == allocatorToPointMapBlack[i])
                    {
                        BlackNotRedIndex = 1;
                        allocatorIndex = i;
                        break;
                    }
                }
            }

            if (debugMode)
            {
                if (allocatorIndex < 0 || BlackNotRedIndex < 0)
                {
                    System.Console.WriteLine("oh snap!");
                }
            }

            return allocatorIndex;
        }

        /// <summary>
        /// Lays the subslice boxes left to right, each starting where the previous one ended (f0),
        /// and adds the box, leader line and label of each subslice in that order. The hovered
        /// bar's box goes last, as RepositionLabelsOnGhostBar expects.
        /// </summary>
        protected void AssembleGhostBar(int ibar)
        {
            int BlackNotRed;
            int allocatorIndex = ConvertHoveredBarIndexToAllocatorIndex(ibar, out BlackNotRed, false);

            // A leftover ghost from an earlier hover is only logged here.
            if (barPane.GraphObjList.Count != 0)
            {
                System.Console.WriteLine("ong bad");
            }

            if (allocatorIndex >= 0)
            {
                SimpleTreeNode stn = AuthoritativePieAllocator.CategorySlices.Keys[allocatorIndex];

                hoveredBarIndex = ibar;
                float barWidth = (float)barPane.CurveList[0].Points[ibar].X;
                hoveredBarFill = new Fill(stn.ColorInfo.color1, stn.ColorInfo.color2, 45);
                hoveredBar = new BoxObj(0, hoveredBarIndex + 1.5, barWidth, 1, Color.Black, Color.Cyan, Color.White);

                List<string> subsliceNames = new List<string>();
                List<float> subsliceAmounts = new List<float>();

                subsliceFills.Clear();

                CalculateSubSlices(null, ibar, BlackNotRed, allocatorIndex, out subsliceNames, out subsliceAmounts);

                float LabelY = 0.2f;

                double f0 = 0;

                for (int i = 0; i < subsliceNames.Count; i++)
                {
                    BoxObj ibox = new BoxObj(f0, ibar + 1.5, subsliceAmounts[i], 1, Color.Black, Color.Cyan, Color.White);

                    double xcenter = f0 + subsliceAmounts[i] / 2;
                    double ymark = (ibar + 0.5);
                    // Labels start staggered below the mark: with 3 subslices and ibar 4 the mark
                    // is at 4.5 and labels at 3.9, 4.1 and 4.3. RepositionLabelsOnGhostBar moves
                    // them afterwards.
                    double ybar = (ibar + 0.5) - LabelY * (subsliceNames.Count - i);
                    TextObj tx = new TextObj(subsliceNames[i], xcenter, ybar, CoordType.AxisXYScale, AlignH.Left, AlignV.Top);
                    tx.FontSpec.Size = Properties.SettingsPlot.Default.LabelFontSize;
                    LineObj li = new LineObj(xcenter, ymark, xcenter, ybar);

                    AddGhostBar(ibox, li, tx);

                    f0 += subsliceAmounts[i];
                }

                barPane.GraphObjList.Add(hoveredBar);
            }
        }

        protected virtual void AddGhostBar(BoxObj box, LineObj line, TextObj label)
        {
            barPane.GraphObjList.Add(box);
            barPane.GraphObjList.Add(line);
            barPane.GraphObjList.Add(label);
        }

        /// <summary>
        /// Called before the bar points are rebuilt, and on leaving bar view, so no ghost refers to
        /// old point indexes.
        /// </summary>
        internal virtual void ForceDestroyGhostBar()
        {
            hoveredBarIndex = -1;
            hoveredBar = null;

            barPane.GraphObjList.Clear();
        }

        /// <summary>
        /// Drops the ghost slices and restores the hovered slice's fill and label before its pie is
        /// updated or hidden.
        /// </summary>
        internal virtual void ForceDestroyGhostPie()
        {
            piePaneGhost.CurveList.Clear();
            if (hoveredSlice != null)
            {
                hoveredSlice.Fill = hoveredFill;
                hoveredSlice.LabelDetail.IsVisible = true;
            }
        }

        /// <summary>
        /// A category with children is split by summing the region's transactions over a fresh
        /// allocator of those children, keeping amounts above 0.005 on the requested side. A leaf
        /// category yields one subslice equal to the hovered slice's value or the hovered bar's
        /// width.
        /// </summary>
        private void CalculateSubSlices(PieItem hoveredSlice, int tempHoveredBarIndex, int BlackNotRedIndex, int allocatorIndex, out List<string> subsliceNames, out List<float> subsliceAmounts)
        {
            SimpleTreeNode stn = AuthoritativePieAllocator.CategorySlices.Keys[allocatorIndex];



            subsliceNames = new List<string>();
            subsliceAmounts = new List<float>();

            if (stn.Nodes.Count > 0)
            {
                PieAllocator subsliceAllocator = new PieAllocator(AuthoritativePieAllocator);

                subsliceAllocator.Clear();

                int i;
                for (i = 0; i < stn.Nodes.Count; i++)
                {
                    subsliceAllocator.CategorySlices.Add(stn.Nodes[i], new float[2]);
                    subsliceAllocator.CategorySlicesOrdering.Add(stn.Nodes[i]);
                }
                subsliceAllocator.RefreshNFP2CategoryMap();

                // With no account, index1 = -1 keeps the loop below from running.
                int index0 = 0, index1 = -1;
                if (selectedAccount != null)
                {
                    index0 = DumbBinarySearch(selectedAccount.Transactions, Math.Min(RegionX0, RegionX1));
                    index1 = DumbBinarySearch(selectedAccount.Transactions, Math.Max(RegionX0, RegionX1));
                }

                for (i = index0; i < index1; i++)
                {
                    AddTransactionToAllocatorButIgnoreIfNotFound(subsliceAllocator, selectedAccount.Transactions[i], +1);
                }

                for (i = 0; i < subsliceAllocator.CategorySlices.Count; i++)
                {
                    if (subsliceAllocator.CategorySlices.Values[i][BlackNotRedIndex] > 0.005f)
                    {
                        SimpleTreeNode stn2 = subsliceAllocator.CategorySlices.Keys[i];
                        subsliceNames.Add(stn2.Text);
                        subsliceAmounts.Add(subsliceAllocator.CategorySlices.Values[i][BlackNotRedIndex]);
                        subsliceFills.Add(new Fill(stn2.ColorInfo.color1, stn2.ColorInfo.color2, 45));
                    }
                }
            }
            else
            {
                if (hoveredSlice != null)
                {
                    subsliceNames.Add(stn.Text);
                    subsliceAmounts.Add((float)hoveredSlice.Value);
                    subsliceFills.Add(new Fill(hoveredSlice.Fill));
                }
                else if (tempHoveredBarIndex >= 0)
                {
                    subsliceNames.Add(stn.Text);
                    subsliceAmounts.Add((float)barPane.CurveList[0].Points[tempHoveredBarIndex].X);
                    subsliceFills.Add(new Fill(stn.ColorInfo.color1, stn.ColorInfo.color2, 45));
                }
            }

            if (Properties.SettingsPlot.Default.ReportShowSliceAmounts)
            {
                for (int i = 0; i < subsliceNames.Count; i++)
                {
                    subsliceNames[i] += String.Format(" {0:C}", subsliceAmounts[i]);
                }
            }
        }

        #endregion    
    
        #region Common methods

        /// <summary>
        /// Resizes whichever view is active and redraws plot2.
        /// </summary>
        protected void UpdateViewResizeOnly()
        {
            if (Properties.SettingsPlot.Default.ReportBarNotPie)
            {
                UpdateBarViewResizeOnly();
            }
            else
            {
                UpdatePieViewResizeOnly();
            }
            plot2.AxisChange();
            plot2.Invalidate();
        }



        #region Navigation

        internal void MouseWheel(float p)
        {
	        if (Properties.SettingsPlot.Default.ReportBarNotPie)
	        {
                // A negative p enlarges the scale by 1 + 0.01|p| for bars or 1 + 0.1|p| for pies,
                // and a positive p divides by the same factor, so opposite steps cancel. Example:
                // pies with p = -2 multiply the scale by 1.2, which makes the pies smaller.
                float newScale = p < 0 ? 1+0.01f*(-p) : 1 / (1+0.01f*p);
                AuthoritativeBarScale *= newScale;
	        }
	        else
            {
                float newScale = p < 0 ? 1 + 0.1f * (-p) : 1 / (1 + 0.1f * p);
                AuthoritativePieScale *= newScale;
	        }
            UpdateViewResizeOnly();
        }

        /// <summary>
        /// During a pan, the offset is the committed offset plus the current drag. Only the change
        /// since the last applied offset is added to the rects.
        /// </summary>
        internal void PiePanRelative(int dx, int dy)
        {
            translationX = absoluteTranslationX + dx;
            translationY = absoluteTranslationY + dy;
            ApplyTranslationRelative();
            plot2.AxisChange();
            plot2.Invalidate();
        }

        /// <summary>
        /// Ends a pan by committing the current offset, so the next pan starts from it.
        /// </summary>
        internal void PiePanAbsolute(int dx, int dy)
        {
            translationX = absoluteTranslationX + dx;
            translationY = absoluteTranslationY + dy;
            absoluteTranslationX = translationX;
            absoluteTranslationY = translationY;
            ApplyTranslationRelative();
            plot2.AxisChange();
            plot2.Invalidate();
        }

        // can do a relative transformation or an absolute one!
        protected void ApplyTranslationRelative()
        {
            // All four rects are shifted, including the panes not shown, so switching views keeps
            // the same pan.
            RectangleF rRed = piePaneRed.Chart.Rect;
            rRed.Offset(translationX - lastTranslationX, translationY - lastTranslationY);
            piePaneRed.Chart.Rect = rRed;

            RectangleF rBlack = piePaneBlack.Chart.Rect;
            rBlack.Offset(translationX - lastTranslationX, translationY - lastTranslationY);
            piePaneBlack.Chart.Rect = rBlack;

            RectangleF rGhost = piePaneGhost.Chart.Rect;
            rGhost.Offset(translationX - lastTranslationX, translationY - lastTranslationY);
            piePaneGhost.Chart.Rect = rGhost;

            RectangleF colorbar = barPane.Chart.Rect;
            colorbar.Offset(translationX - lastTranslationX, translationY - lastTranslationY);
            barPane.Chart.Rect = colorbar;

            lastTranslationX = translationX;
            lastTranslationY = translationY;
        }

        /// <summary>
        /// Used just after the rects are rebuilt without any offset, so the whole translation is
        /// added. lastTranslation is set so a later relative pan adds only its difference.
        /// </summary>
        protected void ApplyTranslationAbsolute()
        {
            RectangleF rRed = piePaneRed.Chart.Rect;
            rRed.Offset(translationX, translationY);
            piePaneRed.Chart.Rect = rRed;

            RectangleF rBlack = piePaneBlack.Chart.Rect;
            rBlack.Offset(translationX, translationY);
            piePaneBlack.Chart.Rect = rBlack;

            RectangleF rGhost = piePaneGhost.Chart.Rect;
            rGhost.Offset(translationX, translationY);
            piePaneGhost.Chart.Rect = rGhost;

            RectangleF colorbar = barPane.Chart.Rect;
            colorbar.Offset(translationX, translationY);
            barPane.Chart.Rect = colorbar;

            lastTranslationX = translationX;
            lastTranslationY = translationY;
        }

        #endregion

        #region Options

        /// <summary>
        /// In pan mode, the press handlers in this class pan plot1's axes instead of starting a new
        /// region.
        /// </summary>
        internal void SetOptionPanNotSelect(bool p)
        {
            Properties.SettingsPlot.Default.ReportPanNotSelect = p;
            formReport.graph1.IsEnableHPan = p;
            formReport.graph1.IsEnableVPan = p;
            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.PanNotSelect, p ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.PanNotSelect, p ? 1 : 0);
        }

        internal void ToggleOptionShowSegmentsOfCoverage()
        {
            Properties.SettingsPlot.Default.ReportShowSegmentsOfCoverage = !Properties.SettingsPlot.Default.ReportShowSegmentsOfCoverage;
            RefreshPlot1RegionSOCHard();
            RefreshPlot1RegionSOCSoft();
            RefreshPlot1Invalidate();

            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.ShowSegmentsOfCoverage, (Properties.SettingsPlot.Default.ReportShowSegmentsOfCoverage) ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.ShowSegmentsOfCoverage, (Properties.SettingsPlot.Default.ReportShowSegmentsOfCoverage) ? 1 : 0);
        }

        /// <summary>
        /// Acts only when the value changes. It swaps plot2's panes and the proportional legend,
        /// removes the ghost of the view being left, and recomputes with the new view.
        /// </summary>
        internal void SetOptionBarNotPie(bool p)
        {
            if (p != Properties.SettingsPlot.Default.ReportBarNotPie)
            {

                Properties.SettingsPlot.Default.ReportBarNotPie = p;

                if (Properties.SettingsPlot.Default.ReportBarNotPie)
                {
                    System.Console.WriteLine("SetOptionBarNotPie {0} {1}", DateTime.Now.TimeOfDay, p);
                    ForceDestroyGhostPie();


                    plot2.MasterPane.Add(barPane);
                    plot2.MasterPane.PaneList.Remove(piePaneRed);
                    plot2.MasterPane.PaneList.Remove(piePaneBlack);
                    plot2.MasterPane.PaneList.Remove(piePaneGhost);
                    plot2.MasterPane.GraphObjList.Remove(legendProportional);
                }
                else
                {
                    System.Console.WriteLine("SetOptionBarNotPie {0} {1}", DateTime.Now.TimeOfDay, p);
                    ForceDestroyGhostBar();


                    plot2.MasterPane.PaneList.Remove(barPane);
                    plot2.MasterPane.Add(piePaneRed);
                    plot2.MasterPane.Add(piePaneBlack);
                    plot2.MasterPane.Add(piePaneGhost);
                    plot2.MasterPane.GraphObjList.Add(legendProportional);
                }
                RefreshPlot2Data();
                RefreshPlot2Invalidate();

                formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.BarNotPie, (p) ? 1 : 0);
                mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.BarNotPie, (p) ? 1 : 0);
            }
        }

        /// <summary>
        /// Stores the kernel size in days. plot1 is rebuilt only when differential mode, the only
        /// mode that uses it, is on.
        /// </summary>
        internal void SetOptionKernelSize(int p)
        {
            Properties.SettingsPlot.Default.ReportDifferentialKernelSize = p;
            if (Properties.SettingsPlot.Default.ReportDifferentialMode)
            {
                RefreshPlot1Data();
                RefreshPlot1RegionSOCSoft();
                RefreshPlot1RegionSelection();
                plot1.Invalidate();
            }

            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.Kernel, p - 1);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.Kernel, p - 1);
        }

        /// <summary>
        /// value indexes Option_LabelFontSizes. Existing pie slice labels are resized here; new
        /// slices pick up the size in AddPieSliceInSortedOrder.
        /// </summary>
        internal void SetOptionFontSize(int value)
        {
            Properties.SettingsPlot.Default.LabelFontSize = Option_LabelFontSizes[value];


            for (int i = 0; i < piePaneRed.CurveList.Count; i++)
            {
                ((PieItem)piePaneRed.CurveList[i]).LabelDetail.FontSpec.Size = Properties.SettingsPlot.Default.LabelFontSize;
            }
            for (int i = 0; i < piePaneBlack.CurveList.Count; i++)
            {
                ((PieItem)piePaneBlack.CurveList[i]).LabelDetail.FontSpec.Size = Properties.SettingsPlot.Default.LabelFontSize;

            }
            plot2.AxisChange();
            plot2.Invalidate();

            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.FontSize, value);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.FontSize, value);
        }

        /// <summary>
        /// Turning all-accounts off makes the controller ensure an account is selected. In this
        /// class selectedAccount is assigned only by CreateReport and SelectedAccountChanged, and
        /// the latter already refreshes plot1 when the selection changes, so the refresh here is
        /// skipped in that case.
        /// </summary>
        internal void ToggleOptionAllAccounts()
        {
            Properties.SettingsPlot.Default.ReportPlotAllAccounts = !Properties.SettingsPlot.Default.ReportPlotAllAccounts;

            bool redundantly = false;
            if (!Properties.SettingsPlot.Default.ReportPlotAllAccounts)
            {
                Account accountBefore = selectedAccount;
                controller.EnsureSelectedAccount();
                if (selectedAccount != accountBefore)
                {
                    redundantly = true;
                }
            }
            if (!redundantly)
            {
                RefreshPlot1Data();
                RefreshPlot1RegionSOCSoft();
                RefreshPlot1RegionSelection();
                RefreshPlot1Invalidate();
            }

            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.AllAccounts, (Properties.SettingsPlot.Default.ReportPlotAllAccounts) ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.AllAccounts, (Properties.SettingsPlot.Default.ReportPlotAllAccounts) ? 1 : 0);
        }

        /// <summary>
        /// Differential mode draws a single account. If all-accounts is on, ToggleOptionAllAccounts
        /// turns it off and does the plot1 refresh itself.
        /// </summary>
        internal void ToggleOptionDifferentialMode()
        {
            Properties.SettingsPlot.Default.ReportDifferentialMode = !Properties.SettingsPlot.Default.ReportDifferentialMode;

            bool redundantly = false;

            if (Properties.SettingsPlot.Default.ReportDifferentialMode && Properties.SettingsPlot.Default.ReportPlotAllAccounts)
            {
                ToggleOptionAllAccounts();
                redundantly = true;
            }

            if (!redundantly)
            {
                RefreshPlot1Data();
                RefreshPlot1RegionSOCSoft();
                RefreshPlot1RegionSelection();
                RefreshPlot1Invalidate();
            }


            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.DifferentialMode, Properties.SettingsPlot.Default.ReportDifferentialMode ? 1 : 0);

            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.DifferentialMode, Properties.SettingsPlot.Default.ReportDifferentialMode ? 1 : 0);
        }

        internal void ToggleOptionPlotBlack()
        {
            Properties.SettingsPlot.Default.ReportBlacks = !Properties.SettingsPlot.Default.ReportBlacks;

            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.PlotBlack, (Properties.SettingsPlot.Default.ReportBlacks) ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.PlotBlack, (Properties.SettingsPlot.Default.ReportBlacks) ? 1 : 0);

            // Only the visibility value changes; the pies are laid out again at the next resize or
            // refresh.
            AuthoritativeBlackPieVisibility = Properties.SettingsPlot.Default.ReportBlacks ? 1 : 0;
        }

        internal void ToggleOptionHideZeroBarsAutomatically()
        {
            Properties.SettingsPlot.Default.RemoveEmptyBars = !Properties.SettingsPlot.Default.RemoveEmptyBars;
            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.HideZerobars, (Properties.SettingsPlot.Default.RemoveEmptyBars) ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.HideZerobars, (Properties.SettingsPlot.Default.RemoveEmptyBars) ? 1 : 0);
            // Turning the option on recomputes at once so empty bars disappear. Turning it off
            // leaves the bars as they are until they are rebuilt.
            if (Properties.SettingsPlot.Default.RemoveEmptyBars)
            {
                RefreshPlot2Data();
            }
        }

        internal void ToggleOptionShrinkScaleAutomatically()
        {
            Properties.SettingsPlot.Default.ShrinkBarXAxis = !Properties.SettingsPlot.Default.ShrinkBarXAxis;
            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.ShrinkScale, (Properties.SettingsPlot.Default.ShrinkBarXAxis) ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.ShrinkScale, (Properties.SettingsPlot.Default.ShrinkBarXAxis) ? 1 : 0);
        }

        /// <summary>
        /// Runs one refresh with RemoveEmptyBars on, then switches it back off, so the empty bars
        /// go now without changing the saved mode.
        /// </summary>
        internal void HideZeroBarsNow()
        {
            if (!Properties.SettingsPlot.Default.RemoveEmptyBars)
            {
                Properties.SettingsPlot.Default.RemoveEmptyBars = true;
                RefreshPlot2Data();
                Properties.SettingsPlot.Default.RemoveEmptyBars = false;
            }
        }

        /// <summary>
        /// Switches ShrinkBarXAxis on just for the FitBarXRange call, then back off.
        /// </summary>
        internal void ShrinkScaleNow()
        {
            if (!Properties.SettingsPlot.Default.ShrinkBarXAxis)
            {
                Properties.SettingsPlot.Default.ShrinkBarXAxis = true;
                FitBarXRange();
                Properties.SettingsPlot.Default.ShrinkBarXAxis = false;
            }
        }

        protected virtual void FitBarXRange()
        {
            
        }

        /// <summary>
        /// Resets both axes to their automatic range, then moves the selection box, label and
        /// coverage boxes to the new scale.
        /// </summary>
        internal void RecenterChart()
        {
            using (Graphics g = plot1.CreateGraphics())
            {
                plot1.GraphPane.XAxis.ResetAutoScale(plot1.GraphPane, g);
                plot1.GraphPane.YAxis.ResetAutoScale(plot1.GraphPane, g);
                RefreshPlot1RegionSelection();
                RefreshPlot1RegionSOCSoft();
                RefreshPlot1Invalidate();
            }
        }





        internal void ToggleOptionZoomMode()
        {
            Properties.SettingsPlot.Default.ReportZoomModeHVNotH = !Properties.SettingsPlot.Default.ReportZoomModeHVNotH;
            formReport.SetToolBarCheckState(FormReport.ToolBarButtonID.ZoomMode, (Properties.SettingsPlot.Default.ReportZoomModeHVNotH) ? 1 : 0);
            mw.SetReportToolBarCheckState(FormReport.ToolBarButtonID.ZoomMode, (Properties.SettingsPlot.Default.ReportZoomModeHVNotH) ? 1 : 0);
        }


        internal void RefreshPlot1DataConditional(bool refreshEvenIfNotDifferential)
        {
            if (refreshEvenIfNotDifferential || Properties.SettingsPlot.Default.ReportDifferentialMode)
            {
                RefreshPlot1Data();
                RefreshPlot1Invalidate();
            }
        }

        /// <summary>
        /// Clamps the region to the visible x range so the box and label stay inside the chart,
        /// while the day count uses the unclamped bounds. Example: region 10..40 on axis 20..100
        /// draws 20..40 with "30 days" centred at 30. The label is hidden when less than half a day
        /// is visible.
        /// </summary>
        internal void RefreshPlot1RegionSelection()
        {
            GraphPane pane = plot1.MasterPane.PaneList[0];

            double x0 = Math.Min(RegionX0, RegionX1);
            double x1 = Math.Max(RegionX0, RegionX1);

            double cx0 = (x0 > pane.XAxis.Scale.Max) ? pane.XAxis.Scale.Max : ((x0 < pane.XAxis.Scale.Min) ? pane.XAxis.Scale.Min : x0);
            double cx1 = (x1 > pane.XAxis.Scale.Max) ? pane.XAxis.Scale.Max : ((x1 < pane.XAxis.Scale.Min) ? pane.XAxis.Scale.Min : x1);



            int regionDays = (int)Math.Round(x1 - x0);
            String boxLabel = (regionDays == 1) ? String.Format("1 day") : String.Format("{0} days", regionDays);
            legendSelection.Text = boxLabel;
            legendSelection.Location.X = (cx1 + cx0) / 2;
            legendSelection.Location.Y = 0.05f * (pane.YAxis.Scale.Max - pane.YAxis.Scale.Min) + pane.YAxis.Scale.Min;
            legendSelection.IsVisible = (cx1 - cx0) < 0.5 ? false : true;

            RegionBox.Location.X = cx0;
            RegionBox.Location.Width = cx1 - cx0;
            RegionBox.Location.Y = pane.YAxis.Scale.Max;
            RegionBox.Location.Height = pane.YAxis.Scale.Max - pane.YAxis.Scale.Min;
        }

        /// <summary>
        /// Removes the old coverage boxes from the pane and builds one per coverage segment of the
        /// selected account, when the option is on. Their positions are set by
        /// RefreshPlot1RegionSOCSoft.
        /// </summary>
        private void RefreshPlot1RegionSOCHard()
        {
            GraphPane pane = plot1.GraphPane;

            for (int k = 0; k < SegmentsOfCoverage.Count; k++)
            {
                pane.GraphObjList.Remove(SegmentsOfCoverage[k]);
            }


            SegmentsOfCoverage.Clear();

            if (selectedAccount != null)
            {
                if (Properties.SettingsPlot.Default.ReportShowSegmentsOfCoverage)
                {
                    for (int k = 0; k < selectedAccount.SegmentsOfCoverage.Count; k++)
                    {
                        SegmentsOfCoverage.Add(new BoxObj(0, 0, 10, 10));
                        SegmentsOfCoverage[k].Border.IsVisible = false;
                        SegmentsOfCoverage[k].Fill = new Fill(Color.Bisque, Color.FromArgb(128, Color.Firebrick), 60.0f);
                        SegmentsOfCoverage[k].ZOrder = ZOrder.E_BehindCurves;
                        SegmentsOfCoverage[k].Location.CoordinateFrame = CoordType.AxisXYScale;
                        SegmentsOfCoverage[k].Location.AlignH = AlignH.Left;
                        SegmentsOfCoverage[k].Location.AlignV = AlignV.Top;
                        pane.GraphObjList.Add(SegmentsOfCoverage[k]);
                    }
                }
            }
        }

        /// <summary>
        /// Clamps each segment's dates to the visible x range and stretches its box over the full
        /// visible y range.
        /// </summary>
        internal void RefreshPlot1RegionSOCSoft()
        {
            GraphPane pane = plot1.MasterPane.PaneList[0];

            for (int k = 0; k < SegmentsOfCoverage.Count; k++)
            {
                double x0_ = new XDate(selectedAccount.SegmentsOfCoverage[k].t0);
                double x1_ = new XDate(selectedAccount.SegmentsOfCoverage[k].t1);

                double cx0_ = (x0_ > pane.XAxis.Scale.Max) ? pane.XAxis.Scale.Max : ((x0_ < pane.XAxis.Scale.Min) ? pane.XAxis.Scale.Min : x0_);
                double cx1_ = (x1_ > pane.XAxis.Scale.Max) ? pane.XAxis.Scale.Max : ((x1_ < pane.XAxis.Scale.Min) ? pane.XAxis.Scale.Min : x1_);

                SegmentsOfCoverage[k].Location.X = cx0_;
                SegmentsOfCoverage[k].Location.Width = cx1_ - cx0_;
                SegmentsOfCoverage[k].Location.Y = pane.YAxis.Scale.Max;
                SegmentsOfCoverage[k].Location.Height = pane.YAxis.Scale.Max - pane.YAxis.Scale.Min;
            }
        }

        #endregion

        #endregion















        /// <summary>
        /// The state found at the press stays fixed until the mouse is released. A region press
        /// records the drag origin, a boundary press moves that boundary to the mouse, and a plain
        /// press records a pan origin or starts a new zero-width region at the mouse.
        /// </summary>
        internal bool ExecMouseDown(ZedGraphControl sender, MouseEventArgs e)
        {
            bool ret = false;
            MousePressed = true;
            double MouseX, MouseY;
            HoverState = GetHoverStatus(e.X, e.Y, out MouseX, out MouseY);

            bool refreshAfter = false;

            switch (HoverState)
            {
                case GraphHoverState.SelectionRegion:
                    DragX0 = MouseX;
                    DragY0 = MouseY;
                    RegionX0_AtStartDrag = RegionX0;
                    RegionX1_AtStartDrag = RegionX1;
                    ret = true;
                    break;
                case GraphHoverState.SelectionBoundaryX0:
                    RegionX0 = MouseX;
                    refreshAfter = true;
                    ret = true;
                    break;
                case GraphHoverState.SelectionBoundaryX1:
                    RegionX1 = MouseX;
                    refreshAfter = true;
                    ret = true;
                    break;
                case GraphHoverState.Pane:
                    if (Properties.SettingsPlot.Default.ReportPanNotSelect)
                    {
                        DragX0 = MouseX;
                        DragY0 = MouseY;
                        ret = true;
                    }
                    else
                    {
                        RegionX0 = MouseX;
                        RegionX1 = MouseX;
                        refreshAfter = true;
                        ret = true;
                    }
                    break;
                default:
                    break;
            }

            if (refreshAfter)
            {
                // Re-evaluated because a boundary may have just moved. After a plain press, both
                // boundaries equal MouseX and neither distance is smaller, so the state becomes
                // SelectionBoundaryX1 and the drag that follows moves X1.
                HoverState = GetHoverStatus(e.X, e.Y, out MouseX, out MouseY);
                GraphPane pane = GetPaneAndCoordinates(e.X, e.Y, out MouseX, out MouseY);

                if (pane != null)
                {
                    RefreshPlot1RegionSelection();
                    RefreshPlot1Invalidate();
                    RefreshPlot2Title();
                    RefreshPlot2Data();
                    RefreshPlot2Invalidate();
                }
            }
            formReport.SetCursor(HoverState, MousePressed, false);
            return ret;
        }

        /// <summary>
        /// Ends the drag, works out the hover state for the cursor, and clears the drag origin. It
        /// always returns false.
        /// </summary>
        internal bool ExecMouseUp(ZedGraphControl sender, MouseEventArgs e)
        {
            bool ret = false;
            MousePressed = false;
            switch (HoverState)
            {
                case GraphHoverState.Pane:
                    break;
                case GraphHoverState.SelectionRegion:
                    break;
                case GraphHoverState.SelectionBoundaryX0:
                    break;
                case GraphHoverState.SelectionBoundaryX1:
                    break;
                default:
                    break;
            }
            double MouseX, MouseY;
            HoverState = GetHoverStatus(e.X, e.Y, out MouseX, out MouseY);

            formReport.SetCursor(HoverState, MousePressed, false);
            DragX0 = -1;
            DragY0 = -1;
            return ret;
        }

        private bool MousePressed;

        /// <summary>
        /// The order of the checks in GetHoverStatus decides which state wins when zones overlap.
        /// </summary>
        internal enum GraphHoverState : int
        {
            None = 0,
            Pane = 1,
            SelectionRegion = 2,
            SelectionBoundaryX0 = 3,
            SelectionBoundaryX1 = 4,
        }

        private GraphHoverState HoverState;

        /// <summary>
        /// While pressed, the state found at the press decides what happens, and every move
        /// recomputes plot2, using GetPieSlices' incremental path. When not pressed, it only
        /// updates the hover state, the cursor and the boundary tooltip.
        /// </summary>
        internal bool ExecMouseMove(ZedGraphControl sender, MouseEventArgs e)
        {
            bool ret = false;
            double MouseX, MouseY;

            if (MousePressed)
            {
                GraphPane pane = GetPaneAndCoordinates(e.X, e.Y, out MouseX, out MouseY);

                switch (HoverState)
                {
                    case GraphHoverState.Pane:
                        if (Properties.SettingsPlot.Default.ReportPanNotSelect)
                        {
                            double dx = MouseX - DragX0;
                            double dy = MouseY - DragY0;
                            if (pane != null)
                            {
                                // Shifting the axis by dx makes the same pixel map back to DragX0,
                                // so the origin does not need updating between moves.
                                pane.XAxis.Scale.Min -= dx;
                                pane.XAxis.Scale.Max -= dx;
                                pane.YAxis.Scale.Min -= dy;
                                pane.YAxis.Scale.Max -= dy;

                                RefreshPlot1RegionSelection();
                                RefreshPlot1RegionSOCSoft();
                                RefreshPlot1Invalidate();
                                RefreshPlot2Title();
                                RefreshPlot2Data();
                                RefreshPlot2Invalidate();
                            }
                            ret = true;
                        }
                        else
                        {
                            System.Console.WriteLine("ReportPlotter.ExecMouseMove: Shouldn't get here");
                        }

                        break;
                    case GraphHoverState.SelectionRegion:
                        if (pane != null)
                        {
                            double dx = MouseX - DragX0;
                            RegionX0 = RegionX0_AtStartDrag + dx;
                            RegionX1 = RegionX1_AtStartDrag + dx;
                            RefreshPlot1RegionSelection();
                            RefreshPlot1Invalidate();
                            RefreshPlot2Title();
                            RefreshPlot2Data();
                            RefreshPlot2Invalidate();
                        }
                        break;
                    case GraphHoverState.SelectionBoundaryX0:
                        if (pane != null)
                        {
                            RegionX0 = MouseX;
                           
                            UpdateHackyToolTipWithSelectionBoundary(MouseX, MouseY);

                            RefreshPlot1RegionSelection();
                            RefreshPlot1Invalidate();
                            RefreshPlot2Title();
                            RefreshPlot2Data();
                            RefreshPlot2Invalidate();
                        }
                        break;
                    case GraphHoverState.SelectionBoundaryX1:
                        if (pane != null)
                        {
                            RegionX1 = MouseX;
                            
                            UpdateHackyToolTipWithSelectionBoundary(MouseX, MouseY);

                            RefreshPlot1RegionSelection();
                            RefreshPlot1Invalidate();
                            RefreshPlot2Title();
                            RefreshPlot2Data();
                            RefreshPlot2Invalidate();
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                HoverState = GetHoverStatus(e.X, e.Y, out MouseX, out MouseY);
                bool dataPointNearby = false;
                using (Graphics g = plot1.CreateGraphics())
                {
                    GraphPane foundPane;
                    PointF mousePt = new PointF(e.X, e.Y);

                    object nearestObject;
                    int index;

                    // A curve point near the mouse makes SetCursor show the scroll-ready cursor.
                    if (plot1.MasterPane.FindNearestPaneObject(mousePt, g, out foundPane, out nearestObject, out index))
                    {
                        if (nearestObject is CurveItem && index >= 0)
                        {
                            dataPointNearby = true;
                            this.toolTipWasActiveHack = true;
                        }
                    }
                }

                bool mouseReadyForScroll = false;
                if (dataPointNearby)
                {
                    mouseReadyForScroll = true;
                }
                if (toolTipWasActiveHack)
                {
                    toolTipWasActiveHack = false;
                    ret = false;
                }


                formReport.SetCursor(HoverState, MousePressed, mouseReadyForScroll);
                if (HoverState == GraphHoverState.SelectionBoundaryX0 ||
                    HoverState == GraphHoverState.SelectionBoundaryX1)
                {
                    UpdateHackyToolTipWithSelectionBoundary(MouseX, MouseY);
                    plot1.Invalidate();
                }
                else if (legendHackyToolTip.IsVisible)
                {
                    legendHackyToolTip.IsVisible = false;
                    plot1.Invalidate();
                }

            }
            return ret;
        }


        /// <summary>
        /// Shows the hovered boundary's date, or "Invalid date" outside the accepted range, just
        /// below the mouse at 2% of the y range.
        /// </summary>
        private void UpdateHackyToolTipWithSelectionBoundary(double MouseX, double MouseY)
        {
            if (HoverState == GraphHoverState.SelectionBoundaryX0)
            {
                if (RegionX0 > -657435 && RegionX0 < 2958466)
                {
                    legendHackyToolTip.Text = (DateTime.FromOADate(RegionX0)).ToString();
                }
                else
                {
                    legendHackyToolTip.Text = "Invalid date";
                }
            }
            else
            {
                if (RegionX1 > -657435 && RegionX1 < 2958466)
                {
                    legendHackyToolTip.Text = (DateTime.FromOADate(RegionX1)).ToString();
                }
                else
                {
                    legendHackyToolTip.Text = "Invalid date";
                }
            }
            legendHackyToolTip.IsVisible = true;
            legendHackyToolTip.Location.X = MouseX;
            legendHackyToolTip.Location.Y = MouseY - 0.02f * (plot1.GraphPane.YAxis.Scale.Max - plot1.GraphPane.YAxis.Scale.Min);
        }




        /// <summary>
        /// Returns null, with coordinates -1, when the point lies in no chart rect.
        /// </summary>
        private GraphPane GetPaneAndCoordinates(int x, int y, out double MouseX, out double MouseY)
        {
            PointF mousePt = new PointF(x, y);
            GraphPane pane = plot1.MasterPane.FindChartRect(mousePt);
            MouseX = -1;
            MouseY = -1;

            if (pane != null)
            {
                pane.ReverseTransform(mousePt, out MouseX, out MouseY);
            }
            return pane;
        }

        /// <summary>
        /// Both boundary zones are checked before the region interior, so a boundary wins near the
        /// edges. When both are in range the nearer wins, and ties go to X1. It returns None
        /// outside the chart or when the x range has zero width.
        /// </summary>
        private GraphHoverState GetHoverStatus(int x, int y, out double MouseX, out double MouseY)
        {
            GraphHoverState ret = GraphHoverState.None;

            GraphPane pane = GetPaneAndCoordinates(x, y, out MouseX, out MouseY);

            if (pane != null)
            {
                double hotZoneWidth = SelectionBoundaryHotZonePixels / pane.Chart.Rect.Width * (pane.XAxis.Scale.Max - pane.XAxis.Scale.Min);
                if (hotZoneWidth > 0)
                {
                    if (Math.Abs(MouseX - RegionX0) < hotZoneWidth ||
                        Math.Abs(MouseX - RegionX1) < hotZoneWidth)
                    {
                        if (Math.Abs(MouseX - RegionX0) < Math.Abs(MouseX - RegionX1))
                        {
                            ret = GraphHoverState.SelectionBoundaryX0;
                        }
                        else
                        {
                            ret = GraphHoverState.SelectionBoundaryX1;
                        }
                    }
                    else if (Math.Min(RegionX0, RegionX1) < MouseX &&
                        MouseX < Math.Max(RegionX0, RegionX1))
                    {
                        ret = GraphHoverState.SelectionRegion;
                    }
                    else
                    {
                        ret = GraphHoverState.Pane;
                    }
                }
            }
            return ret;
        }

        private bool toolTipWasActiveHack;

        /// <summary>
        /// Adds or removes the watermark, then redraws both plots.
        /// </summary>
        internal void RegistrationChanged()
        {
            RefreshWatermarks();
            RefreshPlot1Invalidate();
            RefreshPlot2Invalidate();
        }
    }
}
