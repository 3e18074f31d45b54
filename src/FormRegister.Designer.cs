namespace ramen
{
    partial class FormRegister
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.listRegister = new System.Windows.Forms.ListView();
            this.TransID = new System.Windows.Forms.ColumnHeader();
            this.TransactionTypeString = new System.Windows.Forms.ColumnHeader();
            this.DatePostedString = new System.Windows.Forms.ColumnHeader();
            this.CheckNumber = new System.Windows.Forms.ColumnHeader();
            this.TName = new System.Windows.Forms.ColumnHeader();
            this.AmountString = new System.Windows.Forms.ColumnHeader();
            this.RunningBalance = new System.Windows.Forms.ColumnHeader();
            this.Memo = new System.Windows.Forms.ColumnHeader();
            this.RefNumber = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripRegister = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.RegisterCM_Rename = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripRegisterHeader = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.RegisterHeaderCM_ChooseColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.RegisterCM_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripRegister.SuspendLayout();
            this.contextMenuStripRegisterHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // listRegister
            // 
            this.listRegister.AllowColumnReorder = true;
            this.listRegister.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.TransID,
            this.TransactionTypeString,
            this.DatePostedString,
            this.CheckNumber,
            this.TName,
            this.AmountString,
            this.RunningBalance,
            this.Memo,
            this.RefNumber});
            this.listRegister.ContextMenuStrip = this.contextMenuStripRegister;
            this.listRegister.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listRegister.Font = new System.Drawing.Font("Lucida Console", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listRegister.FullRowSelect = true;
            this.listRegister.GridLines = true;
            this.listRegister.HideSelection = false;
            this.listRegister.Location = new System.Drawing.Point(0, 0);
            this.listRegister.Name = "listRegister";
            this.listRegister.Size = new System.Drawing.Size(972, 469);
            this.listRegister.TabIndex = 5;
            this.listRegister.UseCompatibleStateImageBehavior = false;
            this.listRegister.View = System.Windows.Forms.View.Details;
            this.listRegister.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.listRegister_ColumnWidthChanged);
            this.listRegister.SelectedIndexChanged += new System.EventHandler(this.listRegister_SelectedIndexChanged);
            this.listRegister.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listRegister_ColumnClick);
            this.listRegister.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.listRegister_ColumnWidthChanging);
            // 
            // TransID
            // 
            this.TransID.Text = "Transaction ID";
            this.TransID.Width = 72;
            // 
            // TransactionTypeString
            // 
            this.TransactionTypeString.Text = "Type";
            // 
            // DatePostedString
            // 
            this.DatePostedString.Text = "Date Posted";
            this.DatePostedString.Width = 115;
            // 
            // CheckNumber
            // 
            this.CheckNumber.Text = "Check Number";
            this.CheckNumber.Width = 62;
            // 
            // TName
            // 
            this.TName.Text = "Name";
            this.TName.Width = 167;
            // 
            // AmountString
            // 
            this.AmountString.Text = "Amount";
            this.AmountString.Width = 80;
            // 
            // RunningBalance
            // 
            this.RunningBalance.Text = "Balance";
            // 
            // Memo
            // 
            this.Memo.Text = "Memo";
            // 
            // RefNumber
            // 
            this.RefNumber.Text = "Ref Number";
            this.RefNumber.Width = 72;
            // 
            // contextMenuStripRegister
            // 
            this.contextMenuStripRegister.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.RegisterCM_Rename,
            this.RegisterCM_Delete});
            this.contextMenuStripRegister.Name = "contextMenuStripRegister";
            this.contextMenuStripRegister.Size = new System.Drawing.Size(186, 76);
            this.contextMenuStripRegister.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripRegister_ItemClicked);
            this.contextMenuStripRegister.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripRegister_Opening);
            this.contextMenuStripRegister.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuStripRegister_Closing);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(182, 6);
            // 
            // RegisterCM_Rename
            // 
            this.RegisterCM_Rename.Name = "RegisterCM_Rename";
            this.RegisterCM_Rename.Size = new System.Drawing.Size(185, 22);
            this.RegisterCM_Rename.Tag = "";
            this.RegisterCM_Rename.Text = "Rename...";
            // 
            // contextMenuStripRegisterHeader
            // 
            this.contextMenuStripRegisterHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RegisterHeaderCM_ChooseColumns});
            this.contextMenuStripRegisterHeader.Name = "contextMenuStripRegisterHeader";
            this.contextMenuStripRegisterHeader.Size = new System.Drawing.Size(175, 26);
            this.contextMenuStripRegisterHeader.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripRegisterHeader_ItemClicked);
            // 
            // RegisterHeaderCM_ChooseColumns
            // 
            this.RegisterHeaderCM_ChooseColumns.Name = "RegisterHeaderCM_ChooseColumns";
            this.RegisterHeaderCM_ChooseColumns.Size = new System.Drawing.Size(174, 22);
            this.RegisterHeaderCM_ChooseColumns.Text = "Choose columns...";
            // 
            // RegisterCM_Delete
            // 
            this.RegisterCM_Delete.Name = "RegisterCM_Delete";
            this.RegisterCM_Delete.Size = new System.Drawing.Size(185, 22);
            this.RegisterCM_Delete.Text = "Delete transaction...";
            // 
            // FormRegister
            // 
            this.ClientSize = new System.Drawing.Size(972, 469);
            this.Controls.Add(this.listRegister);
            this.DockType = DockDotNET.DockContainerType.Document;
            this.HideOnClose = true;
            this.IsVisible = true;
            this.Name = "FormRegister";
            this.Text = "Register";
            this.contextMenuStripRegister.ResumeLayout(false);
            this.contextMenuStripRegisterHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal System.Windows.Forms.ListView listRegister;
        private System.Windows.Forms.ColumnHeader TransID;
        private System.Windows.Forms.ColumnHeader TransactionTypeString;
        private System.Windows.Forms.ColumnHeader DatePostedString;
        private System.Windows.Forms.ColumnHeader CheckNumber;
        private System.Windows.Forms.ColumnHeader TName;
        private System.Windows.Forms.ColumnHeader AmountString;
        private System.Windows.Forms.ColumnHeader RunningBalance;
        private System.Windows.Forms.ColumnHeader Memo;
        private System.Windows.Forms.ColumnHeader RefNumber;
        internal System.Windows.Forms.ContextMenuStrip contextMenuStripRegister;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        internal System.Windows.Forms.ToolStripMenuItem RegisterCM_Rename;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripRegisterHeader;
        private System.Windows.Forms.ToolStripMenuItem RegisterHeaderCM_ChooseColumns;
        private System.Windows.Forms.ToolStripMenuItem RegisterCM_Delete;
    }
}
