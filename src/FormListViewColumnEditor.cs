/*
 * Two list boxes hold the hidden and the shown column names as plain strings. The caller fills
 * them with PopulateCurrentColumns. The user moves names between the boxes with Show and Hide and
 * reorders the shown list with Up and Down. After OK the caller reads the shown order back with
 * GetDesiredHeaders, whose Cast relies on every item being a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ramen
{
    /// <summary>
    /// Chooses which list view columns are shown, and in which order.
    /// </summary>
    public class FormListViewColumnEditor : Form
    {
        public FormListViewColumnEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Appends to whatever the boxes already hold, so call it once, before the dialog is shown.
        /// </summary>
        internal void PopulateCurrentColumns(List<string> notShown, List<string> shown)
        {
            listBoxNotShown.Items.AddRange(notShown.ToArray());
            listBoxShown.Items.AddRange(shown.ToArray());
        }

        /// <summary>
        /// The shown column names, in their chosen order.
        /// </summary>
        internal List<string> GetDesiredHeaders()
        {
            return listBoxShown.Items.Cast<string>().ToList();
        }

        /// <summary>
        /// The moved item is appended to the end of the target and selected there. Removal from the
        /// source goes by value, so with duplicate names the first match is removed. Nothing
        /// happens when the source has no selection.
        /// </summary>
        private static void MoveSelected(ListBox from, ListBox to)
        {
            if (from.SelectedItem == null) return;
            to.SelectedIndex = to.Items.Add(from.SelectedItem);
            from.Items.Remove(to.SelectedItem);
        }

        private void MoveShown(int step)
        {
            int i = listBoxShown.SelectedIndex;
            // Guards both ends. At index 0 a step of -1 gives -1, and at the last index a step of
            // 1 equals Count, so both cases return without a change.
            if (i < 0 || i + step < 0 || i + step >= listBoxShown.Items.Count) return;
            object item = listBoxShown.Items[i];
            listBoxShown.Items.RemoveAt(i);
            listBoxShown.Items.Insert(i + step, item);
            listBoxShown.SelectedIndex = i + step;
        }

        private void buttonShow_Click(object sender, EventArgs e)
        {
            MoveSelected(listBoxNotShown, listBoxShown);
        }

        private void buttonHide_Click(object sender, EventArgs e)
        {
            MoveSelected(listBoxShown, listBoxNotShown);
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            MoveShown(-1);
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            MoveShown(1);
        }

        private void InitializeComponent()
        {
            this.labelNotShown = new System.Windows.Forms.Label();
            this.labelShown = new System.Windows.Forms.Label();
            this.listBoxNotShown = new System.Windows.Forms.ListBox();
            this.listBoxShown = new System.Windows.Forms.ListBox();
            this.buttonShow = new System.Windows.Forms.Button();
            this.buttonHide = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // labelNotShown
            this.labelNotShown.AutoSize = true;
            this.labelNotShown.Location = new System.Drawing.Point(12, 9);
            this.labelNotShown.Name = "labelNotShown";
            this.labelNotShown.Text = "Not shown:";
            // labelShown
            this.labelShown.AutoSize = true;
            this.labelShown.Location = new System.Drawing.Point(240, 9);
            this.labelShown.Name = "labelShown";
            this.labelShown.Text = "Shown, in order:";
            // listBoxNotShown
            this.listBoxNotShown.Location = new System.Drawing.Point(12, 27);
            this.listBoxNotShown.Name = "listBoxNotShown";
            this.listBoxNotShown.Size = new System.Drawing.Size(140, 186);
            this.listBoxNotShown.TabIndex = 0;
            // listBoxShown
            this.listBoxShown.Location = new System.Drawing.Point(240, 27);
            this.listBoxShown.Name = "listBoxShown";
            this.listBoxShown.Size = new System.Drawing.Size(140, 186);
            this.listBoxShown.TabIndex = 3;
            // buttonShow
            this.buttonShow.Location = new System.Drawing.Point(158, 80);
            this.buttonShow.Name = "buttonShow";
            this.buttonShow.Size = new System.Drawing.Size(76, 23);
            this.buttonShow.TabIndex = 1;
            this.buttonShow.Text = "Show >";
            this.buttonShow.UseVisualStyleBackColor = true;
            this.buttonShow.Click += new System.EventHandler(this.buttonShow_Click);
            // buttonHide
            this.buttonHide.Location = new System.Drawing.Point(158, 109);
            this.buttonHide.Name = "buttonHide";
            this.buttonHide.Size = new System.Drawing.Size(76, 23);
            this.buttonHide.TabIndex = 2;
            this.buttonHide.Text = "< Hide";
            this.buttonHide.UseVisualStyleBackColor = true;
            this.buttonHide.Click += new System.EventHandler(this.buttonHide_Click);
            // buttonUp
            this.buttonUp.Location = new System.Drawing.Point(386, 80);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(60, 23);
            this.buttonUp.TabIndex = 4;
            this.buttonUp.Text = "Up";
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // buttonDown
            this.buttonDown.Location = new System.Drawing.Point(386, 109);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(60, 23);
            this.buttonDown.TabIndex = 5;
            this.buttonDown.Text = "Down";
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // buttonOK
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(148, 226);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // buttonCancel
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(235, 226);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // FormListViewColumnEditor
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(458, 261);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonHide);
            this.Controls.Add(this.buttonShow);
            this.Controls.Add(this.listBoxShown);
            this.Controls.Add(this.listBoxNotShown);
            this.Controls.Add(this.labelShown);
            this.Controls.Add(this.labelNotShown);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormListViewColumnEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choose columns";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelNotShown;
        private System.Windows.Forms.Label labelShown;
        private System.Windows.Forms.ListBox listBoxNotShown;
        private System.Windows.Forms.ListBox listBoxShown;
        private System.Windows.Forms.Button buttonShow;
        private System.Windows.Forms.Button buttonHide;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
