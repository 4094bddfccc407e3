/*
 * Stops users from checking or double-clicking EnableDisableTreeNode items whose Enabled is false.
 * Plain TreeNode items and enabled nodes still get the standard TreeView handling.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn.PlatformAddIn
{
    /// <summary>
    /// Tree view that ignores check changes and double-clicks on disabled nodes.
    /// </summary>
    public class EnableDisableTreeView : TreeView
    {
        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            var node = e.Node as EnableDisableTreeNode;
            if (node != null && !node.Enabled)
            {
                // Cancelling before the check lands keeps the node's checked state unchanged, so
                // AfterCheck is never raised for a disabled node.
                e.Cancel = true;
                return;
            }

            base.OnBeforeCheck(e);
        }
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            // HitTest finds the node under the cursor. A click on empty space gives a null node
            // and falls through to the base handler.
            var node = HitTest(e.Location).Node as EnableDisableTreeNode;
            if (node != null && !node.Enabled)
                return;

            base.OnMouseDoubleClick(e);
        }
    }
}
