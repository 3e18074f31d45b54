/*
 * Covers the Tools menu: the Options dialog, cleaning the name table and category tree,
 * registration, purchase and the OFX debug window. Each test starts the program and opens an item
 * through the menu while a Harness.Answer scope answers the form that appears, often recording its
 * message text first. Option changes are checked in Properties.Settings after Cancel and again
 * after OK. Name cleaning is checked before and after an account is deleted, and the registration
 * tests expect the program to stay unregistered.
 */
using System.Windows.Forms;
using Xunit;

namespace ramen.Tests
{
    public class ToolsTests
    {
        /// <summary>
        /// Finds a checkbox anywhere in the dialog by its label; a missing label returns null, so
        /// setting Checked throws.
        /// </summary>
        private static CheckBox Box(Form dialog, string text)
        {
            return (CheckBox)Harness.All(dialog).Find(c => c is CheckBox && c.Text == text);
        }

        [Fact]
        public void OptionsAreSavedOnOkAndLeftOnCancel()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                // This first pass changes three options but presses Cancel, so the settings must
                // keep their earlier values.
                using (Harness.Answer(f =>
                {
                    Box(f, "... OFX file has nothing new to import").Checked = false;
                    Box(f, "On startup, load last opened project file").Checked = true;
                    ((TrackBar)Harness.All(f).Find(c => c is TrackBar)).Value = 7;
                    return Harness.Press(f, "Cancel");
                }))
                {
                    Harness.Menu(main, "Tools", "Options...");
                }
                // After Cancel: the nothing-new warning is still on, reload on startup is off, and
                // the virtual-account transfer search is 3 days.
                Assert.True(Properties.Settings.Default.WarningIntegrationNothingNew);
                Assert.False(Properties.Settings.Default.ReloadOnStartup);
                Assert.Equal(3, Properties.Settings.Default.NDaysToSearchForVATransfer);

                using (Harness.Answer(f =>
                {
                    Box(f, "... OFX file has nothing new to import").Checked = false;
                    Box(f, "On startup, load last opened project file").Checked = true;
                    // The rigorous date warning goes off with the lenient one.
                    Box(f, "... OFX file includes unexpected date (rigorous)").Checked = true;
                    // Clearing the lenient box turns off both date warnings, even though the
                    // rigorous box was checked.
                    Box(f, "... OFX file includes unexpected date (lenient)").Checked = false;
                    ((TrackBar)Harness.All(f).Find(c => c is TrackBar)).Value = 7;
                    // OK commits every change, including the track bar value of 7.
                    return Harness.Press(f, "OK");
                }))
                {
                    Harness.Menu(main, "Tools", "Options...");
                }
                Assert.False(Properties.Settings.Default.WarningIntegrationNothingNew);
                Assert.True(Properties.Settings.Default.ReloadOnStartup);
                Assert.False(Properties.Settings.Default.WarningIntegrationUnexpectedDate);
                Assert.False(Properties.Settings.Default.WarningIntegrationUnexpectedDateRigorous);
                Assert.Equal(7, Properties.Settings.Default.NDaysToSearchForVATransfer);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void CleanPurgesNamesThatNoRealAccountUses()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                // Both statements are imported first, so every name is in use by some account.
                Harness.Import(main, "checking.ofx", "creditcard.ofx");
                string prompt = null;
                using (Harness.Answer(f => { prompt = Harness.MessageText(f); return DialogResult.OK; }))
                {
                    Harness.Menu(main, "Tools", "Clean name table and category tree...");
                }
                // With nothing to purge, the prompt says that all names are in use.
                Assert.Contains("all names are currently in use", prompt);
                // The count is kept to measure how many entries the second clean removes.
                int names = main.formNameTable.nameTable.Items.Count;

                Harness.SelectAccount(main, "Example Bank (Credit card)");
                // Deleting the credit card account through its context menu leaves its names with
                // no real account using them.
                ToolStripItem delete = main.formAccountList.contextMenuStrip1.Items["AccountListCM_Delete"];
                using (Harness.Answer(f => DialogResult.OK))
                {
                    main.controller.ExecContextMenuAccountListItem(delete);
                }
                using (Harness.Answer(f => { prompt = Harness.MessageText(f); return DialogResult.OK; }))
                {
                    Harness.Menu(main, "Tools", "Clean name table and category tree...");
                }
                // The six names used only by the credit card are purged from the name table and
                // from the tree's unfriendly-name nodes, while names the checking account still
                // uses remain.
                Assert.Contains("6 entries in the name table", prompt);
                Assert.Equal(names - 6, main.formNameTable.nameTable.Items.Count);
                Assert.Null(main.controller.Project.PCatTree.Find("SUNRISE CAFE", STN_NODETYPE.STN_NODE_UNFRIENDLYNAME));
                Assert.NotNull(main.controller.Project.PCatTree.Find("ACME CORP PAYROLL", STN_NODETYPE.STN_NODE_UNFRIENDLYNAME));
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void RegistrationKeyIsSavedAndAnsweredInvalid()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                string answer = null;
                // Two answer scopes are nested: the text prompt receives the key, and the message
                // box that follows is recorded.
                using (Harness.AnswerText("0123 4567 89AB CDEF 0123 4567 89AB CDEF"))
                using (Harness.Answer(f => { answer = Harness.MessageText(f); return DialogResult.OK; }))
                {
                    Harness.Menu(main, "Tools", "Enter registration key...");
                }
                // The key is stored exactly as typed, spaces included, even though it is rejected.
                Assert.Equal("0123 4567 89AB CDEF 0123 4567 89AB CDEF", Properties.Settings.Default.RegistrationKey);
                Assert.Equal("Invalid registration key.", answer);
                Assert.False(RegistrationHandler.IsRegistered);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void PurchaseEndsUnpaidAndUnregistered()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                string notice = null;
                using (Harness.Answer(f => { notice = Harness.MessageText(f); return DialogResult.OK; }))
                {
                    Harness.Menu(main, "Tools", "Purchase Ramen now...");
                }
                // The purchase flow ends with a notice that no order was placed, and the stored
                // key stays empty.
                Assert.Contains("no order was placed", notice);
                Assert.False(RegistrationHandler.IsRegistered);
                Assert.Equal("", Properties.Settings.Default.RegistrationKey);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void DebugOfxFileShowsTheFileAsTreeAndText()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                // AnswerFile picks creditcard.ofx from the test data folder in the file dialog.
                using (Harness.AnswerFile(Harness.DataFolder, "creditcard.ofx"))
                {
                    Harness.Menu(main, "Tools", "Debug OFX file...");
                }
                // The debug window is found among the open forms by its name and disposed at the
                // end of the using block.
                using (DebugWindow debug = (DebugWindow)Application.OpenForms["DebugWindow"])
                {
                    Assert.True(debug.Visible);
                    TreeNode messages = null;
                    foreach (TreeNode node in debug.treeView1.Nodes)
                    {
                        // The credit card message set is the top-level node whose text starts with
                        // CREDITCARDMSGSRSV1, and its subtree must hold the account ID.
                        if (node.Text.StartsWith("CREDITCARDMSGSRSV1")) messages = node;
                    }
                    Assert.Contains(Harness.All(messages.Nodes), node => node.Text.Contains("ACCTID: 4000111122223333"));
                    // The text box lists the same fields as "TAG: value" lines, each ending in a
                    // CRLF.
                    Assert.Contains("ACCTID: 4000111122223333\r\n", debug.textBox1.Text);
                    Assert.Contains("NAME: SUNRISE CAFE\r\n", debug.textBox1.Text);
                }
            }
            finally { Harness.Close(main); }
        }
    }
}
