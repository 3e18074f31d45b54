namespace ramen
{
    partial class FormOptions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOptions));
            this.checkbox_WarningIntegrationAlreadyExisting = new System.Windows.Forms.CheckBox();
            this.checkBox_WarningIntegrationUnexpectedDate = new System.Windows.Forms.CheckBox();
            this.checkBox_WarningIntegrationUnexpectedDateRigorous = new System.Windows.Forms.CheckBox();
            this.checkBox_WarningIntegrationNothingNew = new System.Windows.Forms.CheckBox();
            this.groupBox_WarningIntegration = new System.Windows.Forms.GroupBox();
            this.checkBox_ReloadOnStartup = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBox_OfferStartupChoices = new System.Windows.Forms.CheckBox();
            this.groupBox_VirtualAccount = new System.Windows.Forms.GroupBox();
            this.trackBar_NDays = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label_NDays = new System.Windows.Forms.Label();
            this.groupBox_Startup = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox_WarningIntegration.SuspendLayout();
            this.groupBox_VirtualAccount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_NDays)).BeginInit();
            this.groupBox_Startup.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkbox_WarningIntegrationAlreadyExisting
            // 
            this.checkbox_WarningIntegrationAlreadyExisting.AutoSize = true;
            this.checkbox_WarningIntegrationAlreadyExisting.Location = new System.Drawing.Point(6, 19);
            this.checkbox_WarningIntegrationAlreadyExisting.Name = "checkbox_WarningIntegrationAlreadyExisting";
            this.checkbox_WarningIntegrationAlreadyExisting.Size = new System.Drawing.Size(252, 17);
            this.checkbox_WarningIntegrationAlreadyExisting.TabIndex = 0;
            this.checkbox_WarningIntegrationAlreadyExisting.Text = "... OFX file includes already existing transactions";
            this.checkbox_WarningIntegrationAlreadyExisting.UseVisualStyleBackColor = true;
            // 
            // checkBox_WarningIntegrationUnexpectedDate
            // 
            this.checkBox_WarningIntegrationUnexpectedDate.AutoSize = true;
            this.checkBox_WarningIntegrationUnexpectedDate.Location = new System.Drawing.Point(6, 42);
            this.checkBox_WarningIntegrationUnexpectedDate.Name = "checkBox_WarningIntegrationUnexpectedDate";
            this.checkBox_WarningIntegrationUnexpectedDate.Size = new System.Drawing.Size(240, 17);
            this.checkBox_WarningIntegrationUnexpectedDate.TabIndex = 1;
            this.checkBox_WarningIntegrationUnexpectedDate.Text = "... OFX file includes unexpected date (lenient)";
            this.checkBox_WarningIntegrationUnexpectedDate.UseVisualStyleBackColor = true;
            this.checkBox_WarningIntegrationUnexpectedDate.CheckedChanged += new System.EventHandler(this.checkBox_WarningIntegrationUnexpectedDate_CheckedChanged);
            // 
            // checkBox_WarningIntegrationUnexpectedDateRigorous
            // 
            this.checkBox_WarningIntegrationUnexpectedDateRigorous.AutoSize = true;
            this.checkBox_WarningIntegrationUnexpectedDateRigorous.Location = new System.Drawing.Point(45, 65);
            this.checkBox_WarningIntegrationUnexpectedDateRigorous.Name = "checkBox_WarningIntegrationUnexpectedDateRigorous";
            this.checkBox_WarningIntegrationUnexpectedDateRigorous.Size = new System.Drawing.Size(246, 17);
            this.checkBox_WarningIntegrationUnexpectedDateRigorous.TabIndex = 2;
            this.checkBox_WarningIntegrationUnexpectedDateRigorous.Text = "... OFX file includes unexpected date (rigorous)";
            this.checkBox_WarningIntegrationUnexpectedDateRigorous.UseVisualStyleBackColor = true;
            // 
            // checkBox_WarningIntegrationNothingNew
            // 
            this.checkBox_WarningIntegrationNothingNew.AutoSize = true;
            this.checkBox_WarningIntegrationNothingNew.Location = new System.Drawing.Point(6, 88);
            this.checkBox_WarningIntegrationNothingNew.Name = "checkBox_WarningIntegrationNothingNew";
            this.checkBox_WarningIntegrationNothingNew.Size = new System.Drawing.Size(199, 17);
            this.checkBox_WarningIntegrationNothingNew.TabIndex = 3;
            this.checkBox_WarningIntegrationNothingNew.Text = "... OFX file has nothing new to import";
            this.checkBox_WarningIntegrationNothingNew.UseVisualStyleBackColor = true;
            // 
            // groupBox_WarningIntegration
            // 
            this.groupBox_WarningIntegration.Controls.Add(this.checkBox_WarningIntegrationNothingNew);
            this.groupBox_WarningIntegration.Controls.Add(this.checkbox_WarningIntegrationAlreadyExisting);
            this.groupBox_WarningIntegration.Controls.Add(this.checkBox_WarningIntegrationUnexpectedDateRigorous);
            this.groupBox_WarningIntegration.Controls.Add(this.checkBox_WarningIntegrationUnexpectedDate);
            this.groupBox_WarningIntegration.Location = new System.Drawing.Point(12, 86);
            this.groupBox_WarningIntegration.Name = "groupBox_WarningIntegration";
            this.groupBox_WarningIntegration.Size = new System.Drawing.Size(382, 132);
            this.groupBox_WarningIntegration.TabIndex = 1;
            this.groupBox_WarningIntegration.TabStop = false;
            this.groupBox_WarningIntegration.Text = "Warn when importing OFX file if...";
            // 
            // checkBox_ReloadOnStartup
            // 
            this.checkBox_ReloadOnStartup.AutoSize = true;
            this.checkBox_ReloadOnStartup.Location = new System.Drawing.Point(6, 42);
            this.checkBox_ReloadOnStartup.Name = "checkBox_ReloadOnStartup";
            this.checkBox_ReloadOnStartup.Size = new System.Drawing.Size(210, 17);
            this.checkBox_ReloadOnStartup.TabIndex = 3;
            this.checkBox_ReloadOnStartup.Text = "On startup, load last opened project file";
            this.checkBox_ReloadOnStartup.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(100, 467);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(238, 467);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // checkBox_OfferStartupChoices
            // 
            this.checkBox_OfferStartupChoices.AutoSize = true;
            this.checkBox_OfferStartupChoices.Location = new System.Drawing.Point(6, 19);
            this.checkBox_OfferStartupChoices.Name = "checkBox_OfferStartupChoices";
            this.checkBox_OfferStartupChoices.Size = new System.Drawing.Size(208, 17);
            this.checkBox_OfferStartupChoices.TabIndex = 7;
            this.checkBox_OfferStartupChoices.Text = "On startup, offer to load sample project";
            this.checkBox_OfferStartupChoices.UseVisualStyleBackColor = true;
            // 
            // groupBox_VirtualAccount
            // 
            this.groupBox_VirtualAccount.Controls.Add(this.label2);
            this.groupBox_VirtualAccount.Controls.Add(this.label_NDays);
            this.groupBox_VirtualAccount.Controls.Add(this.label3);
            this.groupBox_VirtualAccount.Controls.Add(this.label1);
            this.groupBox_VirtualAccount.Controls.Add(this.trackBar_NDays);
            this.groupBox_VirtualAccount.Location = new System.Drawing.Point(12, 224);
            this.groupBox_VirtualAccount.Name = "groupBox_VirtualAccount";
            this.groupBox_VirtualAccount.Size = new System.Drawing.Size(382, 204);
            this.groupBox_VirtualAccount.TabIndex = 4;
            this.groupBox_VirtualAccount.TabStop = false;
            this.groupBox_VirtualAccount.Text = "Virtual account";
            // 
            // trackBar_NDays
            // 
            this.trackBar_NDays.Location = new System.Drawing.Point(119, 100);
            this.trackBar_NDays.Maximum = 14;
            this.trackBar_NDays.Minimum = 1;
            this.trackBar_NDays.Name = "trackBar_NDays";
            this.trackBar_NDays.Size = new System.Drawing.Size(196, 45);
            this.trackBar_NDays.TabIndex = 0;
            this.trackBar_NDays.Value = 3;
            this.trackBar_NDays.ValueChanged += new System.EventHandler(this.trackBar_NDays_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 75);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(189, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Number of days to search for transfers:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(370, 59);
            this.label3.TabIndex = 5;
            this.label3.Text = resources.GetString("label3.Text");
            // 
            // label_NDays
            // 
            this.label_NDays.AutoSize = true;
            this.label_NDays.Location = new System.Drawing.Point(321, 109);
            this.label_NDays.Name = "label_NDays";
            this.label_NDays.Size = new System.Drawing.Size(38, 13);
            this.label_NDays.TabIndex = 6;
            this.label_NDays.Text = "0 days";
            // 
            // groupBox_Startup
            // 
            this.groupBox_Startup.Controls.Add(this.checkBox_OfferStartupChoices);
            this.groupBox_Startup.Controls.Add(this.checkBox_ReloadOnStartup);
            this.groupBox_Startup.Location = new System.Drawing.Point(12, 12);
            this.groupBox_Startup.Name = "groupBox_Startup";
            this.groupBox_Startup.Size = new System.Drawing.Size(382, 68);
            this.groupBox_Startup.TabIndex = 8;
            this.groupBox_Startup.TabStop = false;
            this.groupBox_Startup.Text = "Startup";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 148);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(370, 48);
            this.label2.TabIndex = 7;
            this.label2.Text = "(Note: if you change this value, you must refresh the virtual account to see any" +
                " effect, e.g. by reopening the project, or importing a new OFX file, etc.)";
            // 
            // FormOptions
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(406, 502);
            this.Controls.Add(this.groupBox_Startup);
            this.Controls.Add(this.groupBox_VirtualAccount);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBox_WarningIntegration);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ramen Options";
            this.Load += new System.EventHandler(this.FormOptions_Load);
            this.groupBox_WarningIntegration.ResumeLayout(false);
            this.groupBox_WarningIntegration.PerformLayout();
            this.groupBox_VirtualAccount.ResumeLayout(false);
            this.groupBox_VirtualAccount.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_NDays)).EndInit();
            this.groupBox_Startup.ResumeLayout(false);
            this.groupBox_Startup.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBox_WarningIntegrationNothingNew;
        private System.Windows.Forms.CheckBox checkBox_WarningIntegrationUnexpectedDateRigorous;
        private System.Windows.Forms.CheckBox checkBox_WarningIntegrationUnexpectedDate;
        private System.Windows.Forms.CheckBox checkbox_WarningIntegrationAlreadyExisting;
        private System.Windows.Forms.GroupBox groupBox_WarningIntegration;
        private System.Windows.Forms.CheckBox checkBox_ReloadOnStartup;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckBox checkBox_OfferStartupChoices;
        private System.Windows.Forms.GroupBox groupBox_VirtualAccount;
        private System.Windows.Forms.TrackBar trackBar_NDays;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label_NDays;
        private System.Windows.Forms.GroupBox groupBox_Startup;
        private System.Windows.Forms.Label label2;

    }
}
