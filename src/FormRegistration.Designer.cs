namespace ramen
{
    partial class FormRegistration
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRegistration));
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxRegistrationKey = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxAllowEdit = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.labelNChars = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(532, 49);
            this.label1.TabIndex = 0;
            this.label1.Text = "If you have purchased a license for Ramen, you will be provided with a registration" +
                " key. Enter the registration key below to unlock the registered version of Ramen" +
                ".";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(151, 276);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 31);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(311, 276);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 31);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // textBoxRegistrationKey
            // 
            this.textBoxRegistrationKey.Location = new System.Drawing.Point(12, 247);
            this.textBoxRegistrationKey.Name = "textBoxRegistrationKey";
            this.textBoxRegistrationKey.Size = new System.Drawing.Size(417, 20);
            this.textBoxRegistrationKey.TabIndex = 3;
            this.textBoxRegistrationKey.TextChanged += new System.EventHandler(this.textBoxRegistrationKey_TextChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(9, 113);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(532, 55);
            this.label2.TabIndex = 4;
            this.label2.Text = resources.GetString("label2.Text");
            // 
            // checkBoxAllowEdit
            // 
            this.checkBoxAllowEdit.Location = new System.Drawing.Point(12, 171);
            this.checkBoxAllowEdit.Name = "checkBoxAllowEdit";
            this.checkBoxAllowEdit.Size = new System.Drawing.Size(529, 53);
            this.checkBoxAllowEdit.TabIndex = 5;
            this.checkBoxAllowEdit.Text = "Thank you; you have already registered your version of Ramen. If you need to modi" +
                "fy your registration key, click this checkbox.";
            this.checkBoxAllowEdit.UseVisualStyleBackColor = true;
            this.checkBoxAllowEdit.CheckedChanged += new System.EventHandler(this.checkBoxAllowEdit_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 227);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(156, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Enter your registration key here:";
            // 
            // labelNChars
            // 
            this.labelNChars.AutoSize = true;
            this.labelNChars.Location = new System.Drawing.Point(435, 250);
            this.labelNChars.Name = "labelNChars";
            this.labelNChars.Size = new System.Drawing.Size(95, 13);
            this.labelNChars.TabIndex = 7;
            this.labelNChars.Text = "Character count: 0";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(9, 58);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(532, 55);
            this.label4.TabIndex = 8;
            this.label4.Text = "The registered version has the same functionality as the evaluation version, but g" +
                "ets rid of the \"Evaluation\" watermark on the report window, and also gets rid o" +
                "f the reminders to register.";
            // 
            // FormRegistration
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(556, 318);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.labelNChars);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.checkBoxAllowEdit);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxRegistrationKey);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRegistration";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Register Ramen";
            this.Load += new System.EventHandler(this.FormRegistration_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TextBox textBoxRegistrationKey;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBoxAllowEdit;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelNChars;
        private System.Windows.Forms.Label label4;
    }
}
