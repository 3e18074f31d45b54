using System.Windows.Forms;

namespace ramen
{
    /// <summary>
    /// The splash shown while the main window is built (the static members), and the About box
    /// (an instance shown with ShowDialog).
    /// </summary>
    public class FormSplash : Form
    {
        private static FormSplash splash;
        private static Timer lingerTimer;
        private static int lingerMilliseconds = 1000;

        public FormSplash()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the splash modeless on the main thread; the main window is then built as usual.
        /// </summary>
        internal static void ShowSplash()
        {
            splash = new FormSplash();
            splash.buttonOK.Visible = false;
            splash.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// No message loop runs while the main window is built, so the line is repainted at once.
        /// </summary>
        internal static void SetStatus(string status)
        {
            if (splash == null) return;
            splash.labelStatus.Text = status;
            splash.labelStatus.Refresh();
        }

        /// <summary>
        /// Closes the splash once the linger time has passed; later calls while it lingers do nothing.
        /// </summary>
        internal static void HideSplash()
        {
            if (splash == null || lingerTimer != null) return;
            lingerTimer = new Timer();
            lingerTimer.Interval = lingerMilliseconds;
            lingerTimer.Tick += delegate
            {
                lingerTimer.Dispose();
                lingerTimer = null;
                splash.Close();
                splash = null;
            };
            lingerTimer.Start();
        }

        internal static void ChangeLingerTime(float seconds)
        {
            lingerMilliseconds = (int)(seconds * 1000);
        }

        private void InitializeComponent()
        {
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // pictureBox
            this.pictureBox.Image = global::ramen.Properties.Resources.ramen_splash;
            this.pictureBox.Location = new System.Drawing.Point(0, 0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(400, 250);
            this.pictureBox.TabStop = false;
            // labelStatus
            this.labelStatus.Location = new System.Drawing.Point(8, 258);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(300, 23);
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // buttonOK
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(317, 258);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // FormSplash
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(400, 289);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.pictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormSplash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Button buttonOK;
    }
}
