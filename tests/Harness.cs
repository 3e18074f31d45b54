using System;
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
        internal static FormMain StartProgram()
        {
            Properties.Settings.Default.Reset();
            Properties.SettingsPlot.Default.Reset();
            RegistrationHandler.UpdateRegistrationFromKey(Properties.Settings.Default.RegistrationKey);
            FormMain main = new FormMain();
            main.Show();
            Application.DoEvents();
            return main;
        }

        internal static void Close(FormMain main)
        {
            main.controller.Project.IsDirty = false;
            Answer(f => DialogResult.Cancel);
            main.Close();
            main.Dispose();
        }

        /// <summary>
        /// The next modal dialog that opens is handed to <paramref name="answer"/>, which may fill it
        /// in; the dialog then closes with the result it returns.
        /// </summary>
        internal static Timer Answer(Func<Form, DialogResult> answer)
        {
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Modal && f.Visible)
                    {
                        timer.Stop();
                        timer.Dispose();
                        f.DialogResult = answer(f);
                        return;
                    }
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Answers the next prompt by typing <paramref name="text"/> into its text box and pressing OK.
        /// </summary>
        internal static Timer AnswerText(string text)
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

        internal static string Data(string name)
        {
            return Path.Combine(Path.GetDirectoryName(new Uri(typeof(Harness).Assembly.CodeBase).LocalPath), "data", name);
        }

        /// <summary>
        /// Imports OFX files from tests/data as File > Import OFX... does after its file dialog,
        /// taking the suggested name for each new account.
        /// </summary>
        internal static void Import(FormMain main, params string[] names)
        {
            foreach (string name in names)
            {
                using (Timer prompt = Answer(f => DialogResult.OK))
                {
                    main.controller.Project.IntegrateOfxFile(new OFXFile(Data(name)), name);
                    prompt.Stop();
                }
            }
            main.controller.ViewRefreshAll();
        }
    }
}
