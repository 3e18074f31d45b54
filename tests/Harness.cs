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
            // The report animates for 0.5 s, from a timer that outlives the window; a tick after
            // the window is gone would touch its disposed charts.
            for (DateTime end = DateTime.Now.AddSeconds(0.6); DateTime.Now < end; System.Threading.Thread.Sleep(10))
            {
                Application.DoEvents();
            }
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
