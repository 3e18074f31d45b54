/*
 * Tests the account list, name table and register lists on a program started with both sample
 * accounts imported. The account context menu's items are reached through AccountItem, which opens
 * the menu first so item states match the current selection. Each action is then run through the
 * controller with its dialog answered. Renaming, deleting and recolouring accounts, sorting by
 * column, and assigning and reverting friendly names are checked both on screen and in the project
 * model.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ramen.Tests
{
    public class ListTests
    {
        /// <summary>
        /// Calling the handler that opens the menu updates its items for the selected account, for
        /// example disabling Delete for the virtual account, before the item is looked up by name.
        /// </summary>
        private static ToolStripItem AccountItem(FormMain main, string name)
        {
            main.controller.OpenContextMenuAccountList(null, null);
            return main.formAccountList.contextMenuStrip1.Items[name];
        }

        [Fact]
        public void SelectingAnAccountShowsItsRegister()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                // The card has 11 transactions, and the first row of its register is the cafe
                // payment.
                Harness.SelectAccount(main, "Example Bank (Credit card)");
                Assert.Equal(11, main.formRegister.listRegister.Items.Count);
                Assert.Equal("SUNRISE CAFE", ((Transaction)main.formRegister.listRegister.Items[0].Tag).Name);
                Harness.SelectAccount(main, "Example Bank (Checking)");
                Assert.Equal(15, main.formRegister.listRegister.Items.Count);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void RenameTakesTheNewNameAndCancelKeepsTheOld()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                Account card = Harness.SelectAccount(main, "Example Bank (Credit card)");
                string shown = null;
                // The dialog's text box is read to check that it starts with the current name.
                // Cancel must leave the name unchanged.
                using (Harness.Answer(f => { shown = Harness.All(f).Find(c => c is TextBox).Text; return DialogResult.Cancel; }))
                {
                    main.controller.ExecContextMenuAccountListItem(AccountItem(main, "AccountListCM_Rename"));
                }
                Assert.Equal("Example Bank (Credit card)", shown);
                Assert.Equal("Example Bank (Credit card)", card.AccountName);

                // AnswerText types the new name and accepts it. Both the model and the selected
                // list row must show it.
                using (Harness.AnswerText("Travel card"))
                {
                    main.controller.ExecContextMenuAccountListItem(AccountItem(main, "AccountListCM_Rename"));
                }
                Assert.Equal("Travel card", card.AccountName);
                Assert.Equal("Travel card", main.formAccountList.listAccounts.SelectedItems[0].Text);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void DeleteRemovesARealAccountButNotTheVirtualOne()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                Harness.SelectAccount(main, "Virtual account");
                Assert.False(AccountItem(main, "AccountListCM_Delete").Enabled);

                Harness.SelectAccount(main, "Example Bank (Credit card)");
                Assert.True(AccountItem(main, "AccountListCM_Delete").Enabled);
                using (Harness.Answer(f => DialogResult.OK))
                {
                    main.controller.ExecContextMenuAccountListItem(AccountItem(main, "AccountListCM_Delete"));
                }
                // Deleting the card leaves the virtual account and checking account, and the
                // register is expected to be empty.
                Assert.Equal(2, main.formAccountList.listAccounts.Items.Count);
                Assert.Equal("2 accounts", main.toolStripStatusLabel1.Text);
                Assert.Empty(main.formRegister.listRegister.Items);
                Account virtualAccount = main.controller.Project.PAccountManager.Accounts[0];
                // Without the card, the checking transfers have no other side to cancel against,
                // so the virtual account shows all 15 checking transactions again.
                Assert.Equal(15, virtualAccount.Transactions.Count);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void ChangeColorRecoloursTheAccount()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                Account card = Harness.SelectAccount(main, "Example Bank (Credit card)");
                System.Drawing.Color before = card.AccountColorColor;
                // The swatch has no name, so it is found by its type name and position. OnClick is
                // protected, so it is called by reflection.
                using (Harness.Answer(f =>
                {
                    // The first of the dialog's base colours, then OK.
                    Control swatch = Harness.All(f).Find(c => c.GetType().Name == "SmallColorControl" && c.Location == new System.Drawing.Point(0, 15));
                    typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(swatch, new object[] { System.EventArgs.Empty });
                    return Harness.Press(f, "OK");
                }))
                {
                    main.controller.ExecContextMenuAccountListItem(AccountItem(main, "AccountListCM_ChangeColor"));
                }
                // Only the colour value is compared, and recolouring must also mark the project
                // dirty.
                Assert.NotEqual(before.ToArgb(), card.AccountColorColor.ToArgb());
                Assert.True(main.controller.Project.IsDirty);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void ColumnHeadersSortTheLists()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                ListView accounts = main.formAccountList.listAccounts;
                // Clicking the same column twice turns the order round, so the first row goes from
                // card to checking.
                Harness.ClickColumn(accounts, 2);
                Assert.Equal("Example Bank (Credit card)", accounts.Items[0].Text);
                Harness.ClickColumn(accounts, 2);
                Assert.Equal("Example Bank (Checking)", accounts.Items[0].Text);

                // The names come in ascending; a click on that column turns them round.
                ListView names = main.formNameTable.nameTable;
                Assert.Equal("ACME CORP PAYROLL", names.Items[0].Text);
                Harness.ClickColumn(names, 0);
                Assert.Equal("SUNRISE CAFE", names.Items[0].Text);

                // A register whose first column is the check number sorts it as numbers from the first click.
                string path = Harness.OfxFile(Harness.Statement(false, "555", "20260901", "20260930", "0", "20260901 -1 A 9", "20260902 -1 B 100", "20260903 -1 C 10"));
                Harness.Import(main, path);
                File.Delete(path);
                // The register columns are replaced and rebuilt before the account is selected, so
                // column 0 holds the check number.
                Properties.Settings.Default.RegisterColumns.Clear();
                Properties.Settings.Default.RegisterColumns.AddRange(new[] { "CheckNumber", "Name" });
                main.formRegister.ChangeListRegisterColumns();
                Harness.SelectAccount(main, "Test Bank (Checking)");
                ListView register = main.formRegister.listRegister;
                Harness.ClickColumn(register, 0);
                Assert.Equal(new[] { "100", "10", "9" }, register.Items.Cast<ListViewItem>().Select(i => i.Text));
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void NameTableAssignsAndRevertsFriendlyNames()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                ListView names = main.formNameTable.nameTable;
                // Exactly the two names to rename are selected; every other row is deselected.
                foreach (ListViewItem item in names.Items)
                {
                    item.Selected = item.Text == "SUNRISE CAFE" || item.Text == "GREENLEAF GROCERY #12";
                }
                using (Harness.AnswerText("Food"))
                {
                    main.controller.ExecContextMenuNameTableItem(main.formNameTable.nameTable.ContextMenuStrip.Items["NameTableCM_Rename"]);
                }
                NameTable table = main.controller.Project.PNameTable;
                Assert.Equal("Food", table.GetDisplayName("SUNRISE CAFE"));
                Assert.Equal("Food", table.GetDisplayName("GREENLEAF GROCERY #12"));
                Assert.NotNull(main.controller.Project.PCatTree.Find("Food", STN_NODETYPE.STN_NODE_FRIENDLYNAME));

                // Opening the menu updates the reset item's text, which must count the two renamed
                // names.
                main.controller.OpenContextMenuNameTable(main.formNameTable.nameTable.ContextMenuStrip);
                ToolStripItem reset = main.formNameTable.nameTable.ContextMenuStrip.Items["NameTableCM_Reset"];
                Assert.Equal("Revert 2 names", reset.Text);
                // Cancel on the confirmation keeps the friendly name. OK reverts it, and the Food
                // node then disappears from the category tree.
                using (Harness.Answer(f => DialogResult.Cancel))
                {
                    main.controller.ExecContextMenuNameTableItem(reset);
                }
                Assert.Equal("Food", table.GetDisplayName("SUNRISE CAFE"));
                using (Harness.Answer(f => DialogResult.OK))
                {
                    main.controller.ExecContextMenuNameTableItem(reset);
                }
                Assert.Equal("SUNRISE CAFE", table.GetDisplayName("SUNRISE CAFE"));
                Assert.Null(main.controller.Project.PCatTree.Find("Food", STN_NODETYPE.STN_NODE_FRIENDLYNAME));
            }
            finally { Harness.Close(main); }
        }
    }
}
