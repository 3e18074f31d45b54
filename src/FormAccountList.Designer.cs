namespace ramen
{
    partial class FormAccountList
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listAccounts = new System.Windows.Forms.ListView();
            this.ColumnHeader_AccountName = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeader_AccountLastUpdated = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeader_AccountBalance = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AccountListCM_Rename = new System.Windows.Forms.ToolStripMenuItem();
            this.AccountListCM_ChangeColor = new System.Windows.Forms.ToolStripMenuItem();
            this.AccountListCM_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listAccounts
            // 
            this.listAccounts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeader_AccountName,
            this.ColumnHeader_AccountLastUpdated,
            this.ColumnHeader_AccountBalance});
            this.listAccounts.ContextMenuStrip = this.contextMenuStrip1;
            this.listAccounts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listAccounts.FullRowSelect = true;
            this.listAccounts.GridLines = true;
            this.listAccounts.HideSelection = false;
            this.listAccounts.Location = new System.Drawing.Point(0, 0);
            this.listAccounts.MultiSelect = false;
            this.listAccounts.Name = "listAccounts";
            this.listAccounts.Size = new System.Drawing.Size(379, 234);
            this.listAccounts.TabIndex = 8;
            this.listAccounts.UseCompatibleStateImageBehavior = false;
            this.listAccounts.View = System.Windows.Forms.View.Details;
            this.listAccounts.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.listAccounts_ColumnWidthChanged);
            this.listAccounts.SelectedIndexChanged += new System.EventHandler(this.listAccounts_SelectedIndexChanged);
            this.listAccounts.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listAccounts_ColumnClick);
            this.listAccounts.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.listAccounts_ColumnWidthChanging);
            // 
            // ColumnHeader_AccountName
            // 
            this.ColumnHeader_AccountName.Text = "Account name";
            this.ColumnHeader_AccountName.Width = 217;
            // 
            // ColumnHeader_AccountLastUpdated
            // 
            this.ColumnHeader_AccountLastUpdated.Text = "last updated";
            this.ColumnHeader_AccountLastUpdated.Width = 80;
            // 
            // ColumnHeader_AccountBalance
            // 
            this.ColumnHeader_AccountBalance.Text = "Balance";
            this.ColumnHeader_AccountBalance.Width = 127;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AccountListCM_Rename,
            this.AccountListCM_ChangeColor,
            this.AccountListCM_Delete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(205, 92);
            this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStrip1_ItemClicked);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // AccountListCM_Rename
            // 
            this.AccountListCM_Rename.Name = "AccountListCM_Rename";
            this.AccountListCM_Rename.Size = new System.Drawing.Size(204, 22);
            this.AccountListCM_Rename.Text = "Rename friendly name...";
            // 
            // AccountListCM_ChangeColor
            // 
            this.AccountListCM_ChangeColor.Name = "AccountListCM_ChangeColor";
            this.AccountListCM_ChangeColor.Size = new System.Drawing.Size(204, 22);
            this.AccountListCM_ChangeColor.Text = "Change color...";
            // 
            // AccountListCM_Delete
            // 
            this.AccountListCM_Delete.Name = "AccountListCM_Delete";
            this.AccountListCM_Delete.Size = new System.Drawing.Size(204, 22);
            this.AccountListCM_Delete.Text = "Delete account...";
            // 
            // FormAccountList
            // 
            this.ClientSize = new System.Drawing.Size(379, 234);
            this.Controls.Add(this.listAccounts);
            this.DockType = DockDotNET.DockContainerType.Document;
            this.HideOnClose = true;
            this.IsVisible = true;
            this.Name = "FormAccountList";
            this.Text = "Account List";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        internal System.Windows.Forms.ListView listAccounts;
        private System.Windows.Forms.ColumnHeader ColumnHeader_AccountName;
        private System.Windows.Forms.ColumnHeader ColumnHeader_AccountBalance;
        private System.Windows.Forms.ToolStripMenuItem AccountListCM_Rename;
        internal ColumnSorter.ListViewColumnSorter listColumnSorter
            = new ColumnSorter.ListViewColumnSorter();
        internal System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ColumnHeader ColumnHeader_AccountLastUpdated;
        private System.Windows.Forms.ToolStripMenuItem AccountListCM_ChangeColor;
        private System.Windows.Forms.ToolStripMenuItem AccountListCM_Delete;

    }
}
