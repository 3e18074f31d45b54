/*
 * Exercises the project's file actions end to end: importing OFX statements, the virtual account
 * built from them, saving, opening, closing and exiting. Statements come from the data folder or
 * from temporary files built with Harness.OfxFile, and these are deleted in finally blocks.
 * Dialogs are answered in the order they appear by stacked Harness.Answer, AnswerText and
 * AnswerFile scopes, and the results are checked on the account list, the register, the title bar
 * and the project model.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ramen.Tests
{
    public class FileTests
    {
        [Fact]
        public void ImportNamesNewAccountsAndMergesWithoutDuplicates()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                // The file dialog answers with both statements. The answers below are used in
                // turn: the Cancel makes the name prompt come back, the text names the checking
                // account, and the OK accepts the next dialog.
                using (Harness.AnswerFile(Harness.DataFolder, "checking.ofx", "creditcard.ofx"))
                // A new account's name is asked again until one is given.
                using (Harness.Answer(f => DialogResult.Cancel))
                using (Harness.AnswerText("Household checking"))
                using (Harness.Answer(f => DialogResult.OK))
                {
                    main.controller.ExecImportOFX();
                }
                ListView accounts = main.formAccountList.listAccounts;
                Assert.Equal(3, accounts.Items.Count);
                Assert.Equal("Household checking", accounts.Items[1].Text);
                Assert.Equal(System.Drawing.Color.Red, accounts.Items[1].SubItems[1].ForeColor);
                Assert.Equal("3 accounts", main.toolStripStatusLabel1.Text);
                // The trailing asterisk in the title marks the project as having unsaved changes.
                Assert.Equal("ramen - [New project file]*", main.Text);
                Account checking = Harness.SelectAccount(main, "Household checking");
                Assert.Equal(15, main.formRegister.listRegister.Items.Count);

                // The two card payments are transfers, so the virtual account leaves them out.
                Account virtualAccount = (Account)accounts.Items[0].Tag;
                // 15 checking plus 11 card transactions, less two transfers that each appear on
                // both sides: 26 - 4 = 22.
                Assert.Equal(15 + 11 - 4, virtualAccount.Transactions.Count);

                // The same statement again adds nothing and says so.
                string warning = null;
                // The message text is kept only to prove that a message box was shown.
                using (Harness.AnswerFile(Harness.DataFolder, "checking.ofx"))
                using (Harness.Answer(f => { warning = Harness.MessageText(f); return DialogResult.OK; }))
                {
                    main.controller.ExecImportOFX();
                }
                Assert.NotNull(warning);
                Assert.Equal(15, checking.Transactions.Count);
                Assert.Equal(3, accounts.Items.Count);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void ImportReadsEveryStatementOfAFileWithDottedAmountsUnderACommaCulture()
        {
            // Two statements in one file, the first with no ledger balance.
            string path = Harness.OfxFile(
                Harness.Statement(false, "555", "20260901", "20260930", null, "20260905 -12.50 C1"),
                Harness.Statement(true, "4444", "20260901", "20260930", "-1234.56", "20260910 -34.25 K1"));
            // Under de-DE the decimal separator is a comma, so these dotted amounts would be
            // misread if parsed with the thread's culture. The old culture is put back in the
            // finally block.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            FormMain main = Harness.StartProgram();
            try
            {
                // Two OK answers are queued for the dialogs the integration raises.
                using (Harness.Answer(f => DialogResult.OK))
                using (Harness.Answer(f => DialogResult.OK))
                {
                    main.controller.Project.IntegrateOfxFile(new OFXFile(path), path);
                }
                System.Collections.Generic.List<Account> accounts = main.controller.Project.PAccountManager.Accounts;
                // The virtual account stays at index 0, and the two statements follow in file
                // order.
                Assert.Equal(3, accounts.Count);
                Assert.Equal(-12.5f, accounts[1].Transactions[0].Amount);
                Assert.Equal(-34.25f, accounts[2].Transactions[0].Amount);
                Assert.Equal(-1234.56f, accounts[2].AccountBalance);
            }
            finally
            {
                Harness.Close(main);
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                File.Delete(path);
            }
        }

        [Fact]
        public void ImportJoinsTheCoverageOfOverlappingStatements()
        {
            // All three statements are for account 555, and the first two leave a gap between
            // their date ranges.
            string[] paths = {
                Harness.OfxFile(Harness.Statement(false, "555", "20260801", "20260810", "100", "20260805 -1 A")),
                Harness.OfxFile(Harness.Statement(false, "555", "20260901", "20260910", "100", "20260905 -2 B")),
                // From inside the first statement's dates to past the second's.
                Harness.OfxFile(Harness.Statement(false, "555", "20260805", "20260920", "100", "20260915 -3 C")) };
            FormMain main = Harness.StartProgram();
            try
            {
                Harness.Import(main, paths);
                Account account = main.controller.Project.PAccountManager.Accounts[1];
                Assert.Equal(3, account.Transactions.Count);
                // The third statement bridges the gap, so the separate date ranges join into one
                // segment.
                Assert.Single(account.SegmentsOfCoverage);
                // The account list shows the end of coverage, which is the last day of the third
                // statement.
                Assert.Equal(new System.DateTime(2026, 9, 20).ToShortDateString(), main.formAccountList.listAccounts.Items[1].SubItems[1].Text);
            }
            finally { Harness.Close(main); foreach (string path in paths) File.Delete(path); }
        }

        [Fact]
        public void VirtualAccountCancelsEachTransferOnceAndOnlyWithinTheWindow()
        {
            string[] paths = {
                // Two deposits of 50 on one day, and one of 75 that no withdrawal near it matches.
                Harness.OfxFile(Harness.Statement(false, "111", "20260801", "20260930", "1000", "20260805 50.00 D1", "20260805 50.00 D2", "20260920 75.00 D3")),
                // One withdrawal of 50 that day; the withdrawal of 75 is three weeks before the deposit.
                Harness.OfxFile(Harness.Statement(false, "222", "20260801", "20260930", "500", "20260805 -50.00 W2", "20260830 -75.00 W1", "20260925 -10.00 W3")) };
            FormMain main = Harness.StartProgram();
            try
            {
                Harness.Import(main, paths);
                Account virtualAccount = main.controller.Project.PAccountManager.Accounts[0];
                // D1 and W2 cancel as one pair, and D2 stays because each transfer cancels only
                // once. D3 and W1 match in amount but lie three weeks apart, outside the window,
                // and W3 matches nothing. That leaves four transactions in date order.
                Assert.Equal(new[] { "D2", "W1", "D3", "W3" }, System.Linq.Enumerable.Select(virtualAccount.Transactions, t => t.TransID));
            }
            finally { Harness.Close(main); foreach (string path in paths) File.Delete(path); }
        }

        [Fact]
        public void AFileThatIsNotOfxGivesAnErrorAndChangesNothing()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                string error = null;
                using (Harness.AnswerFile(Harness.DataFolder, "notofx.ofx"))
                using (Harness.Answer(f => { error = Harness.MessageText(f); return DialogResult.OK; }))
                {
                    main.controller.ExecImportOFX();
                }
                Assert.StartsWith("Couldn't read OFX file:", error);
                // Only the virtual account is left and the project is not marked dirty, so a
                // failed read changes nothing.
                Assert.Single(main.controller.Project.PAccountManager.Accounts);
                Assert.False(main.controller.Project.IsDirty);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void SaveAsThenOpenReadsTheProjectBack()
        {
            FormMain main = Harness.StartProgram();
            string path = Harness.TempFile(".xml");
            try
            {
                Harness.Import(main, "checking.ofx", "creditcard.ofx");
                // A friendly name and a custom colour are set so the reload can show that both are
                // saved.
                main.controller.Project.PNameTable["SUNRISE CAFE"] = "Cafe";
                Account card = main.controller.Project.PAccountManager.Accounts[2];
                card.AccountColorColor = System.Drawing.Color.FromArgb(255, 10, 20, 30);

                using (Harness.AnswerFile(Path.GetDirectoryName(path), Path.GetFileName(path)))
                using (Harness.Answer(f => DialogResult.Cancel))
                {
                    // The file dialog gets the temporary path, and the one dialog that follows is
                    // cancelled. ExecSaveProjectAs is expected to return true.
                    Assert.True(main.controller.ExecSaveProjectAs());
                }
                // After saving, the title shows the file name with no asterisk, and the setting
                // remembers the path for the next start.
                Assert.Equal("ramen - " + Path.GetFileName(path), main.Text);
                Assert.Equal(path, Properties.Settings.Default.LastOpenedFile);

                // The project was just saved, so New is expected to ask nothing and leave only the
                // virtual account.
                main.controller.ExecNewProject();
                Assert.Single(main.controller.Project.PAccountManager.Accounts);

                using (Harness.AnswerFile(Path.GetDirectoryName(path), Path.GetFileName(path)))
                {
                    main.controller.ExecOpenProject();
                }
                Project project = main.controller.Project;
                Assert.Equal(3, project.PAccountManager.Accounts.Count);
                Assert.Equal(15, project.PAccountManager.Accounts[1].Transactions.Count);
                Assert.Equal(TransactionType.TYPE_DirectDeposit, project.PAccountManager.Accounts[1].Transactions[0].TransactionType);
                // Colours are compared through ToArgb because Color equality also compares how the
                // colour was made, not only its channels.
                Assert.Equal(System.Drawing.Color.FromArgb(255, 10, 20, 30).ToArgb(), project.PAccountManager.Accounts[2].AccountColorColor.ToArgb());
                Assert.Equal("Cafe", project.PNameTable.GetDisplayName("SUNRISE CAFE"));
                // A friendly name also appears as a node in the category tree.
                Assert.NotNull(project.PCatTree.Find("Cafe", STN_NODETYPE.STN_NODE_FRIENDLYNAME));
                Assert.False(project.IsDirty);
            }
            finally { Harness.Close(main); File.Delete(path); }
        }

        [Fact]
        public void NewAndCloseAskToSaveUnsavedChangesFirst()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                Harness.Import(main, "checking.ofx");
                string prompt = null;
                // Cancel on the save prompt stops New, so the imported account is still there and
                // the count stays 2.
                using (Harness.Answer(f => { prompt = Harness.MessageText(f); return DialogResult.Cancel; }))
                {
                    main.controller.ExecNewProject();
                }
                Assert.StartsWith("Save current project first?", prompt);
                Assert.Equal(2, main.controller.Project.PAccountManager.Accounts.Count);

                // No discards the changes. Close then resets the project, clears the remembered
                // file and drops the asterisk from the title.
                using (Harness.Answer(f => DialogResult.No))
                {
                    main.controller.ExecCloseProject();
                }
                Assert.Single(main.controller.Project.PAccountManager.Accounts);
                Assert.Equal("", Properties.Settings.Default.LastOpenedFile);
                Assert.Equal("ramen - [New project file]", main.Text);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void ReloadOnStartupReopensTheLastFile()
        {
            FormMain main = Harness.StartProgram();
            string path = Harness.TempFile(".xml");
            try
            {
                Harness.Import(main, "checking.ofx");
                main.controller.Project.XmlFilename = path;
                main.controller.Project.WriteToXML();
            }
            finally { Harness.Close(main); }

            // The settings are changed only after the first instance has closed. The second start
            // passes false and is expected to open the saved file by itself.
            Properties.Settings.Default.ReloadOnStartup = true;
            Properties.Settings.Default.LastOpenedFile = path;
            main = Harness.StartProgram(false);
            try
            {
                Assert.Equal(path, main.controller.Project.XmlFilename);
                Assert.Equal(2, main.formAccountList.listAccounts.Items.Count);
            }
            finally { Harness.Close(main); File.Delete(path); }
        }

        [Fact]
        public void OpenSampleProjectFillsTheListsAndTheTree()
        {
            // The program is started in its own folder, where the sample project lies.
            string folder = Directory.GetCurrentDirectory();
            // The sample project is found relative to the current directory, which is the parent
            // of the data folder. The old directory is put back in the finally block.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Harness.DataFolder));
            FormMain main = Harness.StartProgram();
            try
            {
                Harness.Menu(main, "Help", "Open sample project");
                Assert.Equal(3, main.formAccountList.listAccounts.Items.Count);
                Assert.Equal(15, main.formNameTable.nameTable.Items.Count);
                // The top-level category nodes are checked by their text and position.
                Assert.Equal(new[] { "Credits", "Expenses" }, new[] { main.formCatTree.multiTreeCategories.Nodes[0].Text, main.formCatTree.multiTreeCategories.Nodes[1].Text });
                Assert.Equal(4, main.formCatTree.multiTreeCategories.Nodes[1].Nodes.Count);
                Assert.NotEqual(0, main.formRegister.listRegister.Items.Count);
                // Opening the sample is not remembered as the last opened file.
                Assert.Equal("", Properties.Settings.Default.LastOpenedFile);
            }
            finally { Harness.Close(main); Directory.SetCurrentDirectory(folder); }
        }

        [Fact]
        public void ExitAsksToSaveUnsavedChangesFirst()
        {
            FormMain main = Harness.StartProgram();
            Harness.Import(main, "checking.ofx");
            // Cancel on the save prompt stops the exit, so the main form stays visible.
            using (Harness.Answer(f => DialogResult.Cancel))
            {
                Harness.Menu(main, "File", "Exit");
            }
            Assert.True(main.Visible);

            // The second exit answers No to saving and Cancel to the dialog that follows, and the
            // form is expected to close.
            using (Harness.Answer(f => DialogResult.No))
            using (Harness.Answer(f => DialogResult.Cancel))
            {
                Harness.Menu(main, "File", "Exit");
            }
            Assert.False(main.Visible);
            // The form has already closed, so instead of Harness.Close the animation is stopped
            // and the form disposed directly.
            Harness.StopAnimation(main);
            main.Dispose();
        }
    }
}
