using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ramen
{
    /// <summary>
    /// Keeps the two GUI trees (Unknown on the left, the categories on the right) in step with the
    /// project's CatTree, and makes every edit of the tree in both. Each TreeNode's Tag is its
    /// SimpleTreeNode.
    /// </summary>
    class CatTreeController
    {
        internal ColorIconOrganizer colorIconOrganizer = new ColorIconOrganizer();
        private CatTree catTree;
        private MultiTree.MultiTree treeUnknown;
        private MultiTree.MultiTree treeCategories;
        private TREE_ALPHABETIZATION_MODE mode;

        internal void LinkGuiInterface(CatTree catTree, MultiTree.MultiTree unknown, MultiTree.MultiTree categories)
        {
            this.catTree = catTree;
            treeUnknown = unknown;
            treeCategories = categories;
        }

        internal static bool STNIsName(SimpleTreeNode stn)
        {
            return stn.NodeType == STN_NODETYPE.STN_NODE_FRIENDLYNAME || stn.NodeType == STN_NODETYPE.STN_NODE_UNFRIENDLYNAME;
        }

        internal static bool STNIsCategory(SimpleTreeNode stn)
        {
            return stn.NodeType == STN_NODETYPE.STN_NODE_CATEGORY;
        }

        internal SimpleTreeNode GetSTN(string displayName, STN_NODETYPE type)
        {
            return catTree.Find(displayName, type);
        }

        #region Building and ordering the GUI trees

        /// <summary>
        /// Rebuilds both GUI trees, categories expanded; the old selection is dropped.
        /// </summary>
        internal void SynchronizeGuiTreeFromSimpleTree(TREE_ALPHABETIZATION_MODE mode)
        {
            this.mode = mode;
            Rebuild(treeUnknown, catTree.TreeUnknown);
            Rebuild(treeCategories, catTree.Tree);
        }

        private void Rebuild(MultiTree.MultiTree mt, SimpleTreeNode root)
        {
            mt.BeginUpdate();
            if (mt.SelectedNodes.Count > 0) mt.SelectedNodes = null;
            mt.Nodes.Clear();
            AddGuiNodes(mt.Nodes, root);
            mt.ExpandAll();
            mt.EndUpdate();
        }

        private void AddGuiNodes(TreeNodeCollection nodes, SimpleTreeNode parent)
        {
            List<SimpleTreeNode> children = new List<SimpleTreeNode>(parent.Nodes);
            children.Sort(Compare);
            foreach (SimpleTreeNode stn in children)
            {
                nodes.Add(MakeGuiNode(stn));
            }
        }

        private TreeNode MakeGuiNode(SimpleTreeNode stn)
        {
            TreeNode tn = new TreeNode(stn.Text);
            tn.Tag = stn;
            tn.ImageIndex = tn.SelectedImageIndex = colorIconOrganizer.GetIndex(stn.ColorInfo);
            AddGuiNodes(tn.Nodes, stn);
            return tn;
        }

        /// <summary>
        /// The order of siblings: by kind as the mode says (categories first, mixed, or names
        /// first), then by text.
        /// </summary>
        private int Compare(SimpleTreeNode a, SimpleTreeNode b)
        {
            int diff = STNIsName(a).CompareTo(STNIsName(b));
            if (mode == TREE_ALPHABETIZATION_MODE.StrictlyAphabetical) diff = 0;
            else if (mode == TREE_ALPHABETIZATION_MODE.CategoriesAfterNames) diff = -diff;
            return diff != 0 ? diff : a.Text.CompareTo(b.Text);
        }

        /// <summary>
        /// Takes the node out of wherever it is and inserts it into nodes at its sorted place.
        /// </summary>
        private void Place(TreeNode tn, TreeNodeCollection nodes)
        {
            tn.Remove();
            int i = 0;
            while (i < nodes.Count && Compare((SimpleTreeNode)nodes[i].Tag, (SimpleTreeNode)tn.Tag) < 0) i++;
            nodes.Insert(i, tn);
        }

        private static TreeNodeCollection Siblings(TreeNode tn)
        {
            return tn.Parent == null ? tn.TreeView.Nodes : tn.Parent.Nodes;
        }

        /// <summary>
        /// Moves a node under the category parent, in CatTree and in the GUI.
        /// </summary>
        private void Move(TreeNode tn, TreeNode parent)
        {
            catTree.DeleteNode((SimpleTreeNode)tn.Tag);
            ((SimpleTreeNode)parent.Tag).Nodes.Add((SimpleTreeNode)tn.Tag);
            Place(tn, parent.Nodes);
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode tn in nodes)
            {
                yield return tn;
                foreach (TreeNode sub in All(tn.Nodes)) yield return sub;
            }
        }

        private TreeNode FindGui(SimpleTreeNode stn)
        {
            return All(treeUnknown.Nodes).Concat(All(treeCategories.Nodes)).FirstOrDefault(tn => tn.Tag == stn);
        }

        private static bool IsWithin(TreeNode tn, TreeNode ancestor)
        {
            for (; tn != null; tn = tn.Parent)
            {
                if (tn == ancestor) return true;
            }
            return false;
        }

        /// <summary>
        /// Drops from each tree's selection the nodes that an edit removed or moved to the other tree.
        /// </summary>
        private void PruneSelections()
        {
            foreach (MultiTree.MultiTree mt in new MultiTree.MultiTree[] { treeUnknown, treeCategories })
            {
                if (mt.SelectedNodes.Exists(tn => tn.TreeView != mt)) mt.SelectedNodes = mt.SelectedNodes.FindAll(tn => tn.TreeView == mt);
            }
        }

        #endregion

        #region Selection

        /// <summary>
        /// Returns the selected unfriendly name nodes of mt; friendly gets its selected friendly ones.
        /// </summary>
        internal List<TreeNode> GetSelectedGuiNodes(MultiTree.MultiTree mt, ref List<TreeNode> friendly)
        {
            friendly = mt.SelectedNodes.FindAll(tn => ((SimpleTreeNode)tn.Tag).NodeType == STN_NODETYPE.STN_NODE_FRIENDLYNAME);
            return mt.SelectedNodes.FindAll(tn => ((SimpleTreeNode)tn.Tag).NodeType == STN_NODETYPE.STN_NODE_UNFRIENDLYNAME);
        }

        internal void SelectGuiNodes(List<SimpleTreeNode> stns, bool ensureVisible)
        {
            foreach (MultiTree.MultiTree mt in new MultiTree.MultiTree[] { treeUnknown, treeCategories })
            {
                List<TreeNode> nodes = All(mt.Nodes).Where(tn => stns.Contains((SimpleTreeNode)tn.Tag)).ToList();
                mt.SelectedNodes = nodes;
                if (ensureVisible && nodes.Count > 0) nodes[0].EnsureVisible();
            }
        }

        #endregion

        #region Edits

        /// <summary>
        /// The drop goes into dest, or into dest's category when dest is a name. It is refused over
        /// empty space, for the Unknown category, and for a category into itself or below itself;
        /// dropNode is then null.
        /// </summary>
        internal bool GetPendingDropNode(TreeNode dest, List<TreeNode> sources, out TreeNode dropNode)
        {
            dropNode = (dest != null && STNIsName((SimpleTreeNode)dest.Tag)) ? dest.Parent : dest;
            foreach (TreeNode tn in sources)
            {
                if (dropNode == null || tn.Tag == catTree.UnknownNode || (STNIsCategory((SimpleTreeNode)tn.Tag) && IsWithin(dropNode, tn)))
                {
                    dropNode = null;
                    break;
                }
            }
            return dropNode != null;
        }

        internal void DoDragAndDrop(MultiTree.MultiTree tree, TreeNode hovered, List<TreeNode> dragged)
        {
            TreeNode dropNode;
            if (GetPendingDropNode(hovered, dragged, out dropNode))
            {
                foreach (TreeNode tn in dragged) Move(tn, dropNode);
                dropNode.Expand();
                PruneSelections();
            }
        }

        /// <summary>
        /// A null parent makes a top-level category in the categories tree, the only one saved.
        /// </summary>
        internal void CreateNewSubcategory(MultiTree.MultiTree tree, TreeNode parent, string name)
        {
            SimpleTreeNode stn = new SimpleTreeNode(name, STN_NODETYPE.STN_NODE_CATEGORY, ColorPair.GenerateRandom());
            (parent == null ? catTree.Tree : (SimpleTreeNode)parent.Tag).Nodes.Add(stn);
            TreeNode tn = MakeGuiNode(stn);
            Place(tn, parent == null ? treeCategories.Nodes : parent.Nodes);
            tn.EnsureVisible();
            catTree.IsDirty = true;
        }

        /// <summary>
        /// Several selected categories are coalesced: the one not below any other selected keeps
        /// its place and colour and takes in the contents of the others, which are deleted.
        /// </summary>
        internal void RenameCategory(MultiTree.MultiTree tree, string name)
        {
            List<TreeNode> selected = tree.SelectedNodes;
            TreeNode keep = selected.Find(tn => !selected.Exists(other => other != tn && IsWithin(tn, other)));
            foreach (TreeNode other in selected)
            {
                if (other == keep) continue;
                foreach (TreeNode child in other.Nodes.Cast<TreeNode>().ToList()) Move(child, keep);
                catTree.DeleteNode((SimpleTreeNode)other.Tag);
                other.Remove();
            }
            keep.Text = ((SimpleTreeNode)keep.Tag).Text = name;
            Place(keep, Siblings(keep));
            catTree.IsDirty = true;
            PruneSelections();
        }

        /// <summary>
        /// Deletes the selected categories (never Unknown) with their subcategories; every name
        /// below them goes back to Unknown.
        /// </summary>
        internal void DeleteSelectedNodesOfGuiTree(MultiTree.MultiTree tree)
        {
            TreeNode unknown = FindGui(catTree.UnknownNode);
            foreach (TreeNode tn in tree.SelectedNodes)
            {
                if (!STNIsCategory((SimpleTreeNode)tn.Tag) || tn == unknown) continue;
                foreach (TreeNode name in All(tn.Nodes).Where(n => STNIsName((SimpleTreeNode)n.Tag)).ToList()) Move(name, unknown);
                catTree.DeleteNode((SimpleTreeNode)tn.Tag);
                tn.Remove();
            }
            unknown.Expand();
            PruneSelections();
        }

        /// <summary>
        /// Called after the name table took the new friendly name. The name's node turns into the
        /// node of its new display name in place, keeping its colour; if that node exists already
        /// the old one is dropped, and if other names still share the old friendly node a new node
        /// is made beside it.
        /// </summary>
        internal void RenameViaUnfriendly(string unfriendly, string newFriendly, string oldFriendly, NameTable nameTable)
        {
            SimpleTreeNode old = oldFriendly == "" ? GetSTN(unfriendly, STN_NODETYPE.STN_NODE_UNFRIENDLYNAME) : GetSTN(oldFriendly, STN_NODETYPE.STN_NODE_FRIENDLYNAME);
            string text = newFriendly == "" ? unfriendly : newFriendly;
            STN_NODETYPE type = newFriendly == "" ? STN_NODETYPE.STN_NODE_UNFRIENDLYNAME : STN_NODETYPE.STN_NODE_FRIENDLYNAME;
            SimpleTreeNode target = GetSTN(text, type);
            if (target == old) return;

            bool oldStillUsed = oldFriendly != "" && nameTable.GetUnfriendlyNames(oldFriendly).Count > 0;
            TreeNode oldGui = FindGui(old);
            if (target == null && oldStillUsed)
            {
                target = new SimpleTreeNode(text, type, old.ColorInfo);
                catTree.GetParentNode(old).Nodes.Add(target);
                Place(MakeGuiNode(target), oldGui.Parent.Nodes);
            }
            else if (target == null)
            {
                old.Text = oldGui.Text = text;
                old.NodeType = type;
                Place(oldGui, Siblings(oldGui));
            }
            else if (!oldStillUsed)
            {
                catTree.DeleteNode(old);
                oldGui.Remove();
            }
            catTree.IsDirty = true;
            PruneSelections();
        }

        #endregion
    }
}
