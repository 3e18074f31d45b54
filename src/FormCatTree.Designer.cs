namespace ramen
{
    partial class FormCatTree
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCatTree));
            this.categoryTree = new System.Windows.Forms.SplitContainer();
            this.multiTreeUnknown = new MultiTree.MultiTree();
            this.contextMenuStripCatTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMItem_New = new System.Windows.Forms.ToolStripMenuItem();
            this.CMItem_Rename = new System.Windows.Forms.ToolStripMenuItem();
            this.CMItem_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.CMItem_Recolor = new System.Windows.Forms.ToolStripMenuItem();
            this.multiTreeCategories = new MultiTree.MultiTree();
            this.categoryTree.Panel1.SuspendLayout();
            this.categoryTree.Panel2.SuspendLayout();
            this.categoryTree.SuspendLayout();
            this.contextMenuStripCatTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // categoryTree
            // 
            this.categoryTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.categoryTree.Location = new System.Drawing.Point(0, 0);
            this.categoryTree.Name = "categoryTree";
            // 
            // categoryTree.Panel1
            // 
            this.categoryTree.Panel1.Controls.Add(this.multiTreeUnknown);
            // 
            // categoryTree.Panel2
            // 
            this.categoryTree.Panel2.Controls.Add(this.multiTreeCategories);
            this.categoryTree.Size = new System.Drawing.Size(605, 487);
            this.categoryTree.SplitterDistance = 298;
            this.categoryTree.TabIndex = 8;
            // 
            // multiTreeUnknown
            // 
            this.multiTreeUnknown.AllowDrop = true;
            this.multiTreeUnknown.ContextMenuStrip = this.contextMenuStripCatTree;
            this.multiTreeUnknown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiTreeUnknown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.multiTreeUnknown.FullRowSelect = true;
            this.multiTreeUnknown.HideSelection = false;
            this.multiTreeUnknown.Location = new System.Drawing.Point(0, 0);
            this.multiTreeUnknown.Name = "multiTreeUnknown";
            this.multiTreeUnknown.SelectedNodes = ((System.Collections.Generic.List<System.Windows.Forms.TreeNode>)(resources.GetObject("multiTreeUnknown.SelectedNodes")));
            this.multiTreeUnknown.Size = new System.Drawing.Size(298, 487);
            this.multiTreeUnknown.TabIndex = 2;
            this.multiTreeUnknown.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.multiTree_MouseDoubleClick);
            this.multiTreeUnknown.DragDrop += new System.Windows.Forms.DragEventHandler(this.multiTree_DragDrop);
            this.multiTreeUnknown.SelectionChanged += new MultiTree.MultiTree.SelectionChangedEventHandler(this.multiTree_SelectionChanged);
            this.multiTreeUnknown.DragOver += new System.Windows.Forms.DragEventHandler(this.multiTree_DragOver);
            this.multiTreeUnknown.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.multiTree_GiveFeedback);
            this.multiTreeUnknown.DragEnter += new System.Windows.Forms.DragEventHandler(this.multiTree_DragEnter);
            this.multiTreeUnknown.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.multiTree_ItemDrag);
            // 
            // contextMenuStripCatTree
            // 
            this.contextMenuStripCatTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMItem_New,
            this.CMItem_Rename,
            this.CMItem_Delete,
            this.CMItem_Recolor});
            this.contextMenuStripCatTree.Name = "contextMenuStripCatTree";
            this.contextMenuStripCatTree.Size = new System.Drawing.Size(175, 92);
            this.contextMenuStripCatTree.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripCatTree_Opening);
            this.contextMenuStripCatTree.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripCatTree_ItemClicked);
            // 
            // CMItem_New
            // 
            this.CMItem_New.Name = "CMItem_New";
            this.CMItem_New.Size = new System.Drawing.Size(174, 22);
            this.CMItem_New.Tag = "New";
            this.CMItem_New.Text = "New category...";
            // 
            // CMItem_Rename
            // 
            this.CMItem_Rename.Name = "CMItem_Rename";
            this.CMItem_Rename.Size = new System.Drawing.Size(174, 22);
            this.CMItem_Rename.Tag = "Rename";
            this.CMItem_Rename.Text = "Rename...";
            // 
            // CMItem_Delete
            // 
            this.CMItem_Delete.Name = "CMItem_Delete";
            this.CMItem_Delete.Size = new System.Drawing.Size(174, 22);
            this.CMItem_Delete.Tag = "Delete";
            this.CMItem_Delete.Text = "Delete category...";
            // 
            // CMItem_Recolor
            // 
            this.CMItem_Recolor.Name = "CMItem_Recolor";
            this.CMItem_Recolor.Size = new System.Drawing.Size(174, 22);
            this.CMItem_Recolor.Text = "Edit color...";
            // 
            // multiTreeCategories
            // 
            this.multiTreeCategories.AllowDrop = true;
            this.multiTreeCategories.ContextMenuStrip = this.contextMenuStripCatTree;
            this.multiTreeCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiTreeCategories.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.multiTreeCategories.FullRowSelect = true;
            this.multiTreeCategories.HideSelection = false;
            this.multiTreeCategories.ItemHeight = 16;
            this.multiTreeCategories.Location = new System.Drawing.Point(0, 0);
            this.multiTreeCategories.Name = "multiTreeCategories";
            this.multiTreeCategories.SelectedNodes = ((System.Collections.Generic.List<System.Windows.Forms.TreeNode>)(resources.GetObject("multiTreeCategories.SelectedNodes")));
            this.multiTreeCategories.Size = new System.Drawing.Size(303, 487);
            this.multiTreeCategories.TabIndex = 8;
            this.multiTreeCategories.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.multiTree_MouseDoubleClick);
            this.multiTreeCategories.DragDrop += new System.Windows.Forms.DragEventHandler(this.multiTree_DragDrop);
            this.multiTreeCategories.SelectionChanged += new MultiTree.MultiTree.SelectionChangedEventHandler(this.multiTree_SelectionChanged);
            this.multiTreeCategories.DragOver += new System.Windows.Forms.DragEventHandler(this.multiTree_DragOver);
            this.multiTreeCategories.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.multiTree_GiveFeedback);
            this.multiTreeCategories.DragEnter += new System.Windows.Forms.DragEventHandler(this.multiTree_DragEnter);
            this.multiTreeCategories.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.multiTree_ItemDrag);
            // 
            // FormCatTree
            // 
            this.ClientSize = new System.Drawing.Size(605, 487);
            this.Controls.Add(this.categoryTree);
            this.DockType = DockDotNET.DockContainerType.Document;
            this.HideOnClose = true;
            this.IsVisible = true;
            this.Name = "FormCatTree";
            this.Text = "Category Tree";
            this.categoryTree.Panel1.ResumeLayout(false);
            this.categoryTree.Panel2.ResumeLayout(false);
            this.categoryTree.ResumeLayout(false);
            this.contextMenuStripCatTree.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        internal MultiTree.MultiTree multiTreeUnknown;
        internal MultiTree.MultiTree multiTreeCategories;
        private System.Windows.Forms.SplitContainer categoryTree;
        private System.Collections.Generic.List<System.Windows.Forms.TreeNode> pendingDragNodes = new System.Collections.Generic.List<System.Windows.Forms.TreeNode>();
        private System.Windows.Forms.ContextMenuStrip contextMenuStripCatTree;
        internal System.Windows.Forms.ToolStripMenuItem CMItem_New;
        internal System.Windows.Forms.ToolStripMenuItem CMItem_Rename;
        internal System.Windows.Forms.ToolStripMenuItem CMItem_Delete;
        private System.Windows.Forms.ToolStripMenuItem CMItem_Recolor;
        private System.Windows.Forms.TreeNode pendingDropNode = null;
        private System.Windows.Forms.TreeNode lastPendingDropNode = null;
        private bool pendingDropValid = false;
        internal bool AvoidSelectedIndexChangedInfiniteRecursionHack = false;
    }
}
