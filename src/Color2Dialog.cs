/*
 * Lets the user pick the start and end colours of a gradient and previews them in a 64 by 64
 * swatch. The chosen colours live in the fields color1 and color2. The colour buttons fill them
 * through Pick, which opens a ColorDialog, and the Color1 and Color2 properties hand them to the
 * caller. Toggling the check box runs UpdateMode, which shows or hides the start button. Every
 * change repaints the preview, which always draws from the Color1 and Color2 properties, so simple
 * mode previews white to Color2.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// Modal dialog choosing the two colours of a gradient. In simple mode only the second colour is
    /// picked and the gradient runs from white, as ColorPair(Color) does; advanced mode picks both.
    /// </summary>
    public class Color2Dialog : Form
    {
        private Label labelCaption = new Label();
        private CheckBox checkAdvanced = new CheckBox();
        private Button buttonColor1 = new Button();
        private Button buttonColor2 = new Button();
        private Panel panelPreview = new Panel();
        private Button buttonOK = new Button();
        private Button buttonCancel = new Button();
        /// <summary>
        /// color1 keeps its value while simple mode is on, because Color1 only masks it; switching
        /// back to advanced mode brings the earlier start colour back.
        /// </summary>
        private Color color1 = Color.White;
        private Color color2 = Color.Black;

        public Color2Dialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            labelCaption.Location = new Point(12, 12);
            labelCaption.AutoSize = true;
            labelCaption.MaximumSize = new Size(296, 0);
            checkAdvanced.Text = "Two colours (advanced)";
            checkAdvanced.AutoSize = true;
            checkAdvanced.CheckedChanged += delegate { UpdateMode(); };
            buttonColor1.Text = "Start colour...";
            buttonColor1.Width = 110;
            // The click handlers write the fields directly rather than through Color1 and Color2,
            // so Pick itself has to invalidate the preview.
            buttonColor1.Click += delegate { color1 = Pick(color1); };
            buttonColor2.Width = 110;
            buttonColor2.Click += delegate { color2 = Pick(color2); };
            panelPreview.Size = new Size(64, 64);
            panelPreview.BorderStyle = BorderStyle.FixedSingle;
            panelPreview.Paint += panelPreview_Paint;

            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            Controls.AddRange(new Control[] { labelCaption, checkAdvanced, buttonColor1, buttonColor2, panelPreview, buttonOK, buttonCancel });
            // Setting Caption, even to an empty string, is what first positions the controls and
            // sizes the dialog. UpdateMode then gives buttonColor2 its text, which it otherwise
            // lacks.
            Caption = "";
            UpdateMode();
        }

        /// <summary>
        /// The prompt above the controls; the dialog grows to fit it.
        /// </summary>
        public string Caption
        {
            get { return labelCaption.Text; }
            set
            {
                labelCaption.Text = value;
                // Controls stack below the label's preferred height. Example: a label at top 12
                // with a height of 13 gives top 37, the colour buttons at 65 and 97 and OK at 137,
                // and the dialog ends 12 pixels below OK's bottom.
                int top = labelCaption.Top + labelCaption.PreferredSize.Height + 12;
                checkAdvanced.Location = new Point(12, top);
                buttonColor1.Location = new Point(12, top + 28);
                buttonColor2.Location = new Point(12, top + 60);
                panelPreview.Location = new Point(244, top);
                buttonOK.Location = new Point(152, top + 100);
                buttonCancel.Location = new Point(233, top + 100);
                ClientSize = new Size(320, buttonOK.Bottom + 12);
            }
        }

        public bool AdvancedMode
        {
            get { return checkAdvanced.Checked; }
            set { checkAdvanced.Checked = value; }
        }

        /// <summary>
        /// White in simple mode.
        /// </summary>
        public Color Color1
        {
            // The getter ignores color1 in simple mode, yet the setter still stores it, so a value
            // set while in simple mode shows only once advanced mode is turned on.
            get { return AdvancedMode ? color1 : Color.White; }
            set { color1 = value; panelPreview.Invalidate(); }
        }

        public Color Color2
        {
            get { return color2; }
            set { color2 = value; panelPreview.Invalidate(); }
        }

        private void UpdateMode()
        {
            buttonColor1.Visible = AdvancedMode;
            buttonColor2.Text = AdvancedMode ? "End colour..." : "Colour...";
            panelPreview.Invalidate();
        }

        private Color Pick(Color color)
        {
            using (ColorDialog cd = new ColorDialog())
            {
                cd.FullOpen = true;
                cd.AnyColor = true;
                cd.Color = color;
                // On cancel the colour passed in comes back unchanged, so the caller's assignment
                // leaves the field as it was.
                if (cd.ShowDialog(this) == DialogResult.OK) color = cd.Color;
            }
            panelPreview.Invalidate();
            return color;
        }

        // Drawn as the tree's colour icons are, at 45 degrees.
        private void panelPreview_Paint(object sender, PaintEventArgs e)
        {
            // Passing false keeps the 45 degree angle unscaled by the rectangle's shape, so the
            // blend runs corner to corner across the panel.
            using (LinearGradientBrush brush = new LinearGradientBrush(panelPreview.ClientRectangle, Color1, Color2, 45f, false))
            {
                e.Graphics.FillRectangle(brush, panelPreview.ClientRectangle);
            }
        }
    }
}
