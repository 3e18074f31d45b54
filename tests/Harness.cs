using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ramen.Tests
{
    /// <summary>
    /// Starts the program's main window as Program.Main does, and answers the modal dialogs that a
    /// job opens on its path.
    /// </summary>
    internal static class Harness
    {
        internal static FormMain StartProgram(bool resetSettings = true)
        {
            if (resetSettings)
            {
                // Mono's Reset keeps the saved values while no setting has been read yet in the process.
                object read = Properties.Settings.Default.ReloadOnStartup;
                read = Properties.SettingsPlot.Default.ReportBarNotPie;
                Properties.Settings.Default.Reset();
                Properties.SettingsPlot.Default.Reset();
            }
            RegistrationHandler.UpdateRegistrationFromKey(Properties.Settings.Default.RegistrationKey);
            Watch();
            FormMain main = new FormMain();
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>
        /// The program started with both statements of tests/data imported.
        /// </summary>
        internal static FormMain StartWithBothAccounts()
        {
            FormMain main = StartProgram();
            Import(main, "checking.ofx", "creditcard.ofx");
            return main;
        }

        /// <summary>
        /// The report animates from a timer that would outlive the window and touch its disposed
        /// charts in a later test; the program itself ends with its window.
        /// </summary>
        internal static void StopAnimation(FormMain main)
        {
            ((Timer)typeof(ReportPlotterAnimated).GetField("timer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(main.controller.plotter)).Dispose();
        }

        internal static void Close(FormMain main)
        {
            StopAnimation(main);
            main.controller.Project.IsDirty = false;
            // The evaluation notice may not come (it shows at most every 10 s), so an unused
            // answer is dropped rather than left for the next test's dialog.
            using (Answer(f => DialogResult.Cancel))
            {
                main.Close();
            }
            main.Dispose();
        }

        private static readonly List<Pending> answers = new List<Pending>();
        private static Timer timer;
        private static int unanswered;
        private static readonly HashSet<Form> answered = new HashSet<Form>();

        /// <summary>
        /// An answer waiting for its dialog; disposing it drops it if no dialog came.
        /// </summary>
        internal class Pending : IDisposable
        {
            internal Func<Form, DialogResult> Answer;
            public void Dispose() { answers.Remove(this); }
        }

        /// <summary>
        /// The next modal dialog that opens is handed to <paramref name="answer"/>, which may fill it
        /// in; the dialog then closes with the result it returns. Answers are used in the order given.
        /// </summary>
        internal static Pending Answer(Func<Form, DialogResult> answer)
        {
            Pending pending = new Pending { Answer = answer };
            answers.Add(pending);
            Watch();
            return pending;
        }

        /// <summary>
        /// Starts the timer that answers dialogs. Mono ticks a timer only in the message loop of the
        /// thread that started it, and a test may run on another thread than the test before it, so
        /// each start binds it to the current thread.
        /// </summary>
        private static void Watch()
        {
            if (timer == null)
            {
                timer = new Timer();
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        if (f.Modal && f.Visible && !answered.Contains(f))
                        {
                            // A dialog that no test answers is cancelled after 10 s instead of
                            // hanging the run.
                            if (answers.Count == 0 && (unanswered += timer.Interval) < 10000) return;
                            Func<Form, DialogResult> next = answers.Count > 0 ? answers[0].Answer : (x => DialogResult.Cancel);
                            if (answers.Count > 0) answers.RemoveAt(0);
                            unanswered = 0;
                            // The dialog may be shown again later (the program keeps some): it is
                            // a new question once it has been hidden.
                            answered.Add(f);
                            EventHandler hidden = null;
                            hidden = delegate { if (!f.Visible) { answered.Remove(f); f.VisibleChanged -= hidden; } };
                            f.VisibleChanged += hidden;
                            try
                            {
                                f.DialogResult = next(f);
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine("Answering " + f.Text + " failed: " + e);
                                f.DialogResult = DialogResult.Cancel;
                            }
                            // A dialog that the answer left open is cancelled after 10 s, as above.
                            if (f.DialogResult == DialogResult.None) answered.Remove(f);
                            return;
                        }
                    }
                };
            }
            timer.Stop();
            timer.Start();
        }

        /// <summary>
        /// Clicks a menu item of the main window, e.g. Menu(main, "Tools", "Options...").
        /// </summary>
        internal static void Menu(FormMain main, params string[] path)
        {
            MenuItem(main, path).PerformClick();
        }

        /// <summary>
        /// A menu item of the main window, found by the texts on its path.
        /// </summary>
        internal static ToolStripMenuItem MenuItem(FormMain main, params string[] path)
        {
            ToolStripItemCollection items = main.MainMenuStrip.Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                item = null;
                foreach (ToolStripItem candidate in items)
                {
                    if (candidate.Text == text) item = (ToolStripMenuItem)candidate;
                }
                items = item.DropDownItems;
            }
            return item;
        }

        /// <summary>
        /// Presses the dialog's button that shows <paramref name="text"/>, as a user clicks it.
        /// </summary>
        internal static DialogResult Press(Form dialog, string text)
        {
            foreach (Control c in All(dialog))
            {
                if (c is Button && c.Text == text) ((Button)c).PerformClick();
            }
            return dialog.DialogResult;
        }

        internal static List<Control> All(Control root)
        {
            List<Control> all = new List<Control>();
            foreach (Control c in root.Controls)
            {
                all.Add(c);
                all.AddRange(All(c));
            }
            return all;
        }

        /// <summary>
        /// The nodes of a tree, each followed by the nodes below it.
        /// </summary>
        internal static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode tn in nodes)
            {
                yield return tn;
                foreach (TreeNode sub in All(tn.Nodes)) yield return sub;
            }
        }

        /// <summary>
        /// Clicks a column header of a list, as a user does.
        /// </summary>
        internal static void ClickColumn(ListView list, int column)
        {
            typeof(ListView).GetMethod("OnColumnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(list, new object[] { new ColumnClickEventArgs(column) });
        }

        /// <summary>
        /// Answers the next prompt by typing <paramref name="text"/> into its text box and pressing OK.
        /// </summary>
        internal static Pending AnswerText(string text)
        {
            return Answer(f =>
            {
                foreach (Control c in f.Controls)
                {
                    if (c is TextBox) c.Text = text;
                }
                return DialogResult.OK;
            });
        }

        /// <summary>
        /// Answers the next file dialog as a user does: types the file's path (or the folder, then
        /// the quoted file names) into its file name box and presses its Open or Save button.
        /// </summary>
        internal static Pending AnswerFile(string folder, params string[] names)
        {
            return Answer(f =>
            {
                Control label = null, fileName = null;
                Button accept = null;
                foreach (Control c in f.Controls)
                {
                    if (c.Text == "File name:") label = c;
                    if (c is Button && (c.Text == "Open" || c.Text == "Save")) accept = (Button)c;
                }
                foreach (Control c in f.Controls)
                {
                    if (c is ComboBox && c.Top == label.Top) fileName = c;
                }
                if (names.Length == 1)
                {
                    fileName.Text = Path.Combine(folder, names[0]);
                }
                else
                {
                    fileName.Text = folder;
                    accept.PerformClick();
                    fileName.Text = "\"" + string.Join("\" \"", names) + "\"";
                }
                accept.PerformClick();
                return f.DialogResult;
            });
        }

        /// <summary>
        /// The text that a MessageBox shows (Mono draws it itself, from this field).
        /// </summary>
        internal static string MessageText(Form messageBox)
        {
            return (string)messageBox.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(messageBox);
        }

        internal static Account SelectAccount(FormMain main, string name)
        {
            foreach (ListViewItem item in main.formAccountList.listAccounts.Items)
            {
                item.Selected = ((Account)item.Tag).AccountName == name;
            }
            Application.DoEvents();
            return main.controller.SelectedAccount;
        }

        internal static string DataFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(new Uri(typeof(Harness).Assembly.CodeBase).LocalPath), "data"); }
        }

        internal static string Data(string name)
        {
            return Path.Combine(DataFolder, name);
        }

        /// <summary>
        /// A new file name in the temp folder, with the given extension.
        /// </summary>
        internal static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "ramen-test-" + Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// One OFX statement block as banks send it (SGML): a checking or credit card account, its
        /// transactions as "date amount id" with an optional check number, and LEDGERBAL unless
        /// <paramref name="ledger"/> is null.
        /// </summary>
        internal static string Statement(bool card, string account, string start, string end, string ledger, params string[] transactions)
        {
            string s = "<OFX>\n<SIGNONMSGSRSV1>\n<SONRS>\n<STATUS>\n<CODE>0\n<SEVERITY>INFO\n</STATUS>\n<FI>\n<ORG>Test Bank\n<FID>99\n</FI>\n</SONRS>\n</SIGNONMSGSRSV1>\n";
            s += card ? "<CREDITCARDMSGSRSV1>\n<CCSTMTTRNRS>\n<CCSTMTRS>\n<CCACCTFROM>\n<ACCTID>" + account + "\n</CCACCTFROM>\n"
                : "<BANKMSGSRSV1>\n<STMTTRNRS>\n<STMTRS>\n<BANKACCTFROM>\n<BANKID>1\n<ACCTID>" + account + "\n<ACCTTYPE>CHECKING\n</BANKACCTFROM>\n";
            s += "<BANKTRANLIST>\n<DTSTART>" + start + "\n<DTEND>" + end + "\n";
            foreach (string t in transactions)
            {
                string[] f = t.Split(' ');
                s += "<STMTTRN>\n<TRNTYPE>OTHER\n<DTPOSTED>" + f[0] + "120000\n<TRNAMT>" + f[1] + "\n<FITID>" + f[2] + "\n<NAME>PAYEE " + f[2] + "\n"
                    + (f.Length > 3 ? "<CHECKNUM>" + f[3] + "\n" : "") + "</STMTTRN>\n";
            }
            s += "</BANKTRANLIST>\n" + (ledger == null ? "" : "<LEDGERBAL>\n<BALAMT>" + ledger + "\n<DTASOF>" + end + "\n</LEDGERBAL>\n");
            return s + (card ? "</CCSTMTRS>\n</CCSTMTTRNRS>\n</CREDITCARDMSGSRSV1>\n" : "</STMTRS>\n</STMTTRNRS>\n</BANKMSGSRSV1>\n") + "</OFX>\n";
        }

        /// <summary>
        /// Writes an OFX file of the given statement blocks to the temp folder and returns its path.
        /// </summary>
        internal static string OfxFile(params string[] statements)
        {
            string path = TempFile(".ofx");
            File.WriteAllText(path, "OFXHEADER:100\nDATA:OFXSGML\nVERSION:102\n\n" + string.Concat(statements));
            return path;
        }

        /// <summary>
        /// Imports OFX files from tests/data (or by full path) as File > Import OFX... does after its file dialog,
        /// taking the suggested name for each new account.
        /// </summary>
        internal static void Import(FormMain main, params string[] names)
        {
            foreach (string name in names)
            {
                using (Answer(f => DialogResult.OK))
                {
                    main.controller.Project.IntegrateOfxFile(new OFXFile(Data(name)), name);
                }
            }
            main.controller.ViewRefreshAll();
        }
    }
}
