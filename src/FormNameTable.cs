/*
 * A docked tool window with a two-column list view, Unfriendly and Friendly, that passes its user
 * events on to the controller. Clicks on a context-menu entry go to ExecContextMenuNameTableItem.
 * Opening the menu goes to OpenContextMenuNameTable. Selection changes are reported unless
 * AvoidSelectedIndexChangedInfiniteRecursionHack is set. Column clicks re-sort the rows through a
 * ListViewColumnSorter, and column width events go to the base-class handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using DockDotNET;

using ColumnSorter;

namespace ramen
{
	public class FormNameTable : FormSubWindow
	{
		public FormNameTable(FormMain m, GuiInterface c)
			: base(m, c)
		{
			this.InitializeComponent();
			// Column header names are set here because InitializeComponent leaves them unnamed.
			this.unfriendly.Name = "unfriendly";
			this.friendly.Name = "friendly";

			// The sorter is registered so that ColumnClick can attach it and resort this list.
			this.listColumnSorter.RegisterListView(this.nameTable);
		}

		/// <summary>
		/// While true, selection changes in nameTable are not passed to the controller, for example
		/// while the selection is being changed from code.
		/// </summary>
		internal bool AvoidSelectedIndexChangedInfiniteRecursionHack = false;

		internal void BeautifyColumnHeaders()
		{
			BeautifyColumnHeaders(this.nameTable);
		}

		// *******
		// Beginning of GUI-event-invoked subroutines
		// *******

		internal ListViewColumnSorter listColumnSorter = new ListViewColumnSorter();
		private void nameTable_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			ListView theListView = (ListView)sender;
			this.listColumnSorter.ColumnClick(theListView, e.Column);
		}

		private void nameTable_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			ListView theListView = (ListView)sender;
			ListViewItem theListViewItem = theListView.GetItemAt(e.X, e.Y);
			// A double-click on empty space below the rows finds no item and does nothing.
			if (theListViewItem != null)
				this.controller.ExecContextMenuNameTableItem(this.NameTableCM_Rename);
		}

		private void nameTable_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.AvoidSelectedIndexChangedInfiniteRecursionHack == false)
				this.controller.ExecNameTableSelectionChanged();
		}

		private void nameTable_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
		{
			this.listView_ColumnWidthChanged(sender, e);
		}

		private void nameTable_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
		{
			this.listView_ColumnWidthChanging(sender, e);
		}

		private void contextMenuStripNameTable_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			ContextMenuStrip theCMS = (ContextMenuStrip)sender;
			theCMS.Close();

			this.controller.ExecContextMenuNameTableItem(e.ClickedItem);
		}
		
		private void contextMenuStripNameTable_Opening(object sender, CancelEventArgs e)
		{
			ContextMenuStrip theCMS = (ContextMenuStrip)sender;
			this.controller.OpenContextMenuNameTable(theCMS);
		}

		// *******
		// End of GUI-event-invoked subroutines
		// *******

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Forms Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.nameTable = new System.Windows.Forms.ListView();
			this.unfriendly = new System.Windows.Forms.ColumnHeader();
			this.friendly = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStripNameTable = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.NameTableCM_Rename = new System.Windows.Forms.ToolStripMenuItem();
			this.NameTableCM_Reset = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStripNameTable.SuspendLayout();
			this.SuspendLayout();
			// 
			// nameTable
			// 
			this.nameTable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.unfriendly,
            this.friendly});
			this.nameTable.ContextMenuStrip = this.contextMenuStripNameTable;
			this.nameTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nameTable.FullRowSelect = true;
			this.nameTable.GridLines = true;
			this.nameTable.HideSelection = false;
			this.nameTable.Location = new System.Drawing.Point(0, 0);
			this.nameTable.Name = "nameTable";
			this.nameTable.Size = new System.Drawing.Size(517, 407);
			this.nameTable.TabIndex = 11;
			this.nameTable.UseCompatibleStateImageBehavior = false;
			this.nameTable.View = System.Windows.Forms.View.Details;
			this.nameTable.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.nameTable_ColumnWidthChanged);
			this.nameTable.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.nameTable_MouseDoubleClick);
			this.nameTable.SelectedIndexChanged += new System.EventHandler(this.nameTable_SelectedIndexChanged);
			this.nameTable.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.nameTable_ColumnClick);
			this.nameTable.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.nameTable_ColumnWidthChanging);
			// 
			// unfriendly
			// 
			this.unfriendly.Text = "Unfriendly";
			this.unfriendly.Width = 90;
			// 
			// friendly
			// 
			this.friendly.Text = "Friendly";
			this.friendly.Width = 70;
			// 
			// contextMenuStripNameTable
			// 
			this.contextMenuStripNameTable.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NameTableCM_Rename,
            this.NameTableCM_Reset});
			this.contextMenuStripNameTable.Name = "contextMenuStripNameTable";
			this.contextMenuStripNameTable.Size = new System.Drawing.Size(220, 48);
			this.contextMenuStripNameTable.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripNameTable_Opening);
			this.contextMenuStripNameTable.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuStripNameTable_ItemClicked);
			// 
			// NameTableCM_Rename
			// 
			this.NameTableCM_Rename.Name = "NameTableCM_Rename";
			this.NameTableCM_Rename.Size = new System.Drawing.Size(219, 22);
			this.NameTableCM_Rename.Text = "Assign new friendly name...";
			// 
			// NameTableCM_Reset
			// 
			this.NameTableCM_Reset.Name = "NameTableCM_Reset";
			this.NameTableCM_Reset.Size = new System.Drawing.Size(219, 22);
			this.NameTableCM_Reset.Text = "Revert friendly name";
			// 
			// FormNameTable
			// 
			this.ClientSize = new System.Drawing.Size(517, 407);
			this.Controls.Add(this.nameTable);
			this.DockType = DockDotNET.DockContainerType.ToolWindow;
			this.HideOnClose = true;
			this.IsVisible = true;
			this.Name = "FormNameTable";
			this.Text = "Name Table";
			this.contextMenuStripNameTable.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components;

		internal System.Windows.Forms.ListView nameTable;
		private System.Windows.Forms.ColumnHeader unfriendly;
		private System.Windows.Forms.ColumnHeader friendly;

		private System.Windows.Forms.ContextMenuStrip contextMenuStripNameTable;
		/// <summary>
		/// The double-click handler passes this item to the controller, so double-clicking a row
		/// and choosing Rename in the menu take the same path.
		/// </summary>
		internal System.Windows.Forms.ToolStripMenuItem NameTableCM_Rename;
		internal System.Windows.Forms.ToolStripMenuItem NameTableCM_Reset;
	}
}
