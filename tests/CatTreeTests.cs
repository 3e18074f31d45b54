/*
 * Drives the main form through its controller to check the category trees: the Unknown tree on the
 * left and the categories tree on the right, kept in step with the project model, the register and
 * the name table. Each test starts a form with both accounts loaded and closes it in finally. Tree
 * nodes are found by their text through Node, and their model through Stn, which reads the
 * SimpleTreeNode held in the Tag. Menu stands in for the user by selecting nodes, answering the
 * dialog that the menu item raises and running the item.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ramen.Tests
{
    public class CatTreeTests
    {
        private const string Grocer = "GREENLEAF GROCERY #12";
        private const string Cafe = "SUNRISE CAFE";

        private static TreeNode Node(TreeView tree, string text)
        {
            // Returns the first node anywhere in the tree with that text and throws when no node
            // has it, so a missing node turns into a test failure.
            return Harness.All(tree.Nodes).First(tn => tn.Text == text);
        }

        private static SimpleTreeNode Stn(TreeNode tn)
        {
            return (SimpleTreeNode)tn.Tag;
        }

        /// <summary>
        /// Selects the nodes and runs a context menu item of FormCatTree, typing answer into its
        /// input box, or just confirming its dialog when answer is null.
        /// </summary>
        private static void Menu(FormMain main, MultiTree.MultiTree tree, string item, string answer, params TreeNode[] selected)
        {
            // The menu item acts on the tree's selection, so the selection is set first; an empty
            // selected array clears it.
            tree.SelectedNodes = selected.ToList();
            // Some items ask nothing (an empty category is deleted at once); the answer is then dropped.
            using (Harness.Answer(f =>
            {
                if (answer != null) f.Controls.OfType<TextBox>().First().Text = answer;
                return DialogResult.OK;
            }))
            {
                // The item runs inside the using block so the answer applies to the dialog it
                // raises.
                main.controller.ExecContextMenuCatTreeItem(tree, tree.ContextMenuStrip.Items[item]);
            }
        }

        [Fact]
        public void ImportPutsNamesUnderUnknownAndDefaultCategoriesRight()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                // Single fails unless the Unknown tree has exactly one root, and every imported
                // name sits under it, one node for each name table row.
                TreeNode unknown = main.formCatTree.multiTreeUnknown.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Unknown", unknown.Text);
                Assert.Equal(main.formNameTable.nameTable.Items.Count, unknown.Nodes.Count);
                Assert.Contains(unknown.Nodes.Cast<TreeNode>(), tn => tn.Text == Grocer && Stn(tn).NodeType == STN_NODETYPE.STN_NODE_UNFRIENDLYNAME);
                Assert.Equal(new[] { "Credits", "Expenses" }, main.formCatTree.multiTreeCategories.Nodes.Cast<TreeNode>().Select(tn => tn.Text));
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void NewRenameAndDeleteCategoriesFromTheContextMenu()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                FormCatTree form = main.formCatTree;
                MultiTree.MultiTree right = form.multiTreeCategories;
                // With nothing selected the new category goes to the root after the two defaults,
                // hence index 2. With Household selected, the next new category becomes its child.
                Menu(main, right, "CMItem_New", "Household");
                Assert.Equal("Household", right.Nodes[2].Text);
                Menu(main, right, "CMItem_New", "Food", Node(right, "Household"));
                Assert.Equal("Food", Node(right, "Household").Nodes[0].Text);
                main.controller.DoDragAndDrop(right, Node(right, "Food"), new List<TreeNode> { Node(form.multiTreeUnknown, Grocer) });

                Menu(main, right, "CMItem_Rename", "Groceries", Node(right, "Food"));
                // Renaming updates the model node as well, which is read here through the Tag of
                // Grocer's parent.
                Assert.Equal("Groceries", Stn(Node(right, Grocer).Parent).Text);

                // Coalescing keeps the category that holds the other selected one.
                Menu(main, right, "CMItem_Rename", "Home", Node(right, "Groceries"), Node(right, "Household"));
                // Household and Groceries both became Home and merged into the one that held the
                // other. That node stays under the tree root and now holds Grocer directly as its
                // only child.
                Assert.Equal("Home", Node(right, Grocer).Parent.Text);
                Assert.Same(main.controller.Project.PCatTree.Tree, main.controller.Project.PCatTree.GetParentNode(Stn(Node(right, "Home"))));
                Assert.Single(Node(right, "Home").Nodes);

                // Deleting asks only for confirmation, so no answer is typed.
                Menu(main, right, "CMItem_Delete", null, Node(right, "Home"));
                Assert.Equal(2, right.Nodes.Count);
                // The names of the deleted category go back under Unknown in both the view and the
                // model, and no deleted node stays selected.
                Assert.Equal("Unknown", Node(form.multiTreeUnknown, Grocer).Parent.Text);
                Assert.Same(main.controller.Project.PCatTree.UnknownNode, main.controller.Project.PCatTree.GetParentNode(Stn(Node(form.multiTreeUnknown, Grocer))));
                Assert.Empty(right.SelectedNodes);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void DropRules()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                GuiInterface c = main.controller;
                MultiTree.MultiTree left = main.formCatTree.multiTreeUnknown, right = main.formCatTree.multiTreeCategories;
                TreeNode expenses = Node(right, "Expenses"), credits = Node(right, "Credits"), unknown = Node(left, "Unknown");
                TreeNode grocer = Node(left, Grocer), cafe = Node(left, Cafe);
                Menu(main, right, "CMItem_New", "Food", expenses);
                TreeNode food = Node(right, "Food");
                TreeNode drop;

                // Onto a category, or onto a name, which means that name's category.
                c.Project.IsDirty = false;
                // IsDirty was cleared just before, so the later check shows that the drop itself
                // marks the project as changed.
                Assert.True(c.GetPendingDropNode(food, new List<TreeNode> { grocer }, out drop));
                Assert.Same(food, drop);
                c.DoDragAndDrop(right, food, new List<TreeNode> { grocer });
                Assert.Same(food, grocer.Parent);
                Assert.Same(Stn(food), c.Project.PCatTree.GetParentNode(Stn(grocer)));
                Assert.True(c.Project.IsDirty);
                // Grocer now sits under Food, so a drop onto Grocer resolves to Food.
                Assert.True(c.GetPendingDropNode(grocer, new List<TreeNode> { cafe }, out drop));
                Assert.Same(food, drop);

                // Refused: empty space, a category into itself or below itself, the Unknown category.
                Assert.False(c.GetPendingDropNode(null, new List<TreeNode> { cafe }, out drop));
                Assert.False(c.GetPendingDropNode(expenses, new List<TreeNode> { expenses }, out drop));
                // Expenses would land in Grocer's category Food, which lies inside Expenses, so
                // the whole drop is refused and drop comes back null.
                Assert.False(c.GetPendingDropNode(grocer, new List<TreeNode> { cafe, expenses }, out drop));
                Assert.Null(drop);
                // The Unknown root itself can't be dragged.
                Assert.False(c.GetPendingDropNode(credits, new List<TreeNode> { unknown }, out drop));
                // A drop that GetPendingDropNode refuses also does nothing here: Expenses stays a
                // root of the right tree.
                c.DoDragAndDrop(right, food, new List<TreeNode> { expenses });
                Assert.Same(right, expenses.TreeView);
                Assert.Null(expenses.Parent);

                // A category moves with its contents, here into the Unknown tree.
                c.DoDragAndDrop(left, unknown, new List<TreeNode> { food });
                // Food carries Grocer along with it, and the Expenses model node is left empty.
                Assert.Same(unknown, food.Parent);
                Assert.Same(food, grocer.Parent);
                Assert.Empty(Stn(expenses).Nodes);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void MovesStayAfterSavingAndReopening()
        {
            FormMain main = Harness.StartWithBothAccounts();
            // GetTempFileName creates the file, so the finally block deletes it whether or not the
            // test passes.
            string file = Path.GetTempFileName();
            try
            {
                MultiTree.MultiTree right = main.formCatTree.multiTreeCategories;
                Menu(main, right, "CMItem_New", "Food", Node(right, "Expenses"));
                main.controller.DoDragAndDrop(right, Node(right, "Food"), new List<TreeNode> { Node(main.formCatTree.multiTreeUnknown, Grocer) });
                main.controller.DoDragAndDrop(right, Node(right, "Credits"), new List<TreeNode> { Node(main.formCatTree.multiTreeUnknown, Cafe) });

                Project project = main.controller.Project;
                project.XmlFilename = file;
                project.WriteToXML();
                // Clear followed by ViewRefreshAll must empty the right tree, so the later checks
                // can only pass on what ReadFromXML loaded.
                project.Clear();
                main.controller.ViewRefreshAll();
                Assert.Empty(right.Nodes);
                project.XmlFilename = file;
                project.ReadFromXML();
                main.controller.ViewRefreshAll();

                Assert.Equal("Food", Node(right, Grocer).Parent.Text);
                Assert.Equal("Expenses", Node(right, "Food").Parent.Text);
                Assert.Equal("Credits", Node(right, Cafe).Parent.Text);
                // Grocer left the Unknown tree for good, so it isn't loaded there a second time.
                Assert.DoesNotContain(Harness.All(main.formCatTree.multiTreeUnknown.Nodes), tn => tn.Text == Grocer);
            }
            finally
            {
                Harness.Close(main);
                File.Delete(file);
            }
        }

        [Fact]
        public void ChangeFriendlyNameRenamesTreeRegisterAndNameTable()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                MultiTree.MultiTree left = main.formCatTree.multiTreeUnknown;
                TreeNode grocer = Node(left, Grocer);
                ColorPair color = Stn(grocer).ColorInfo;
                // Renaming a name node gives it a friendly name instead of creating a category.
                Menu(main, left, "CMItem_Rename", "Greenleaf", grocer);

                // The same TreeNode object is kept and now shows the friendly text, with its
                // colour unchanged.
                Assert.Same(grocer, Node(left, "Greenleaf"));
                Assert.Equal(STN_NODETYPE.STN_NODE_FRIENDLYNAME, Stn(grocer).NodeType);
                Assert.Equal(color, Stn(grocer).ColorInfo);
                Assert.Contains(main.formRegister.listRegister.Items.Cast<ListViewItem>(), lvi => lvi.SubItems["Name"].Text == "Greenleaf");
                Assert.DoesNotContain(main.formRegister.listRegister.Items.Cast<ListViewItem>(), lvi => lvi.SubItems["Name"].Text == Grocer);
                // Name table rows keep the original name in their first column and show the
                // friendly name in column 1.
                Assert.Equal("Greenleaf", main.formNameTable.nameTable.Items.Cast<ListViewItem>().Single(lvi => lvi.Text == Grocer).SubItems[1].Text);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void FriendlyNodesMergeAndSplitAsNamesShareThem()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                MultiTree.MultiTree left = main.formCatTree.multiTreeUnknown;
                TreeNode unknown = Node(left, "Unknown");
                // count is the number of nodes under Unknown before any renaming.
                int count = unknown.Nodes.Count;
                Menu(main, left, "CMItem_Rename", "Food", Node(left, Grocer));
                TreeNode food = Node(left, "Food");
                Menu(main, left, "CMItem_Rename", "Food", Node(left, Cafe));
                // Giving Cafe the friendly name that Grocer already has merges Cafe into the
                // existing node, so Unknown has one node fewer. No selected node is left detached
                // from its view.
                Assert.Equal(count - 1, unknown.Nodes.Count);
                Assert.Same(food, Node(left, "Food"));
                Assert.DoesNotContain(left.SelectedNodes, tn => tn.TreeView == null);

                // Back to the unfriendly name while another name still shares the friendly node:
                // a node beside it in its colour; the last name turns the node back in place.
                ListView names = main.formNameTable.nameTable;
                names.Items.Cast<ListViewItem>().Single(lvi => lvi.Text == Grocer).Selected = true;
                // Any dialog the reset raises is answered OK.
                Harness.Answer(f => DialogResult.OK);
                main.controller.ExecContextMenuNameTableItem(names.ContextMenuStrip.Items["NameTableCM_Reset"]);
                // Grocer gets its own node back beside Food, in Food's colour, which restores the
                // count.
                Assert.Equal(count, unknown.Nodes.Count);
                Assert.Equal(Stn(food).ColorInfo, Stn(Node(left, Grocer)).ColorInfo);
                // With only Cafe left on the friendly node, answering #reset# turns that same node
                // back into Cafe's unfriendly name node.
                Menu(main, left, "CMItem_Rename", "#reset#", food);
                Assert.Same(food, Node(left, Cafe));
                Assert.Equal(STN_NODETYPE.STN_NODE_UNFRIENDLYNAME, Stn(food).NodeType);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void EditColorRecoloursTreeRegisterAndNameTable()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                MultiTree.MultiTree left = main.formCatTree.multiTreeUnknown;
                TreeNode grocer = Node(left, Grocer);
                // The old icon index is kept to show that recolouring swaps the image, not just
                // the stored colour.
                int oldIcon = grocer.ImageIndex;
                left.SelectedNodes = new List<TreeNode> { grocer };
                // The dialog is cast to Color2Dialog and left in simple mode, so only Color2 is
                // set and ColorPair(Color.Green) is the expected result.
                Harness.Answer(f =>
                {
                    ((global::Utility.Color2Dialog)f).Color2 = Color.Green;
                    return DialogResult.OK;
                });
                main.controller.ExecContextMenuCatTreeItem(left, left.ContextMenuStrip.Items["CMItem_Recolor"]);

                Assert.Equal(new ColorPair(Color.Green), Stn(grocer).ColorInfo);
                Assert.NotEqual(oldIcon, grocer.ImageIndex);
                // Every register row for Grocer's transactions, and Grocer's name table row, must
                // use the node's new icon index.
                Assert.All(main.formRegister.listRegister.Items.Cast<ListViewItem>().Where(lvi => ((Transaction)lvi.Tag).Name == Grocer), lvi => Assert.Equal(grocer.ImageIndex, lvi.ImageIndex));
                Assert.Equal(grocer.ImageIndex, main.formNameTable.nameTable.Items.Cast<ListViewItem>().Single(lvi => lvi.Text == Grocer).ImageIndex);
            }
            finally { Harness.Close(main); }
        }

        [Fact]
        public void SelectionFollowsBetweenTreeRegisterAndNameTable()
        {
            FormMain main = Harness.StartWithBothAccounts();
            try
            {
                MultiTree.MultiTree left = main.formCatTree.multiTreeUnknown;
                ListView register = main.formRegister.listRegister, names = main.formNameTable.nameTable;
                // Selecting two name nodes selects their rows in the name table. The texts are
                // sorted because selection order isn't fixed, and the register selects only those
                // names' transactions.
                left.SelectedNodes = new List<TreeNode> { Node(left, Grocer), Node(left, Cafe) };
                Assert.Equal(new[] { Grocer, Cafe }, names.SelectedItems.Cast<ListViewItem>().Select(lvi => lvi.Text).OrderBy(s => s));
                Assert.NotEmpty(register.SelectedItems);
                Assert.All(register.SelectedItems.Cast<ListViewItem>(), lvi => Assert.Contains(((Transaction)lvi.Tag).Name, new[] { Grocer, Cafe }));

                // Selecting a name table row drives the tree and the register the other way;
                // clearing first leaves Cafe as the only selected row.
                names.SelectedIndices.Clear();
                names.Items.Cast<ListViewItem>().Single(lvi => lvi.Text == Cafe).Selected = true;
                Assert.Equal(new[] { Node(left, Cafe) }, left.SelectedNodes);
                Assert.All(register.SelectedItems.Cast<ListViewItem>(), lvi => Assert.Equal(Cafe, ((Transaction)lvi.Tag).Name));
            }
            finally { Harness.Close(main); }
        }
    }
}
