using System.Collections.Generic;
using System.Windows.Forms;

namespace ramen
{
    class CatTreeController
    {
        internal ColorIconOrganizer colorIconOrganizer = new ColorIconOrganizer();
        private CatTree catTree;
        internal void LinkGuiInterface(CatTree catTree, MultiTree.MultiTree unknown, MultiTree.MultiTree categories) { this.catTree = catTree; }
        internal void SynchronizeGuiTreeFromSimpleTree(TREE_ALPHABETIZATION_MODE mode) { }
        internal static bool STNIsName(SimpleTreeNode stn) { return false; }
        internal static bool STNIsCategory(SimpleTreeNode stn) { return false; }
        internal SimpleTreeNode GetSTN(string displayName, STN_NODETYPE type) { return catTree.Find(displayName, type); }
        internal List<TreeNode> GetSelectedGuiNodes(MultiTree.MultiTree mt, ref List<TreeNode> friendly) { return new List<TreeNode>(); }
        internal void SelectGuiNodes(List<SimpleTreeNode> stns, bool ensureVisible) { }
        internal bool GetPendingDropNode(TreeNode dest, List<TreeNode> sources, out TreeNode dropNode) { dropNode = null; return false; }
        internal void DoDragAndDrop(MultiTree.MultiTree tree, TreeNode hovered, List<TreeNode> dragged) { }
        internal void CreateNewSubcategory(MultiTree.MultiTree tree, TreeNode parent, string name) { }
        internal void RenameCategory(MultiTree.MultiTree tree, string name) { }
        internal void DeleteSelectedNodesOfGuiTree(MultiTree.MultiTree tree) { }
        internal void RenameViaUnfriendly(string unfriendly, string newFriendly, string oldFriendly, NameTable nameTable) { }
    }
}
