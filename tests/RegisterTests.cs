/*
 * Exercises the register panel's context menu on the checking account by selecting rows in
 * listRegister and then calling the controller directly. OpenContextMenuRegister rebuilds the menu
 * from the current selection and returns false when no row is selected, and
 * ExecContextMenuRegisterItem runs the item it is given. A rename is followed into the name table,
 * the register, the name table panel and the category tree, and a delete is followed into the
 * account, the register and the account list balance. A last test checks that deletion is disabled
 * on the virtual account.
 */
using System.Windows.Forms;
using Xunit;

namespace ramen.Tests
{
    public class RegisterTests
    {
        /// <summary>
        /// Shared setup: both statements imported, then the checking account selected so the
        /// register shows its rows; the out parameter returns that Account so tests can count its
        /// transactions.
        /// </summary>
        private static FormMain StartWithCheckingSelected(out Account checking)
        {
            FormMain main = Harness.StartWithBothAccounts();
            checking = Harness.SelectAccount(main, "Example Bank (Checking)");
            return main;
        }

        /// <summary>
        /// Looks a context menu item up by its Name key, such as "RegisterCM_Delete", rather than
        /// by its position.
        /// </summary>
        private static ToolStripItem Item(FormMain main, string name)
        {
            return main.formRegister.contextMenuStripRegister.Items[name];
        }

        [Fact]
        public void RowMenuShowsDetailsOfEachSelectedTransaction()
        {
            Account checking;
            FormMain main = StartWithCheckingSelected(out checking);
            try
            {
                ListView register = main.formRegister.listRegister;
                register.Items[0].Selected = true;
                register.Items[1].Selected = true;

                Assert.True(main.controller.OpenContextMenuRegister());
                // Item 1 is the details entry; with rows 0 and 1 both selected, it is expected to
                // carry row 1's transaction name.
                ToolStripMenuItem details = (ToolStripMenuItem)main.formRegister.contextMenuStripRegister.Items[1];
                Transaction t = (Transaction)register.Items[1].Tag;
                Assert.Equal(t.Name, details.Text);
                // The details drop-down lists amount, posted date, transaction type and memo, in
                // that order.
                Assert.Equal(new[] { t.AmountString, t.DatePostedString, t.TransactionTypeString, t.Memo },
                    new[] { details.DropDownItems[0].Text, details.DropDownItems[1].Text, details.DropDownItems[2].Text, details.DropDownItems[3].Text });
                // The delete label counts the selection: two rows give "Delete 2 transactions...",
                // one row gives "Delete transaction...".
                Assert.Equal("Delete 2 transactions...", Item(main, "RegisterCM_Delete").Text);
                Assert.True(Item(main, "RegisterCM_Delete").Enabled);

                // Opening again replaces the details instead of adding to them.
                register.Items[0].Selected = false;
                main.controller.OpenContextMenuRegister();
                Assert.Equal("Delete transaction...", Item(main, "RegisterCM_Delete").Text);
                // One details entry plus three other items, so a second opening still leaves four
                // items.
                Assert.Equal(1 + 3, main.formRegister.contextMenuStripRegister.Items.Count);

                register.SelectedItems.Clear();
                // With no row selected the menu is not opened and the call returns false.
                Assert.False(main.controller.OpenContextMenuRegister());
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void RenameGivesThePayeeAFriendlyNameEverywhere()
        {
            Account checking;
            FormMain main = StartWithCheckingSelected(out checking);
            try
            {
                ListView register = main.formRegister.listRegister;
                // If no transaction has that payee, row stays -1 and selecting it throws, which
                // fails the test.
                int row = -1;
                for (int i = 0; i < register.Items.Count; i++)
                {
                    if (((Transaction)register.Items[i].Tag).Name == "PARKSIDE APARTMENTS") row = i;
                }
                register.Items[row].Selected = true;

                // AnswerText supplies "Rent" to the text prompt that the rename item opens.
                using (Harness.AnswerText("Rent"))
                {
                    main.controller.ExecContextMenuRegisterItem(Item(main, "RegisterCM_Rename"));
                }

                // The rename is stored as the display name for the raw payee, then shown in the
                // register's Name column, the name table panel's second column and as a
                // friendly-name node in the category tree.
                Assert.Equal("Rent", main.controller.Project.PNameTable.GetDisplayName("PARKSIDE APARTMENTS"));
                Assert.Equal("Rent", register.Items[row].SubItems["Name"].Text);
                foreach (ListViewItem item in main.formNameTable.nameTable.Items)
                {
                    if (item.SubItems[0].Text == "PARKSIDE APARTMENTS") Assert.Equal("Rent", item.SubItems[1].Text);
                }
                Assert.NotNull(main.controller.Project.PCatTree.Find("Rent", STN_NODETYPE.STN_NODE_FRIENDLYNAME));
                // A trailing asterisk on the window title is expected once the project has
                // changed.
                Assert.EndsWith("*", main.Text);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void DeleteRemovesTheSelectedTransactionsAfterConfirmation()
        {
            Account checking;
            FormMain main = StartWithCheckingSelected(out checking);
            try
            {
                ListView register = main.formRegister.listRegister;
                int before = checking.Transactions.Count;
                Transaction first = (Transaction)register.Items[0].Tag;
                register.Items[0].Selected = true;
                register.Items[1].Selected = true;

                string prompt = null;
                // The first answer records the confirmation text and cancels, so the transaction
                // count must stay the same.
                using (Harness.Answer(f => { prompt = Harness.MessageText(f); return DialogResult.Cancel; }))
                {
                    main.controller.ExecContextMenuRegisterItem(Item(main, "RegisterCM_Delete"));
                }
                Assert.Equal("Are you sure you want to delete 2 transactions?", prompt);
                Assert.Equal(before, checking.Transactions.Count);

                // Answering OK removes both selected rows from the account and from the register.
                using (Harness.Answer(f => DialogResult.OK))
                {
                    main.controller.ExecContextMenuRegisterItem(Item(main, "RegisterCM_Delete"));
                }
                Assert.Equal(before - 2, checking.Transactions.Count);
                Assert.DoesNotContain(first, checking.Transactions);
                Assert.Equal(before - 2, register.Items.Count);
                ListViewItem row = main.formAccountList.listAccounts.SelectedItems[0];
                // Column 2 of the selected account-list row shows the balance, which must match
                // the account after the deletion.
                Assert.Equal(checking.AccountBalanceString, row.SubItems[2].Text);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void DeleteIsDisabledForTheVirtualAccount()
        {
            Account checking;
            FormMain main = StartWithCheckingSelected(out checking);
            try
            {
                // Selecting the virtual account loads its register; row 0 is selected so the menu
                // opens, but Delete stays disabled.
                Account virtualAccount = Harness.SelectAccount(main, "Virtual account");
                Assert.True(virtualAccount.VAInfo.IsVirtualAccount);
                main.formRegister.listRegister.Items[0].Selected = true;
                Assert.True(main.controller.OpenContextMenuRegister());
                Assert.False(Item(main, "RegisterCM_Delete").Enabled);
            }
            finally { Harness.Close(main); }
        }
    }
}
