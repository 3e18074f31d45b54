// Stand-in for the MultiTree multi-select tree view library (not served by any registry here).
namespace MultiTree
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class MultiTree : TreeView
    {
        public delegate void SelectionChangedEventHandler(object sender, EventArgs e);
        public event SelectionChangedEventHandler SelectionChanged;

        private List<TreeNode> selectedNodes = new List<TreeNode>();
        public List<TreeNode> SelectedNodes
        {
            get { return selectedNodes; }
            set { selectedNodes = value ?? new List<TreeNode>(); if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty); }
        }
    }
}
