// Stand-in for the MultiTree library (a TreeView in which several nodes can be selected); not
// served by any registry here. Only the members that the program calls.
namespace MultiTree
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public class MultiTree : TreeView
    {
        public delegate void SelectionChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised whenever the set of selected nodes changes, by a click or by code.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        private List<TreeNode> selectedNodes = new List<TreeNode>();
        private TreeNode lastClickedNode;
        private TreeNode pendingSingleSelect;

        /// <summary>
        /// The selected nodes; setting it replaces the selection.
        /// </summary>
        public List<TreeNode> SelectedNodes
        {
            get { return selectedNodes; }
            set { Select(value == null ? new List<TreeNode>() : new List<TreeNode>(value)); }
        }

        private void Select(List<TreeNode> nodes)
        {
            foreach (TreeNode node in selectedNodes)
            {
                if (!nodes.Contains(node)) PaintNode(node, false);
            }
            foreach (TreeNode node in nodes) PaintNode(node, true);
            selectedNodes = nodes;
            if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
        }

        private void PaintNode(TreeNode node, bool selected)
        {
            node.BackColor = selected ? SystemColors.Highlight : Color.Empty;
            node.ForeColor = selected ? SystemColors.HighlightText : Color.Empty;
        }

        // The TreeView's own single selection is not used.
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            e.Cancel = true;
            base.OnBeforeSelect(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            TreeNode node = GetNodeAt(e.X, e.Y);
            pendingSingleSelect = null;
            // A click on the expander or beside the label does not select.
            if (node != null && e.X >= node.Bounds.Left - (ImageList != null ? ImageList.ImageSize.Width + 3 : 0))
            {
                List<TreeNode> nodes = new List<TreeNode>(selectedNodes);
                if ((ModifierKeys & Keys.Shift) != 0 && lastClickedNode != null && lastClickedNode.TreeView == this)
                {
                    nodes = VisibleRun(lastClickedNode, node);
                }
                else if ((ModifierKeys & Keys.Control) != 0)
                {
                    if (!nodes.Remove(node)) nodes.Add(node);
                    lastClickedNode = node;
                }
                else if (selectedNodes.Contains(node))
                {
                    // A drag may start from the selection, so a plain click on a selected node
                    // keeps the others until the button is released without a drag.
                    pendingSingleSelect = node;
                    lastClickedNode = node;
                    nodes = null;
                }
                else
                {
                    nodes = new List<TreeNode> { node };
                    lastClickedNode = node;
                }
                if (nodes != null) Select(nodes);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (pendingSingleSelect != null && GetNodeAt(e.X, e.Y) == pendingSingleSelect)
            {
                Select(new List<TreeNode> { pendingSingleSelect });
            }
            pendingSingleSelect = null;
            base.OnMouseUp(e);
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            pendingSingleSelect = null;
            base.OnItemDrag(e);
        }

        private static List<TreeNode> VisibleRun(TreeNode from, TreeNode to)
        {
            if (from.Bounds.Top > to.Bounds.Top)
            {
                TreeNode swap = from;
                from = to;
                to = swap;
            }
            List<TreeNode> run = new List<TreeNode>();
            for (TreeNode node = from; node != null; node = node.NextVisibleNode)
            {
                run.Add(node);
                if (node == to) break;
            }
            return run;
        }
    }
}
