/*
 * Drives modal dialogs from the running main form. Each test queues an answer with Harness.Answer,
 * whose callback gets the dialog form and returns the result the dialog should close with. The
 * test then starts the action that opens that dialog. Buttons and lists are found by control name,
 * and every test closes the main form in a finally block, even when an assertion fails.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ramen.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Find searches every nested control, and the [0] throws if no control has that name. The
        /// form's DialogResult after the click is returned, so an answer callback can pass it
        /// straight back as its own result.
        /// </summary>
        private static DialogResult Click(Form f, string button)
        {
            ((Button)f.Controls.Find(button, true)[0]).PerformClick();
            return f.DialogResult;
        }

        [Fact]
        public void StartupChoiceOpensTheLastProjectOrNone()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                Harness.Import(main, "checking.ofx");
                string file = Path.Combine(Path.GetTempPath(), "ramen-dialogtests.xml");
                main.controller.Project.XmlFilename = file;
                main.controller.Project.WriteToXML();
                Properties.Settings.Default.LastOpenedFile = file;
                Properties.Settings.Default.OfferStartupChoices = true;

                // Neither leaves only the virtual account in the list. Last reloads the saved
                // file, adding the imported checking account, so the count goes from 1 to 2.
                Harness.Answer(f => Click(f, "buttonNeither"));
                main.controller.ExecReloadOnStartup();
                Assert.Equal(1, main.formAccountList.listAccounts.Items.Count);

                Harness.Answer(f => Click(f, "buttonLast"));
                main.controller.ExecReloadOnStartup();
                Assert.Equal(2, main.formAccountList.listAccounts.Items.Count);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void ChooseColumnsSetsTheRegisterColumnsInTheChosenOrder()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                // ID and memo are hidden, then memo is shown again so it lands at the end, and
                // amount moves up one place ahead of name. That gives the order asserted below.
                Harness.Answer(f =>
                {
                    ListBox shown = (ListBox)f.Controls.Find("listBoxShown", true)[0];
                    ListBox notShown = (ListBox)f.Controls.Find("listBoxNotShown", true)[0];
                    shown.SelectedItem = "ID";
                    Click(f, "buttonHide");
                    shown.SelectedItem = "memo";
                    Click(f, "buttonHide");
                    notShown.SelectedItem = "memo";
                    Click(f, "buttonShow");
                    shown.SelectedItem = "amount";
                    Click(f, "buttonUp");
                    return Click(f, "buttonOK");
                });
                // The header menu is a private field of FormRegister, so it is read by reflection.
                ContextMenuStrip menu = (ContextMenuStrip)typeof(FormRegister).GetField("contextMenuStripRegisterHeader",
                    BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main.formRegister);
                // Mono's PerformClick raises only Click, so the menu's ItemClicked is raised as a click on the item does.
                typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu,
                    new object[] { new ToolStripItemClickedEventArgs(menu.Items["RegisterHeaderCM_ChooseColumns"]) });

                Assert.Equal(new[] { "type", "date", "check", "amount", "name", "balance", "ref", "memo" },
                    main.formRegister.listRegister.Columns.Cast<ColumnHeader>().Select(c => c.Text));
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void AboutOpensModalAndClosesOnOk()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                Form about = null;
                DialogResult result = DialogResult.None;
                // The callback keeps both the form and the result it returned, so they can be
                // checked after the menu's modal call has come back.
                using (Harness.Answer(f => { about = f; return result = Harness.Press(f, "OK"); }))
                {
                    Harness.Menu(main, "Help", "About");
                }
                Assert.IsType<FormSplash>(about);
                Assert.Equal(DialogResult.OK, result);
                Assert.False(about.Visible);
            }
            finally { Harness.Close(main); }
        }
    }
}
