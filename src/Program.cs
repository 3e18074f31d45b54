/*
 * Starts the application: it sets up WinForms rendering, migrates user settings once they are
 * flagged for upgrade, shows a splash screen, applies the stored registration key, then runs the
 * main form.
 */
using System;
using System.Windows.Forms;

namespace ramen
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Upgrade pulls values from earlier stored settings; clearing the flag and saving
            // keeps later starts from repeating it.
            if (Properties.Settings.Default.SettingsNeedUpgrade == true)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.SettingsNeedUpgrade = false;
                Console.WriteLine("Settings needed upgrade, so saving. 1");
                Properties.Settings.Default.Save();
            }

            FormSplash.ShowSplash();

            RegistrationHandler.UpdateRegistrationFromKey(Properties.Settings.Default.RegistrationKey);

            // Any exception escaping the main form's message loop lands here and is shown with its
            // stack trace, after which Main returns and the process ends.
            try
            {
            Application.Run(new FormMain());
            }
            catch (Exception e)
            {
                string msg = "Sorry, Ramen needs to shut down because an exception occured! Press control-C to copy this message to the clipboard.\n\n";
                msg += "Message: " + e.Message + "\n";
                msg += "TargetSite: " + e.TargetSite + "\n";
                msg += "StackTrace: " + e.StackTrace + "\n";
                MessageBox.Show(msg, "Ramen", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
