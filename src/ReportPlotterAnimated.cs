/*
 * ReportPlotterAnimated makes the report plot move smoothly instead of jumping. Each setter stores
 * a target value in an Interpolator and starts a 20 ms WinForms timer. Each Tick advances every
 * interpolator and copies the in-between values into the live plot state: the displayed
 * pieAllocator, the bar axis maximum, the scales and the ghost pie or ghost bar objects. It then
 * redraws the bar view or the pie view, chosen by SettingsPlot ReportBarNotPie. Target category
 * values live in authoritativeAllocator; SynchronizePieAllocators flattens them into
 * InterpolatorAllocator, and TickAllocator writes the tick results back into pieAllocator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZedGraph;

namespace ramen
{
    class ReportPlotterAnimated : ReportPlotter
    {
        System.Windows.Forms.Timer timer;
        /// <summary>
        /// Holds the red pie rectangle as four components in the order X, Y, Width, Height;
        /// InterpolatorBlack uses the same layout for the black rectangle.
        /// </summary>
        Interpolator InterpolatorRed = new Interpolator(4);
        Interpolator InterpolatorBlack = new Interpolator(4);
        Interpolator InterpolatorLegendProportional = new Interpolator();
        Interpolator InterpolatorBar = new Interpolator();
        /// <summary>
        /// Starts with zero components; SynchronizePieAllocators rebuilds it at twice the category
        /// count whenever the length differs.
        /// </summary>
        Interpolator InterpolatorAllocator = new Interpolator(0);
        Interpolator InterpolatorGhost = new Interpolator();
        /// <summary>
        /// Starts with zero components; SetupGhostBarAnimator rebuilds it at 4 * nbars + 1 whenever
        /// the length differs.
        /// </summary>
        Interpolator InterpolatorGhostBar = new Interpolator(0);
        Interpolator InterpolatorBarScale = new Interpolator();
        Interpolator InterpolatorPieScale = new Interpolator();
        Interpolator InterpolatorBlackPie = new Interpolator();
        /// <summary>
        /// Target category values; pieAllocator from the base holds the values actually drawn, and
        /// ticks move them toward this one.
        /// </summary>
        PieAllocator authoritativeAllocator;
        /// <summary>
        /// True only while the base specificity methods run; GetPieSlices then skips the gradual
        /// allocator animation.
        /// </summary>
        bool ChangingSpecificityHack;

        /// <summary>
        /// Box location of each ghost bar, appended by AddGhostBar in bar order, so entry i belongs
        /// to the box at GraphObjList[3 * i].
        /// </summary>
        List<PointF> ghostBarDefaultPositions = new List<PointF>();
        /// <summary>
        /// Label location of each ghost bar, appended by RepositionLabelsOnGhostBar;
        /// SetupGhostBarAnimator reads entries 0 to nbars - 1.
        /// </summary>
        List<PointF> ghostBarLabelsDefaultPositions = new List<PointF>();

        public ReportPlotterAnimated()
        {
            // The timer starts disabled; the property setters, SetupGhostBarAnimator and
            // SynchronizePieAllocators turn it on.
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 20; // msec, for 50 fps
            timer.Enabled = false;
            timer.Tick += new EventHandler(Tick);

            // Initial targets: bar scale 1, pie scale 2000, and black pie visibility 1 or 0 from
            // the ReportBlacks setting.
            InterpolatorBarScale.Authoritative = 1;
            InterpolatorPieScale.Authoritative = 2000;
            InterpolatorBlackPie.Authoritative = ramen.Properties.SettingsPlot.Default.ReportBlacks ? 1 : 0;
        }

        internal override void CreateReport(Project p)
        {
            // The target allocator is built from the project's category tree before the base
            // builds the report.
            authoritativeAllocator = new PieAllocator(p.PCatTree);
            allocatorStaticAccount = null;

            base.CreateReport(p);
        }

        /// <summary>
        /// Like the other animated properties, the getter returns the target, not the value
        /// currently on screen; the setter stores a new target and enables the timer so later ticks
        /// move toward it.
        /// </summary>
        public override float LegendProportionalSquareSize
        {
            get { return InterpolatorLegendProportional.Authoritative; }
            set 
            {
                InterpolatorLegendProportional.Authoritative = value;
                timer.Enabled = true;
            }
        }

        float BarXMax
        {
            get { return InterpolatorBar.Authoritative; }
            set
            {
                InterpolatorBar.Authoritative = value;
                timer.Enabled = true;
            }
        }

        public override RectangleF PiePaneChartRectRed
        {
            // Rebuilds the rectangle from the four target components, in the X, Y, Width, Height
            // order.
            get { return new RectangleF(InterpolatorRed.AuthoritativeMultiple[0],InterpolatorRed.AuthoritativeMultiple[1],InterpolatorRed.AuthoritativeMultiple[2],InterpolatorRed.AuthoritativeMultiple[3]); }
            set
            {
                InterpolatorRed.AuthoritativeMultiple = new float[] { value.X, value.Y, value.Width, value.Height };
                timer.Enabled = true;
            }
        }

        public override RectangleF PiePaneChartRectBlack
        {
            get { return new RectangleF(InterpolatorBlack.AuthoritativeMultiple[0], InterpolatorBlack.AuthoritativeMultiple[1], InterpolatorBlack.AuthoritativeMultiple[2], InterpolatorBlack.AuthoritativeMultiple[3]); }
            set
            {
                InterpolatorBlack.AuthoritativeMultiple = new float[] { value.X, value.Y, value.Width, value.Height };
                timer.Enabled = true;
            }
        }

        /// <summary>
        /// The bar area spans from the red rectangle's top-left corner to the black rectangle's
        /// bottom-right corner.
        /// </summary>
        public override RectangleF BarPaneChartRect
        {
            get
            {
                // Width is black X minus red X plus black width; height is built the same way from
                // the Y components.
                return new RectangleF(
                    InterpolatorRed.AuthoritativeMultiple[0],
                    InterpolatorRed.AuthoritativeMultiple[1],
                    InterpolatorBlack.AuthoritativeMultiple[0] - InterpolatorRed.AuthoritativeMultiple[0] + InterpolatorBlack.AuthoritativeMultiple[2],
                    InterpolatorBlack.AuthoritativeMultiple[1] - InterpolatorRed.AuthoritativeMultiple[1] + InterpolatorBlack.AuthoritativeMultiple[3]
                    );
            }
            // Splits the new rectangle between the red and black areas in the proportions the two
            // had in OldMultiple. The width or height taken from OldMultiple must not be zero.
            set
            {
                float oldWidth = value.Width;
                float fromWidth = InterpolatorBlack.OldMultiple[0] - InterpolatorRed.OldMultiple[0] + InterpolatorBlack.OldMultiple[2];
                float oldHeight = value.Height;
                float fromHeight = InterpolatorBlack.OldMultiple[1] - InterpolatorRed.OldMultiple[1] + InterpolatorBlack.OldMultiple[3];
                // Example: old red X 0, width 100, old black X 120, width 280, so fromWidth is
                // 400; a new value with X 10 and width 800 gives oldBarX 250, oldPieW 200 and
                // barWidth 560.
                float oldBarX = (InterpolatorBlack.OldMultiple[0] - InterpolatorRed.OldMultiple[0]) * oldWidth / fromWidth + value.X;
                float oldPieW = InterpolatorRed.OldMultiple[2] * oldWidth / fromWidth;
                float oldBarY = (InterpolatorBlack.OldMultiple[1] - InterpolatorRed.OldMultiple[1]) * oldHeight / fromHeight + value.Y;
                float oldPieH = InterpolatorRed.OldMultiple[3] * oldHeight / fromHeight;

                // The black rectangle takes whatever is left of the new width and height to the
                // right of and below its start.
                float barWidth = oldWidth - (oldBarX - value.X);
                float barHeight = oldHeight - (oldBarY - value.Y);

                InterpolatorRed.AuthoritativeMultiple = new float[] { value.X, value.Y, oldPieW, oldPieH };
                InterpolatorBlack.AuthoritativeMultiple = new float[] { oldBarX, oldBarY, barWidth, barHeight };
                timer.Enabled = true;
            }
        }

        protected override float AuthoritativeBlackPieVisibility
        {
            get { return this.InterpolatorBlackPie.Authoritative; }
            set
            {
                this.InterpolatorBlackPie.Authoritative = value;
                timer.Enabled = true;
            }
        }

        protected override float AuthoritativeBarScale
        {
            get { return this.InterpolatorBarScale.Authoritative; }
            set
            {
                this.InterpolatorBarScale.Authoritative = value;
                timer.Enabled = true;
            }
        }

        protected override float AuthoritativePieScale
        {
            get { return this.InterpolatorPieScale.Authoritative; }
            set
            {
                this.InterpolatorPieScale.Authoritative = value;
                timer.Enabled = true;
            }
        }

        protected override PieAllocator AuthoritativePieAllocator
        {
            get { return this.authoritativeAllocator; }
            set
            {
                this.authoritativeAllocator = value;
                timer.Enabled = true;
            }
        }

        protected override float GhostVisibility
        {
            get { return this.InterpolatorGhost.Authoritative; }
            set
            {
                this.InterpolatorGhost.Authoritative = value;
                timer.Enabled = true;
            }
        }

        private void SetupGhostBarAnimator(int direction) // direction must be 1 to animate toward the hover state, and -1 to exit the hover state
        {
            // The bar pane holds three ghost objects per bar (box, line, label) plus one more, so
            // a count of 7 means 2 bars.
            int nbars = (barPane.GraphObjList.Count - 1) / 3;

            if (InterpolatorGhostBar.AuthoritativeMultiple.Length != 4*nbars + 1)
                InterpolatorGhostBar = new Interpolator(4 * nbars + 1);

            if (nbars > 0)
            {
                // find target width based on allocator data, so that the exploded pie fits nicely without overlapping data along the X axis

                double xscale, yscale;
                GetPlotScale(barPane, out xscale, out yscale);

                int blackNotRed;
                // The allocator index and side select the hovered bar's value; the spread of the
                // ghost bars is sized from it.
                int allocatorIndex = ConvertHoveredBarIndexToAllocatorIndex(hoveredBarIndex, out blackNotRed, /*debugMode*/ true);

                float barValue = AuthoritativePieAllocator.CategorySlices.Values[allocatorIndex][blackNotRed]; // value

                // The default spread is ten times the pane's X scale.
                float barSpacing = (float)xscale * 10;
                float hoverRaise = 0.4f; // value

                // Caps the total spread at a quarter of the bar value. Example: 3 bars, X scale 2
                // and value 120 give a spacing of 20, total 60 exceeds 30, so the spacing becomes
                // 10.
                if (barSpacing * nbars > 0.25 * barValue) barSpacing = 0.25f * barValue / nbars;

                float[] defaultPositions = new float[4 * nbars + 1]; // last one holds the opacity
                float[] hoverPositions = new float[4 * nbars + 1]; // last one holds the opacity

                for (int i = 0; i < nbars; i++)
                {
                    // In the default layout, slots 2 and 3 hold the box's top centre (X plus half
                    // the width, Y minus the height), which is where the label starts before it
                    // moves out.
                    defaultPositions[4*i+0] = ghostBarDefaultPositions[i].X;
                    defaultPositions[4*i+1] = ghostBarDefaultPositions[i].Y;
                    defaultPositions[4*i+2] = ghostBarDefaultPositions[i].X + (float)barPane.GraphObjList[3*i].Location.Width / 2;
                    defaultPositions[4*i+3] = ghostBarDefaultPositions[i].Y - (float)barPane.GraphObjList[3*i].Location.Height;

                    // The offsets are centred on zero. With 3 bars and spacing 1 they are -1, 0
                    // and 1.
                    float delta = (i + 0.5f - nbars / 2f) * barSpacing;
                    // In the hover layout each box and its label shift sideways by delta and move
                    // by hoverRaise in Y.
                    hoverPositions[4*i+0] = defaultPositions[4*i+0] + delta;
                    hoverPositions[4*i+1] = defaultPositions[4*i+1] + hoverRaise;
                    hoverPositions[4*i+2] = ghostBarLabelsDefaultPositions[i].X + delta;
                    hoverPositions[4*i+3] = ghostBarLabelsDefaultPositions[i].Y + hoverRaise;
                }

                // The last slot is the ghost opacity: 0 in the default layout, 1 in the hover
                // layout.
                defaultPositions[4*nbars] = 0;
                hoverPositions[4*nbars] = 1;

                if (direction > 0)
                {
                    // IsAnimating is read before the new target is set. If an animation is already
                    // running, its current values stay as the start, so reversing mid-way
                    // continues from where the bars are.
                    bool animating = InterpolatorGhostBar.IsAnimating;
                    InterpolatorGhostBar.AuthoritativeMultiple = hoverPositions;
                    if (!animating)
                        InterpolatorGhostBar.OldMultiple = defaultPositions; // animate starting from the default positions
                }
                else
                {
                    bool animating = InterpolatorGhostBar.IsAnimating;
                    InterpolatorGhostBar.AuthoritativeMultiple = defaultPositions;
                    if (!animating)
                        InterpolatorGhostBar.OldMultiple = hoverPositions; // animate starting from the hover positions
                }
            }

            // Runs even when there are no bars.
            timer.Enabled = true; // if already animating, gets back to it
        }

        private void SynchronizePieAllocators()
        {
            // Each category slice holds two values, so the interpolator carries 2 * nCategories
            // floats.
            int nCategories = AuthoritativePieAllocator.CategorySlices.Count;

            if (InterpolatorAllocator.AuthoritativeMultiple.Length != 2 * nCategories)
                InterpolatorAllocator = new Interpolator(2 * nCategories);

            // Example with 3 categories: the array is first values of categories 0, 1, 2, then
            // second values of categories 0, 1, 2.
            float[] authoritativeValues = new float[2 * nCategories];

            for (int i = 0; i < 2; i++)
                for (int j = 0; j < nCategories; j++)
                {
                    // Values are laid out column-major: all first components come first, then all
                    // second components. TickAllocator reads them back with the same j * nCategories +
                    // i layout, so the two must stay in step.
                    authoritativeValues[nCategories * i + j] =
                        AuthoritativePieAllocator.CategorySlices.Values[j][i];
                }

            // The assignment sets a new target; the timer then moves the displayed allocator
            // toward it.
            InterpolatorAllocator.AuthoritativeMultiple = authoritativeValues;
            timer.Enabled = true;
        }

        internal override void MoreSpecific()
        {
            // The displayed allocator changes level first, then the base runs with the flag set,
            // so any GetPieSlices call made during it applies the new slices without a gradual
            // move.
            pieAllocator.MoreSpecific(true);
            ChangingSpecificityHack = true;
            base.MoreSpecific();
            ChangingSpecificityHack = false;
        }

        internal override void MoreGeneral()
        {
            pieAllocator.MoreGeneral(true);
            ChangingSpecificityHack = true;
            base.MoreGeneral();
            ChangingSpecificityHack = false;
        }

        internal override void RefreshSpecificityLevel()
        {
            pieAllocator.RefreshSpecificityLevel();
            ChangingSpecificityHack = true;
            base.RefreshSpecificityLevel();
            ChangingSpecificityHack = false;
        }

        /// <summary>
        /// Called on every timer interval. It advances all interpolators, copies changed values
        /// into the plot, and redraws only if at least one of them reported a change.
        /// </summary>
        void Tick(object sender, EventArgs e)
        {
            // Do tick, making variables' transient ready for us
            bool barScaleChanged = this.InterpolatorBarScale.Tick();
            // The scale values are copied before the views are rebuilt below, so the rebuild uses
            // them.
            if (barScaleChanged)
                CurrentBarScale = this.InterpolatorBarScale.Transient;
            bool pieScaleChanged = this.InterpolatorPieScale.Tick();
            if (pieScaleChanged)
                CurrentPieScale = this.InterpolatorPieScale.Transient;

            // The legend square value is not copied anywhere here; its change only triggers a
            // redraw.
            bool legendSquareChanged = this.InterpolatorLegendProportional.Tick();
            bool blackPieChanged = this.InterpolatorBlackPie.Tick();
            if (blackPieChanged)
                this.BlackPieVisibility = this.InterpolatorBlackPie.Transient;

            bool allocatorChanged = this.TickAllocator();
            bool barXMaxChanged = false, ghostChanged = false, ghostBarChanged = false;
            // The bar axis maximum is animated only in bar mode; the ghost bar is ticked in bar
            // mode and the ghost pie otherwise.
            if (ramen.Properties.SettingsPlot.Default.ReportBarNotPie)
            {
                barXMaxChanged = this.InterpolatorBar.Tick();
                if (barXMaxChanged)
                    this.barPane.XAxis.Scale.Max = this.InterpolatorBar.Transient;
            }
            if (ramen.Properties.SettingsPlot.Default.ReportBarNotPie)
                ghostBarChanged = this.TickGhostBar();
            else
                ghostChanged = this.TickGhost();

            // ui update
            bool barViewUpdated = false;
            if (legendSquareChanged || allocatorChanged || barXMaxChanged || barScaleChanged || pieScaleChanged || ghostBarChanged || ghostChanged || blackPieChanged)
            {
                if (ramen.Properties.SettingsPlot.Default.ReportBarNotPie)
                {
                    // The labels are repositioned after the bar view is rebuilt and resized.
                    this.UpdateBarView();
                    this.UpdateBarViewResizeOnly();
                    this.RepositionLabelsOnGhostBar();
                    barViewUpdated = true;
                }
                else
                {
                    this.UpdatePieView();
                    this.UpdatePieViewResizeOnly();
                }
            }

            // Runs after the view updates, so the rebuild does not overwrite the zeroed X of the
            // hovered bar's point in the first curve.
            if (barViewUpdated && this.hoveredBarIndex >= 0)
                this.barPane.CurveList[0].Points[this.hoveredBarIndex].X = 0;

            // extra ui update
            if (legendSquareChanged || allocatorChanged || ghostChanged || barXMaxChanged || ghostBarChanged || barScaleChanged || pieScaleChanged || blackPieChanged)
            {
                // AxisChange recomputes the axes before Invalidate requests the repaint.
                plot2.AxisChange();
                this.plot2.Invalidate();
            }

        }

        // update pieAllocator from authoritativeAllocator
        bool TickAllocator()
        {
            // The returned flag tells Tick whether the allocator values moved, so it can decide
            // whether to redraw.
            bool change = InterpolatorAllocator.Tick();
            if (change)
            {
                // This walks pieAllocator's categories with authoritativeAllocator's index layout, so both
                // allocators are assumed to hold the same keys in the same order.
                int nCategories = pieAllocator.CategorySlices.Count;
                for (int i = 0; i < pieAllocator.CategorySlices.Count; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        // Component j of category i is read from TransientMultiple[j * nCategories
                        // + i], the same layout SynchronizePieAllocators writes.
                        pieAllocator.CategorySlices[pieAllocator.CategorySlices.Keys[i]][j] = InterpolatorAllocator.TransientMultiple[j * nCategories + i];
                    }
                }
            }
            return change;
        }

        // update hoverSlice from ghostSlice
        bool TickGhost()
        {
            // Prints a console warning when ghost bar objects still exist while the ghost pie is
            // ticked.
            if (((this.barPane.GraphObjList.Count - 1) / 3) > 0)
            {
                Console.WriteLine("TickGhost[Pie] {0} {1} {2} [bars: {3}]", DateTime.Now.TimeOfDay, this.piePaneGhost.CurveList.Count, this.subsliceFills.Count, (this.barPane.GraphObjList.Count - 1) / 3);
                Console.WriteLine("WARNING!!!");
            }
            bool change = this.InterpolatorGhost.Tick();
            if (change)
            {               
                // The hovered slice fades out as the ghost slices fade in: slice alpha follows 1 -
                // transient, and each ghost sub-slice gets alpha transient and displacement 0.2 *
                // transient. At 0.5 that is a displacement of 0.1 and alpha 128.
                float transient = this.InterpolatorGhost.Transient;
                this.hoveredSlice.Fill = SemiTransparentFill(1 - transient, this.hoveredFill);
                this.hoveredSlice.Border.Color = SemiTransparentColor(1 - transient, Color.Black);
                this.hoveredSlice.LabelDetail.IsVisible = false;
                for (int i = 0; i < this.piePaneGhost.CurveList.Count; i++)
                {
                    ((PieItem)(this.piePaneGhost.CurveList[i])).Displacement = 0.2f * transient;
                    ((PieItem)(this.piePaneGhost.CurveList[i])).Fill = SemiTransparentFill(transient, this.subsliceFills[i]);
                }
                // When the fade-out has ended at 0, the ghost curves are removed and the slice
                // gets back its original fill and label.
                if (!this.InterpolatorGhost.IsAnimating && transient == 0)
                {
                    this.piePaneGhost.CurveList.Clear();
                    this.hoveredSlice.Fill = this.hoveredFill;
                    this.hoveredSlice.LabelDetail.IsVisible = true;
                }
            }
            return change;
        }

        // update hoverBarInPane/hoverBar/hoverBarIdx from ghostBarInPane
        bool TickGhostBar()
        {
            // Prints a console warning when ghost pie curves still exist while the ghost bar is
            // ticked.
            if (this.piePaneGhost.CurveList.Count > 0)
            {
                Console.WriteLine("TickGhost[Bar] {0} {1} {2} [pies: {3}]", DateTime.Now.TimeOfDay, (this.barPane.GraphObjList.Count - 1) / 3, this.subsliceFills.Count, this.piePaneGhost.CurveList.Count);
                Console.WriteLine("WARNING!!!");
            }
            bool change = this.InterpolatorGhostBar.Tick();
            if (change)
            {
                // Opacity is read from the last slot of the interpolated array.
                float transient = this.InterpolatorGhostBar.TransientMultiple[4 * (this.barPane.GraphObjList.Count-1)/3];
                for (int i = 0; i < (this.barPane.GraphObjList.Count - 1) / 3; i++)
                {
                    // Each box takes its interpolated position; its line runs from the box's top
                    // centre to the label's interpolated position, so the line's width and height
                    // are the differences between those two points.
                    this.barPane.GraphObjList[3 * i].Location.X = InterpolatorGhostBar.TransientMultiple[4 * i];
                    this.barPane.GraphObjList[3 * i].Location.Y = InterpolatorGhostBar.TransientMultiple[4 * i + 1];
                    (this.barPane.GraphObjList[3 * i] as BoxObj).Fill = SemiTransparentFill(transient, this.subsliceFills[i]);
                    this.barPane.GraphObjList[3 * i + 1].Location.X = this.barPane.GraphObjList[3 * i].Location.X + this.barPane.GraphObjList[3 * i].Location.Width / 2;
                    this.barPane.GraphObjList[3 * i + 1].Location.Y = this.barPane.GraphObjList[3 * i].Location.Y - this.barPane.GraphObjList[3 * i].Location.Height;
                    this.barPane.GraphObjList[3 * i + 2].Location.X = InterpolatorGhostBar.TransientMultiple[4 * i + 2];
                    this.barPane.GraphObjList[3 * i + 2].Location.Y = InterpolatorGhostBar.TransientMultiple[4 * i + 3];
                    this.barPane.GraphObjList[3 * i + 1].Location.Width = this.barPane.GraphObjList[3 * i + 2].Location.X - this.barPane.GraphObjList[3 * i + 1].Location.X;
                    this.barPane.GraphObjList[3 * i + 1].Location.Height = this.barPane.GraphObjList[3 * i + 2].Location.Y - this.barPane.GraphObjList[3 * i + 1].Location.Y;
                }
                // The real hovered bar dims as the ghost appears: at opacity 1 its alpha factor is
                // 0.1, about 25 of 255.
                if(hoveredBarIndex >= 0) hoveredBar.Fill = SemiTransparentFill(1 - 0.9f*transient, this.hoveredBarFill);

                // When the fade-out has ended at 0, all ghost objects and the hovered bar state
                // are cleared.
                if (!this.InterpolatorGhostBar.IsAnimating && transient == 0)
                {
                    this.hoveredBarIndex = -1;
                    this.hoveredBar = null;
                    this.barPane.GraphObjList.Clear();
                }
            }
            return change;
        }

        internal override void ForceDestroyGhostBar()
        {
            // Sets an all-zero target (opacity 0 included), aborts the animation and ticks once,
            // so TickGhostBar's cleanup branch runs if that tick reports a change with opacity 0
            // and no animation running.
            if (hoveredBarIndex > -1)
            {
                float[] temp = new float[this.InterpolatorGhostBar.AuthoritativeMultiple.Length];
                for (int i = 0; i < temp.Length; i++) temp[i] = 0;
                this.InterpolatorGhostBar.AuthoritativeMultiple = temp;
                this.InterpolatorGhostBar.Abort();
                TickGhostBar();
            }
        }
        internal override void ForceDestroyGhostPie()
        {
            // Runs if the ghost pie has any target, shown value or running animation; it sets
            // visibility 0, aborts and ticks once.
            if (this.GhostVisibility > 0 || this.InterpolatorGhost.Transient > 0 || this.InterpolatorGhost.IsAnimating)
            {
                this.GhostVisibility = 0;
                this.InterpolatorGhost.Abort();
                TickGhost();
            }
        }

        Color SemiTransparentColor(float x, Color color)
        {
            // Maps 0 to 1 onto alpha 0 to 255 with clamping: 0.5 gives 128, 1 gives 256 and is
            // clamped to 255, and negative values give 0.
            int alpha = Math.Min(Math.Max(0, (int)(256 * x)), 255);
            return Color.FromArgb(alpha, color.R, color.G, color.B);
        }

        Fill SemiTransparentFill(float x, Fill fill)
        {
            int alpha = Math.Min(Math.Max(0, (int)(256 * x)), 255);
            // Only a LinearGradientBrush supplies the interpolation colours used for the gradient
            // case; any other brush gives null and falls to the solid branch.
            Color[] colorList = (fill.Brush is System.Drawing.Drawing2D.LinearGradientBrush) ? ((System.Drawing.Drawing2D.LinearGradientBrush)fill.Brush).InterpolationColors.Colors : null;
            if (fill.Type == FillType.Brush && colorList != null && colorList.Length > 0)
            {
                Color c1, c2;
                // Each gradient stop keeps its own alpha scaled by the fade: alpha 128 on a stop
                // with alpha 255 gives 127. With a single stop, fill.Color is the second colour.
                // The result is a new two-colour fill at 45 degrees.
                c1 = Color.FromArgb((int)(alpha * (colorList[0].A / 256f)), colorList[0]);
                if (colorList.Length > 1) c2 = Color.FromArgb((int)(alpha * (colorList[1].A / 256f)), colorList[1]);
                else c2 = fill.Color;
                return new Fill(c1, c2, 45);
            }
            else
            {
                // The solid case scales the fill colour's alpha the same way.
                Color semiTransparent = Color.FromArgb((int)(alpha * fill.Color.A / 256f),fill.Color);
                return new Fill(semiTransparent);
            }
        }

        protected override void GetPieSlices(Account a, double date0, double date1)
        {
            base.GetPieSlices(a, date0, date1);

            // After the base computes the slices, the target values are copied into the allocator
            // interpolator.
            SynchronizePieAllocators();
            if (ChangingSpecificityHack)
            {
                // During a specificity change, the allocator animation is aborted and ticked once
                // at once, not over later timer ticks.
                this.InterpolatorAllocator.Abort();
                this.TickAllocator();
            }

            if (ramen.Properties.SettingsPlot.Default.ReportBarNotPie)
            {
                // In bar mode, the X axis range is refitted to the new values.
                FitBarXRange();
            }
        }

        protected override void FitBarXRange()
        {
            // Finds the largest of both values across all target categories.
            float histogramMax = 0;
            for (int i = 0; i < authoritativeAllocator.CategorySlices.Count; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    if (authoritativeAllocator.CategorySlices.Values[i][j] > histogramMax) histogramMax = authoritativeAllocator.CategorySlices.Values[i][j];
                }
            }

            // The axis grows whenever data exceeds the current target maximum, and shrinks only
            // when ShrinkBarXAxis is set.
            if (histogramMax > this.BarXMax || ramen.Properties.SettingsPlot.Default.ShrinkBarXAxis)
            {
                // calculate proper axis upper bound ("nice label" algorithm)
                float[] ticks = { 1, 1.2f, 1.5f, 2, 3, 4, 5, 7.5f, 10 };
                float mod = histogramMax;
                int exp = 0;
                // Example: a maximum of 2345 becomes mod 2.345 with exp 3; the first tick not
                // below it is 3, so BarXMax becomes 3000. A maximum of 0 gives 1.
                while (mod > 10)
                {
                    mod /= 10;
                    exp++;
                }
                for (int i = 0; i < ticks.Length; i++)
                {
                    if (mod <= ticks[i])
                    {
                        this.BarXMax = ticks[i] * (float)Math.Pow(10, exp);
                        break;
                    }
                }
            }
        }

        override internal void PieMouseHover(GraphPane pane, PieItem slice)
        {
            // If a fade runs for another slice, abort and tick it so that ghost finishes first. If
            // it is the same slice, restore its fill so the fill saved below is the full one, not
            // a faded copy.
            if (InterpolatorGhost.IsAnimating)
            {
                if (slice != this.hoveredSlice)
                {
                    InterpolatorGhost.Abort();
                    TickGhost();
                }
                else // just because we don't remember enough, we will set old Fill to hoveredFill when should remain hoveredSlice
                {
                    slice.Fill = this.hoveredFill;
                }
            }

            hoveredSlice = slice;
            hoveredFill = slice.Fill;

            // The ghost pane is aligned with the hovered pane before the ghost pie is built on it.
            piePaneGhost.Chart.Rect = pane.Chart.Rect;
            AssembleGhostPie(pane, slice);
            GhostVisibility = 1;

            // Ticks once at once so the fade starts without waiting for the timer.
            TickGhost();

            // Records the hovered pane: 1 for the red pane, 2 for any other.
            ghostPieLocation = pane == piePaneRed ? 1 : 2;

            plot2.Invalidate();
        }

        override internal void BarMouseHover(int ibar)
        {
            int blackNotRed;
            ConvertHoveredBarIndexToAllocatorIndex(ibar, out blackNotRed, false);
            // A negative side index means the index does not map to allocator data. Returning here
            // keeps unmatched unhover notifications from building a ghost bar.
            if (blackNotRed < 0) return; // VERY IMPORTANT -- if mouse leaves bar graph and enters neighbour control, we'll get two notifications for bar graph "un-hover" events, which will otherwise come unmatched by "hover" events (which go to the opposite pane) -- causing crash

            // Hovering the same bar while it fades only turns the animation back toward the hover
            // layout. A different bar first has its running animation aborted and ticked.
            if (InterpolatorGhostBar.IsAnimating)
            {
                if (hoveredBarIndex != ibar) // note that ibar < 0 for unhover events!
                {
                    InterpolatorGhostBar.Abort();
                    TickGhostBar();
                }
                else
                {
                    SetupGhostBarAnimator(1);
                    return;
                }
            }
            // Any previous ghost bar is removed before a new one is built.
            if (hoveredBarIndex >= 0)
            {
                // at this point, ibar != hoveredBarIndex

                // destroy ghostBarPane
                this.barPane.GraphObjList.Clear();
                this.hoveredBar = null;
                this.hoveredBarIndex = -1;
            }

            // clear temporary values
            ghostBarDefaultPositions.Clear();
            // Both position lists are cleared before AssembleGhostBar and
            // RepositionLabelsOnGhostBar append to them, so index i matches bar i again.
            ghostBarLabelsDefaultPositions.Clear();

            AssembleGhostBar(ibar);
            RepositionLabelsOnGhostBar();

            // Both position lists must be filled before this call reads them.
            SetupGhostBarAnimator(1);
        }

        /// <summary>
        /// Animates the ghost bar back to its default layout and opacity 0 instead of removing it
        /// at once.
        /// </summary>
        override internal void BarMouseUnhover(int ibar)
        {
            // aborting here would cause a flicker, because hover event is called before bar unhover event, so we simply animate out ghostBar
            SetupGhostBarAnimator(-1);
        }

        protected override void AddGhostBar(ZedGraph.BoxObj box, ZedGraph.LineObj line, ZedGraph.TextObj label)
        {
            base.AddGhostBar(box, line, label);

            // The box position at creation is its default position.
            ghostBarDefaultPositions.Add(new PointF((float)box.Location.X, (float)box.Location.Y));
        }
        protected override void RepositionLabelsOnGhostBar()
        {
            base.RepositionLabelsOnGhostBar();
            // Records each label's position after the base places it, reading the label at every
            // third slot.
            for (int i = 0; i < (this.barPane.GraphObjList.Count - 1) / 3; i++)
            {
                TextObj t = this.barPane.GraphObjList[3 * i + 2] as TextObj;
                ghostBarLabelsDefaultPositions.Add(new PointF((float)t.Location.X, (float)t.Location.Y));
            }
        }

    }
}
