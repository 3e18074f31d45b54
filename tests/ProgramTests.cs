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
                Assert.Same(main.formAccountList.HostContainer, main.formCatTree.HostContainer.Parent);
                Assert.Equal(1, main.formAccountList.listAccounts.Items.Count);
                Assert.Equal("1 account", main.toolStripStatusLabel1.Text);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void ImportFillsAccountsNamesAndTree()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                Harness.Import(main, "checking.ofx", "creditcard.ofx");
                Assert.Equal(3, main.formAccountList.listAccounts.Items.Count);
                Assert.Equal("3 accounts", main.toolStripStatusLabel1.Text);
                Assert.True(main.formNameTable.nameTable.Items.Count > 10);
            }
            finally { Harness.Close(main); }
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
