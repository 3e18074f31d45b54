/*
 * Fixed dialog with a banner, a message and two buttons. Purchase returns DialogResult.OK and
 * answers Enter, while the other button returns Cancel and also answers Escape.
 */
using System.Windows.Forms;

namespace ramen
{
    /// <summary>
    /// Tells that this is the evaluation version. OK is the purchase button; the other button,
    /// whose text is BypassText, and any other way of closing go on.
    /// </summary>
    public class FormEvaluationNag : Form
    {
        public FormEvaluationNag()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The bypass button gets no text in InitializeComponent, so this must be set before the
        /// form is shown.
        /// </summary>
        internal string BypassText
        {
            get { return buttonBypass.Text; }
            set { buttonBypass.Text = value; }
        }

        private void InitializeComponent()
        {
            this.pictureBoxBanner = new System.Windows.Forms.PictureBox();
            this.labelMessage = new System.Windows.Forms.Label();
            this.buttonPurchase = new System.Windows.Forms.Button();
            this.buttonBypass = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBanner)).BeginInit();
            this.SuspendLayout();
            // pictureBoxBanner
            this.pictureBoxBanner.Image = global::ramen.Properties.Resources.ramen_banner;
            this.pictureBoxBanner.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxBanner.Name = "pictureBoxBanner";
            this.pictureBoxBanner.Size = new System.Drawing.Size(400, 60);
            this.pictureBoxBanner.TabStop = false;
            // labelMessage
            this.labelMessage.Location = new System.Drawing.Point(12, 70);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(376, 60);
            this.labelMessage.Text = "This is the evaluation version. Purchasing a license removes the \"Evaluation\" wat" +
                "ermark on the report window and these reminders.";
            // buttonPurchase
            this.buttonPurchase.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonPurchase.Location = new System.Drawing.Point(80, 140);
            this.buttonPurchase.Name = "buttonPurchase";
            this.buttonPurchase.Size = new System.Drawing.Size(110, 31);
            this.buttonPurchase.TabIndex = 0;
            this.buttonPurchase.Text = "Purchase now...";
            this.buttonPurchase.UseVisualStyleBackColor = true;
            // buttonBypass
            this.buttonBypass.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonBypass.Location = new System.Drawing.Point(210, 140);
            this.buttonBypass.Name = "buttonBypass";
            this.buttonBypass.Size = new System.Drawing.Size(110, 31);
            this.buttonBypass.TabIndex = 1;
            this.buttonBypass.UseVisualStyleBackColor = true;
            // FormEvaluationNag
            this.AcceptButton = this.buttonPurchase;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonBypass;
            this.ClientSize = new System.Drawing.Size(400, 183);
            this.Controls.Add(this.buttonBypass);
            this.Controls.Add(this.buttonPurchase);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.pictureBoxBanner);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEvaluationNag";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Evaluation version";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBanner)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox pictureBoxBanner;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Button buttonPurchase;
        private System.Windows.Forms.Button buttonBypass;
    }
}
