/*
 * Checks how the main form docks its five panels by comparing their client rectangles in screen
 * coordinates. One test checks where the panels sit relative to each other and how big their hosts
 * are as fractions of the main form. The other clicks each View menu item twice. The first click
 * must hide exactly one panel and give its room to the others; the second must put every rectangle
 * back exactly.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DockDotNET;
using Xunit;

namespace ramen.Tests
{
    public class DockingTests
    {
        /// <summary>
        /// Screen coordinates let panels in different host containers be compared directly.
        /// </summary>
        private static Rectangle Box(Control c)
        {
            return c.RectangleToScreen(c.ClientRectangle);
        }

        [Fact]
        public void ConstructorLaysOutTheFivePanels()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                Rectangle accounts = Box(main.formAccountList), names = Box(main.formNameTable), tree = Box(main.formCatTree);
                Rectangle register = Box(main.formRegister), report = Box(main.formReport);
                // The left column stacks account list, name table and category tree with one left
                // edge. The report sits right of the accounts, above the register and aligned with
                // it.
                Assert.True(accounts.Bottom < names.Top && names.Bottom < tree.Top && accounts.Left == tree.Left);
                Assert.True(accounts.Right < report.Left && report.Left == register.Left && report.Bottom < register.Top);
                // The casts truncate, so on a form 1001 pixels wide the account host is expected
                // to be 350.
                Assert.Equal((int)(0.35 * main.Width), main.formAccountList.HostContainer.Width);
                Assert.Equal((int)(0.5 * main.Height), main.formCatTree.HostContainer.Height);
                Assert.Equal((int)(0.25 * main.Height), main.formNameTable.HostContainer.Height);
                Assert.Equal((int)(0.3 * main.Height), main.formRegister.HostContainer.Height);
            }
            finally { Harness.Close(main); }
        }

        /// <summary>
        /// Each View item hides its panel, and the other panels gain at least its area; clicking it
        /// again puts every panel back where it was.
        /// </summary>
        [Fact]
        public void ViewMenuHidesAPanelAndGivesItsRoomToTheOthers()
        {
            FormMain main = Harness.StartProgram();
            try
            {
                DockWindow[] panels = { main.formAccountList, main.formNameTable, main.formCatTree, main.formRegister, main.formReport };
                ToolStripMenuItem view = main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "View");
                foreach (ToolStripMenuItem item in view.DropDownItems.OfType<ToolStripMenuItem>())
                {
                    Rectangle[] before = panels.Select(Box).ToArray();
                    item.PerformClick();
                    // Single also fails if the click hid no panel or more than one.
                    DockWindow hidden = panels.Single(p => !p.IsVisible);
                    Assert.False(hidden.Visible);
                    int area = panels.Where(p => p.IsVisible).Sum(p => p.Width * p.Height);
                    // The total from before still counts the hidden panel, so the visible panels
                    // must have taken over at least its area.
                    Assert.True(area >= before.Sum(r => r.Width * r.Height));
                    item.PerformClick();
                    Assert.True(hidden.IsVisible);
                    Assert.Equal(before, panels.Select(Box).ToArray());
                }
            }
            finally { Harness.Close(main); }
        }
    }
}
