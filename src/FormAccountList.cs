using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace ramen
{
    public partial class FormAccountList : FormSubWindow
    {
        public FormAccountList(FormMain m, GuiInterface c)
            : base(m, c)
        {
            InitializeComponent();

            // Column names are set after InitializeComponent since the designer does not assign
            // them; code can then look columns up by name.
            ColumnHeader_AccountName.Name = "AccountName";
            ColumnHeader_AccountLastUpdated.Name = "AccountLastUpdated";
            ColumnHeader_AccountBalance.Name = "AccountBalance";

            // The sorter is registered here and attached by the first column click, so the rows
            // keep the order they are added in until then.
            listColumnSorter.RegisterListView(listAccounts);
        }

        internal void BeautifyColumnHeaders()
        {
            // resize columns with contents in indeterminable cardinality fields to max of title width and item width
            BeautifyColumnHeaders(listAccounts);
        }

        private void listAccounts_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListView lv = (ListView)sender;

            listColumnSorter.ColumnClick(lv, e.Column);
        }

        private void listAccounts_SelectedIndexChanged(object sender, EventArgs e)
        {
            controller.ExecSelectedAccountChanged();
        }

        private void listAccounts_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            listView_ColumnWidthChanged(sender, e);
        }

        private void listAccounts_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            listView_ColumnWidthChanging(sender, e);
        }

        //****************************************************************************
        //
        // Context menu items in the accounts list
        #region Context menu items: account list
        
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            controller.OpenContextMenuAccountList(sender, e);
        }

        private void contextMenuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ContextMenuStrip cms = (ContextMenuStrip)sender;
            // Closed first so the menu is gone before the chosen action runs.
            cms.Close();

            controller.ExecContextMenuAccountListItem(e.ClickedItem);
        }

        #endregion
    }
}
