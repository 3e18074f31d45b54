/*
 * Both project buttons close the dialog with OK, so the caller tells them apart by the two flags
 * their click handlers set. The third button and Escape return Cancel and leave both flags false.
 */
using System;
using System.Windows.Forms;

namespace ramen
{
    /// <summary>
    /// Asked at startup: open the sample project, the last opened project, or neither.
    /// </summary>
    public class FormStartup : Form
    {
        /// <summary>
        /// The flags are only ever set to true, so each showing needs a new instance.
        /// </summary>
        internal bool DesireOpenSampleProject { get; private set; }
        internal bool DesireOpenLastProject { get; private set; }

        public FormStartup()
        {
            InitializeComponent();
        }

        private void buttonSample_Click(object sender, EventArgs e)
        {
            DesireOpenSampleProject = true;
        }

        private void buttonLast_Click(object sender, EventArgs e)
        {
            DesireOpenLastProject = true;
        }

        private void InitializeComponent()
        {
            this.pictureBoxBanner = new System.Windows.Forms.PictureBox();
            this.buttonSample = new System.Windows.Forms.Button();
            this.buttonLast = new System.Windows.Forms.Button();
            this.buttonNeither = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBanner)).BeginInit();
            this.SuspendLayout();
            // pictureBoxBanner
            this.pictureBoxBanner.Image = global::ramen.Properties.Resources.ramen_banner;
            this.pictureBoxBanner.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxBanner.Name = "pictureBoxBanner";
            this.pictureBoxBanner.Size = new System.Drawing.Size(400, 60);
            this.pictureBoxBanner.TabStop = false;
            // buttonSample
            this.buttonSample.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSample.Location = new System.Drawing.Point(75, 72);
            this.buttonSample.Name = "buttonSample";
            this.buttonSample.Size = new System.Drawing.Size(250, 31);
            this.buttonSample.TabIndex = 0;
            this.buttonSample.Text = "Open the sample project";
            this.buttonSample.UseVisualStyleBackColor = true;
            this.buttonSample.Click += new System.EventHandler(this.buttonSample_Click);
            // buttonLast
            this.buttonLast.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonLast.Location = new System.Drawing.Point(75, 109);
            this.buttonLast.Name = "buttonLast";
            this.buttonLast.Size = new System.Drawing.Size(250, 31);
            this.buttonLast.TabIndex = 1;
            this.buttonLast.Text = "Open the last opened project";
            this.buttonLast.UseVisualStyleBackColor = true;
            this.buttonLast.Click += new System.EventHandler(this.buttonLast_Click);
            // buttonNeither
            this.buttonNeither.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonNeither.Location = new System.Drawing.Point(75, 146);
            this.buttonNeither.Name = "buttonNeither";
            this.buttonNeither.Size = new System.Drawing.Size(250, 31);
            this.buttonNeither.TabIndex = 2;
            this.buttonNeither.Text = "Start with an empty project";
            this.buttonNeither.UseVisualStyleBackColor = true;
            // FormStartup
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonNeither;
            this.ClientSize = new System.Drawing.Size(400, 189);
            this.Controls.Add(this.buttonNeither);
            this.Controls.Add(this.buttonLast);
            this.Controls.Add(this.buttonSample);
            this.Controls.Add(this.pictureBoxBanner);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStartup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Welcome";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBanner)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox pictureBoxBanner;
        private System.Windows.Forms.Button buttonSample;
        private System.Windows.Forms.Button buttonLast;
        private System.Windows.Forms.Button buttonNeither;
    }
}
