/*
 * Base class for the application's dockable panels. It keeps the main form and the controller,
 * reaches the shared options through the controller, and offers ListView helpers for subclasses to
 * attach. BeautifyColumnHeaders shares a view's width among its columns in proportion to saved
 * fractions. The two width handlers, wired to ColumnWidthChanging and ColumnWidthChanged, let a
 * dragged column grow only by taking width from its right-hand neighbour.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DockDotNET;
using MultiTree;

namespace ramen
{
    public class FormSubWindow : DockWindow
    {
        protected FormMain mw;
        protected GuiInterface controller;
        /// <summary>
        /// Reads and writes through controller, so it works only on windows built with the
        /// two-argument constructor; the parameterless constructor leaves controller null.
        /// </summary>
        protected Options Option
        {
            get { return controller.Option; }
            set { controller.Option = value; }
        }

        private IContainer components;

        public FormSubWindow()
        {
            InitializeComponent();
        }

        public FormSubWindow(FormMain m, GuiInterface c)
        {
            InitializeComponent();
            this.mw = m;
            this.controller = c;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FormSubWindow
            // 
            this.ClientSize = new System.Drawing.Size(256, 228);
            this.IsVisible = true;
            this.Name = "FormSubWindow";
            this.ResumeLayout(false);

        }

        #region Resizable columns
        protected void BeautifyColumnHeaders(ListView lv)
        {
            // Cumulative total of column widths.
            float[] widths = new float[lv.Columns.Count];
            float total = 0f;
            for (int i = 0; i < lv.Columns.Count; i++)
            {
                widths[i] = Option.GetColumnWidth(lv.Columns[i].Name);
                total += widths[i];
            }
            for (int i = 0; i < lv.Columns.Count; i++)
            {
                // Each width is the column's fraction divided by the sum of all fractions, times
                // the view width less 5 pixels, truncated. Example: two columns at 0.5 each in a
                // 305-pixel view get 150 pixels each.
                lv.Columns[i].Width = (int)(((widths[i] / total) * (lv.Width - 5)));
            }
        }

        /// <summary>
        /// Index of the column being dragged and its width limit, or -1 when no drag is under way.
        /// The fields are shared by every view this window handles, so only one drag is tracked at
        /// a time.
        /// </summary>
        int CurrentlyChangingColumn = -1;
        int CurrentColumnMaxWidth = -1;
        protected void listView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            ListView listView = (ListView)sender;
            if (CurrentlyChangingColumn == -1)
            {
                CurrentlyChangingColumn = e.ColumnIndex;
                if (e.ColumnIndex < listView.Columns.Count - 1)
                {
                    // The pair's combined width stays fixed and the neighbour keeps at least 20
                    // pixels. Example: widths of 100 and 80 give a limit of 160. The last column
                    // has no neighbour, so its limit stays -1 and it is never capped.
                    CurrentColumnMaxWidth = listView.Columns[e.ColumnIndex].Width + listView.Columns[e.ColumnIndex + 1].Width - 20;
                }
            }
            // Events for any other column, such as the neighbour resized below, pass through
            // untouched.
            if (CurrentlyChangingColumn == e.ColumnIndex)
            {
                int currentwidth = listView.Columns[e.ColumnIndex].Width;
                int newwidth = e.NewWidth;
                int delta = newwidth - currentwidth;
                if (e.ColumnIndex < listView.Columns.Count - 1)
                {
                    if (listView.Columns[e.ColumnIndex].Width + delta > CurrentColumnMaxWidth)
                    {
                        // A cancelled change raises no ColumnWidthChanged, so the drag is reset here.
                        e.Cancel = true;
                        CurrentlyChangingColumn = -1;
                        CurrentColumnMaxWidth = -1;
                        return;
                    }
                    else
                    {
                        // Example: widening a 100-pixel column to 130 shrinks an 80-pixel
                        // neighbour to 50.
                        listView.Columns[e.ColumnIndex + 1].Width -= delta;
                    }
                }
            }
        }

        protected void listView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            if (CurrentlyChangingColumn == e.ColumnIndex)
            {
                ListView listView = (ListView)sender;
                // Clamps a width that slipped past the limit, then ends the drag so that the next
                // change starts a new one.
                if (CurrentColumnMaxWidth >= 0 && listView.Columns[e.ColumnIndex].Width > CurrentColumnMaxWidth)
                {
                    listView.Columns[e.ColumnIndex].Width = CurrentColumnMaxWidth;
                }
                CurrentlyChangingColumn = -1;
                CurrentColumnMaxWidth = -1;
            }
        }
        #endregion
    }
}
