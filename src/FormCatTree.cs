/*
 * Hosts two MultiTree controls, one for unknown items and one for categories, which share a single
 * context menu and one set of event handlers, and forwards their events to the controller. A drag
 * runs through shared fields: ItemDrag captures the selected nodes in pendingDragNodes, DragOver
 * asks the controller for the drop target and moves the highlight there, GiveFeedback reads
 * pendingDropValid for the cursor, and DragDrop clears the highlight and hands the drop to the
 * controller. Selection changes, double-clicks and menu actions also go to the controller.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Security.Cryptography;

namespace ramen
{
    public partial class FormCatTree : FormSubWindow
    {
        public FormCatTree(FormMain m, GuiInterface c)
            : base(m, c)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the tree's current selection into pendingDragNodes, because the drag data carries
        /// only the item under the mouse. The drag is started on the form, not on the tree, and
        /// DoDragDrop returns only after the drop or cancel.
        /// </summary>
        private void multiTree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            pendingDragNodes.Clear();

            foreach (TreeNode node in ((MultiTree.MultiTree)sender).SelectedNodes)
            {
                pendingDragNodes.Add(node);
            }

            Console.WriteLine("ItemDrag: {0} {1}", pendingDragNodes.Count, pendingDragNodes[0]);

            this.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        /// <summary>
        /// A double-click on a node takes the same path as the context menu's rename item; a
        /// double-click on empty space does nothing.
        /// </summary>
        private void multiTree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            MultiTree.MultiTree tv = (MultiTree.MultiTree)sender;
            TreeNode node = tv.GetNodeAt(e.X, e.Y);
            if (node != null)
            {
                controller.ExecContextMenuCatTreeItem(tv, CMItem_Rename);
                return;
            }
        }

        private void multiTree_DragDrop(object sender, DragEventArgs e)
        {
            // The highlight from the last DragOver is reset first, whether or not the data below
            // turns out to be a tree node.
            Option.SetItemColor(lastPendingDropNode, ITEMCOLORSCHEME.ITEMCOLORSCHEME_NORMAL);
            lastPendingDropNode = null;

            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
            {
                TreeNode nodeToMove = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");

                Point pt = ((MultiTree.MultiTree)sender).PointToClient(new Point(e.X, e.Y));
                TreeNode nodeAtPoint = ((MultiTree.MultiTree)sender).GetNodeAt(pt);
                
                Console.WriteLine("Microsoft says: {0} - {1} - {2}", nodeToMove, pendingDragNodes.Count, nodeAtPoint);
                
                // The controller gets the node under the pointer and the whole captured selection,
                // not only nodeToMove.
                controller.DoDragAndDrop((MultiTree.MultiTree)sender, nodeAtPoint, pendingDragNodes);
            }
        }
        
        private void multiTree_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Runs repeatedly while dragging. From the hovered node and the dragged list, the
        /// controller decides whether a drop is allowed and which node would receive it, which may
        /// differ from the hovered node.
        /// </summary>
        private void multiTree_DragOver(object sender, DragEventArgs e)
        {
            // lookahead at the target of drop
            Point pt = ((MultiTree.MultiTree)sender).PointToClient(new Point(e.X, e.Y));
            TreeNode nodeAtPoint = ((MultiTree.MultiTree)sender).GetNodeAt(pt);
            
            pendingDropValid = controller.GetPendingDropNode(nodeAtPoint, pendingDragNodes, out pendingDropNode);
            
            if (pendingDropValid)
            {
                 e.Effect = DragDropEffects.Move;
            } else
            {
                e.Effect = DragDropEffects.None;
            }
            
            if (pendingDropNode != null)
            {
                pendingDropNode.EnsureVisible();
            }
            
            // Colors change only when the target changes, so lastPendingDropNode is the node now
            // marked as pending; for example, moving from node A to node B resets A to normal and
            // marks B.
            if (pendingDropNode != lastPendingDropNode)
            {
                Option.SetItemColor(lastPendingDropNode, ITEMCOLORSCHEME.ITEMCOLORSCHEME_NORMAL);
                Option.SetItemColor(pendingDropNode, ITEMCOLORSCHEME.ITEMCOLORSCHEME_PENDINGDROP);
                
                lastPendingDropNode = pendingDropNode;
            }
        }

        /// <summary>
        /// For a Move effect, default cursors are turned off and the form's cursor follows
        /// pendingDropValid from the last DragOver; for any other effect, the default cursors come
        /// back.
        /// </summary>
        private void multiTree_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (e.Effect == DragDropEffects.Move)
            {
                e.UseDefaultCursors = false;
                if (pendingDropValid)
                {
                    this.Cursor = Cursors.Default;
                }
                else
                {
                    this.Cursor = Cursors.No;
                }
            }
            else
            {
                this.Cursor = Cursors.Default;
                e.UseDefaultCursors = true;
            }
        }

        private void multiTree_SelectionChanged(object sender, EventArgs e)
        {
            // While this flag is set, selection changes are not passed to the controller.
            if (AvoidSelectedIndexChangedInfiniteRecursionHack)
            {
                return;
            }

            MultiTree.MultiTree tv = (MultiTree.MultiTree)sender;
            
            controller.ExecCatTreeSelectionChanged(tv);
        }

        //****************************************************************************
        //
        // Context menu items in the Category Tree
        #region Context menu items: Category Tree

        private void contextMenuStripCatTree_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripItem tsi = e.ClickedItem;
            ContextMenuStrip cms = (ContextMenuStrip)sender;
            // SourceControl tells which of the two trees opened the shared menu.
            MultiTree.MultiTree tv = (MultiTree.MultiTree)cms.SourceControl;

            // The menu is closed before the controller carries out the clicked item.
            cms.Close();

            controller.ExecContextMenuCatTreeItem(tv, tsi);
        }

        private void contextMenuStripCatTree_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ContextMenuStrip cms = (ContextMenuStrip)sender;
            MultiTree.MultiTree tv = (MultiTree.MultiTree)cms.SourceControl;

            controller.OpenContextMenuCatTree(tv, cms);
        }

        #endregion

    }
}
