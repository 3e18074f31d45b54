/*
 * Shows the register as a sortable ListView and routes its menus and selection changes to the
 * controller. The visible columns come from a list of column keys: ChangeListRegisterColumns
 * rebuilds the headers from those keys and then registers a sort type for each column by index, so
 * the two steps must stay in that order. A right-click over the header bar opens the column
 * chooser for the column under the pointer. The chooser saves the new key list to settings and
 * then rebuilds, restyles and refreshes the list. Any other right-click asks the controller
 * whether to show the register menu.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ColumnSorter;

namespace ramen
{
    public partial class FormRegister : FormSubWindow
    {
        /// <summary>
        /// Sorter is registered for listRegister in the constructor and attached by the first column
        /// click; column sort types must be re-registered whenever columns are rebuilt.
        /// </summary>
        internal ListViewColumnSorter listColumnSorter = new ListViewColumnSorter();
        /// <summary>
        /// Maps a column key, which becomes the ColumnHeader.Name, to its short header text. The
        /// key-to-text mapping is one to one, so the chooser can turn texts back into keys.
        /// </summary>
        private SortedList<string, string> RegisterColumnTexts = new SortedList<string, string>();

        /// <summary>
        /// While true, selection changes in the list are not passed on to the controller.
        /// </summary>
        internal bool AvoidSelectedIndexChangedInfiniteRecursionHack;

        public FormRegister(FormMain m, GuiInterface c) :
            base(m, c)
        {
            InitializeComponent();

            RegisterColumnTexts["TransID"] = "ID";
            RegisterColumnTexts["TransactionTypeString"] = "type";
            RegisterColumnTexts["DatePostedString"] = "date";
            RegisterColumnTexts["CheckNumber"] = "check";
            RegisterColumnTexts["Name"] = "name";
            RegisterColumnTexts["AmountString"] = "amount";
            RegisterColumnTexts["RunningBalanceString"] = "balance";
            RegisterColumnTexts["Memo"] = "memo";
            RegisterColumnTexts["RefNumber"] = "ref";

            listColumnSorter.RegisterListView(listRegister);
        }

        internal void BeautifyColumnHeaders()
        {
            BeautifyColumnHeaders(listRegister);
        }

        internal void ChangeListRegisterColumns()
        {
            // Keys not found in RegisterColumnTexts are skipped. For example, ["DatePostedString",
            // "Foo", "AmountString"] yields two columns, "date" and "amount".
            List<string> columnKeys = Option.GetRegisterColumns();

            listRegister.Columns.Clear();

            for (int i = 0; i < columnKeys.Count; i++)
            {
                if (RegisterColumnTexts.ContainsKey(columnKeys[i]))
                {
                    // The Add(key, text) overload sets the header's Name to the key, and the
                    // sort-type loop below matches on that Name.
                    listRegister.Columns.Add(columnKeys[i], RegisterColumnTexts[columnKeys[i]]);
                }
            }

            // An empty or fully unknown key list would leave no columns, so the ID column is added
            // as the fallback.
            if (listRegister.Columns.Count == 0)
            {
                listRegister.Columns.Add("TransID", RegisterColumnTexts["TransID"]);
            }

            // Sort types are stored by column index, so the old ones are dropped before the new
            // index order is registered.
            listColumnSorter.ClearListViewColumnData(listRegister);

            // In the example above, index 0 gets Date and index 1 gets Currency. Columns that
            // match none of these names get no registration here.
            for (int i = 0; i < listRegister.Columns.Count; i++)
            {
                if (listRegister.Columns[i].Name == "DatePostedString")
                {
                    listColumnSorter.RegisterListViewColumnData(listRegister, i, ListViewColumnSorter.LVSortType.Date);
                }
                else if ((listRegister.Columns[i].Name == "AmountString") || (listRegister.Columns[i].Name == "RunningBalanceString"))
                {
                    listColumnSorter.RegisterListViewColumnData(listRegister, i, ListViewColumnSorter.LVSortType.Currency);
                }
                else if ((listRegister.Columns[i].Name == "CheckNumber") || (listRegister.Columns[i].Name == "RefNumber"))
                {
                    listColumnSorter.RegisterListViewColumnData(listRegister, i, ListViewColumnSorter.LVSortType.Number);
                }
            }
        }

        internal ToolStripItem CreatePassiveContextMenu(int i, Transaction t)
        {
            // Builds a submenu that is titled with the transaction's name and lists its amount,
            // date, type and memo as items, then inserts it at position i of the register menu.
            ToolStripMenuItem menu = new ToolStripMenuItem();
            menu.Text = t.Name;
            menu.DropDownItems.Add(new ToolStripMenuItem(t.AmountString));
            menu.DropDownItems.Add(new ToolStripMenuItem(t.DatePostedString));
            menu.DropDownItems.Add(new ToolStripMenuItem(t.TransactionTypeString));
            menu.DropDownItems.Add(new ToolStripMenuItem(t.Memo));
            menu.DropDown.Closing += new ToolStripDropDownClosingEventHandler(DropDown_Closing);
            contextMenuStripRegister.Items.Insert(i, menu);
            return menu;
        }

        void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Clicking one of the detail items would normally close the drop-down; cancelling only
            // that close reason keeps the details open.
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                e.Cancel = true;
            }
        }

        private void listRegister_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListView list = (ListView)sender;
            // Sorting is handed to the sorter with the column's current index, which matches the
            // index used when the sort types were registered.
            listColumnSorter.ColumnClick(list, e.Column);
        }

        private void listRegister_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!AvoidSelectedIndexChangedInfiniteRecursionHack)
            {
                controller.ExecRegisterSelectionChanged();
            }
        }
        
        private void listRegister_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            listView_ColumnWidthChanged(sender, e);
        }

        private void listRegister_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            listView_ColumnWidthChanging(sender, e);
        }

        private void contextMenuStripRegister_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Closed before the action runs, as the other panels do, so that Mono does not leave
            // the menu open over the dialog the action shows; a transaction's details stay open.
            if (!((ToolStripMenuItem)e.ClickedItem).HasDropDownItems) contextMenuStripRegister.Close();
            // Holds true when the controller reports that the clicked item was not handled.
            cancelCMClose = (controller.ExecContextMenuRegisterItem(e.ClickedItem) == false);
        }

        private bool cancelCMClose;

        private void contextMenuStripRegister_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The header bar is the band at the top of the list, one header row high (the font's
            // height plus 5 px, as Mono draws it); its screen rectangle goes to _headerRect.
            _headerRect = listRegister.RectangleToScreen(new Rectangle(0, 0, listRegister.ClientSize.Width, listRegister.Font.Height + 5));
            // A right-click in the header band cancels the register menu and shows the header menu
            // instead.
            if (_headerRect.Contains(Control.MousePosition))
            {
                e.Cancel = true;
                int x = Control.MousePosition.X - _headerRect.Left; // x coordinate within the ListView header bar

                // Walks the columns in on-screen order and adds up their widths until the total
                // passes x. With widths 72, 60 and 115 and x = 100, the total is 72 (not past x)
                // and then 132, so the second column is picked.
                int sum = 0;
                foreach (ColumnHeader column in GetOrderedHeaders(this.listRegister))
                {
                    sum += column.Width;
                    if (sum > x)
                    {
                        // The header menu carries the clicked column in its Tag.
                        contextMenuStripRegisterHeader.Tag = column;
                        contextMenuStripRegisterHeader.Show(Control.MousePosition);
                        break;
                    }
                }
            }
            else
            {
                // Reset on every opening outside the header, before the controller is asked.
                cancelCMClose = false;

                bool res = controller.OpenContextMenuRegister();

                // The register menu appears only when the controller returns true.
                e.Cancel = !res;
            }
        }

        private Rectangle _headerRect;

        /// <summary>
        /// Places each header at its DisplayIndex. Because AllowColumnReorder is on, the on-screen
        /// order can differ from the collection order, and both the hit test and the chooser need
        /// the on-screen order.
        /// </summary>
        private static ColumnHeader[] GetOrderedHeaders(ListView lv)
        {
            ColumnHeader[] result = new ColumnHeader[lv.Columns.Count];
            foreach (ColumnHeader column in lv.Columns)
            {
                result[column.DisplayIndex] = column;
            }
            return result;
        }

        private void contextMenuStripRegister_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
        }

        private void contextMenuStripRegisterHeader_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Name == "RegisterHeaderCM_ChooseColumns")
            {
                contextMenuStripRegisterHeader.Close();
                using (FormListViewColumnEditor f = new FormListViewColumnEditor())
                {
                    // The current column texts are collected in display order, so the chooser
                    // starts with the columns as the user sees them.
                    ColumnHeader[] headers = GetOrderedHeaders(listRegister);

                    List<string> currentHeaders = new List<string>();

                    for (int i = 0; i < headers.Length; i++)
                    {
                        currentHeaders.Add(headers[i].Text);
                    }

                    List<string> nonSelectedHeaders = new List<string>();

                    // Every known key whose text is not shown now is offered as an available
                    // column.
                    for (int i = 0; i < Options.RegisterColumnsAll.Length; i++)
                    {
                        string values = RegisterColumnTexts[Options.RegisterColumnsAll[i]];
                        if (currentHeaders.Contains(values) == false)
                        {
                            nonSelectedHeaders.Add(values);
                        }
                    }
                    f.PopulateCurrentColumns(nonSelectedHeaders, currentHeaders);
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        List<string> selected = f.GetDesiredHeaders();
                        Properties.Settings.Default.RegisterColumns.Clear();
                        for(int i = 0; i < selected.Count; i++)
                        {
                            // Turns each chosen text back into its key by finding the text's
                            // position among the values and taking the key at that same position.
                            // Both lists share the SortedList's key order.
                            string key = RegisterColumnTexts.Keys[RegisterColumnTexts.Values.IndexOf(selected[i])];
                            Properties.Settings.Default.RegisterColumns.Add(key);
                        }
                        Properties.Settings.Default.Save();
                        // The new key list is saved first, the columns are then rebuilt from it,
                        // and the refresh runs last so that it sees the new column set.
                        ChangeListRegisterColumns();
                        BeautifyColumnHeaders();
                        controller.ViewRefreshRegister();
                    }
                }
            }
        }
        
    }
}
