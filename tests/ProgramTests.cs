/*
 * Checks program start-up and settings from end to end, with each window test closing the main
 * window in a finally block so that a failed assertion never leaves it open. The start test
 * expects all five panels to be visible, the account list's container to hold the category tree's
 * container, and one account before any import. The import test expects three accounts after both
 * statements are read. The settings test deletes this assembly's saved user.config files, saves
 * some values, reloads them and then resets them. The last test passes a fixed key to the
 * registration check.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ramen.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void MainWindowStartsWithItsFivePanelsLinked()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                Assert.True(main.formAccountList.IsVisible);
                Assert.True(main.formCatTree.IsVisible);
                Assert.True(main.formNameTable.IsVisible);
                Assert.True(main.formRegister.IsVisible);
                Assert.True(main.formReport.IsVisible);
                // The category tree panel sits inside the account list's container, so the
                // container of one is the parent of the other's.
                Assert.Same(main.formAccountList.HostContainer, main.formCatTree.HostContainer.Parent);
                Assert.Equal(1, main.formAccountList.listAccounts.Items.Count);
                // The status text follows the account count and uses the singular for one: "1
                // account" here, "3 accounts" after the import.
                Assert.Equal("1 account", main.toolStripStatusLabel1.Text);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void ImportFillsAccountsNamesAndTree()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                Assert.Equal(3, main.formAccountList.listAccounts.Items.Count);
                Assert.Equal("3 accounts", main.toolStripStatusLabel1.Text);
                Assert.True(main.formNameTable.nameTable.Items.Count > 10);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void SavedSettingsAreReadBackAtTheNextStart()
        {
            // As at the first start: no saved settings yet.
            foreach (string file in System.IO.Directory.GetFiles(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "user.config", System.IO.SearchOption.AllDirectories))
            {
                // Only config files under a path containing the test assembly's name are deleted.
                if (file.Contains("ramen.Tests")) System.IO.File.Delete(file);
            }
            Properties.Settings settings = Properties.Settings.Default;
            // Reload after the deletion so the in-memory values start again from their defaults.
            settings.Reload();
            settings.RegisterColumns.Clear();
            settings.RegisterColumns.Add("Name");
            settings.RegisterColumns.Add("AmountString");
            settings.ReloadOnStartup = true;
            settings.Save();

            settings.Reload();
            // SampleProjectPath is never set here, so reading it back checks that its default
            // survives a save and a reload.
            Assert.Equal("Sample/ramen_sample.xml", settings.SampleProjectPath);
            Assert.Equal(new[] { "Name", "AmountString" }, settings.RegisterColumns.Cast<string>());
            Assert.True(settings.ReloadOnStartup);
            // Reset puts the defaults back so that the column list and ReloadOnStartup do not
            // carry into later tests.
            settings.Reset();
        }

        [Fact]
        public void RegistrationKeyLeavesTheProgramUnregistered()
        {
            Properties.Settings.Default.RegistrationKey = "ABCDEFGHIJKLMNOPQRSTUVWXYZ012345";
            Assert.False(RegistrationHandler.UpdateRegistrationFromKey(Properties.Settings.Default.RegistrationKey));
            Assert.False(RegistrationHandler.IsRegistered);
        }
    }
}
