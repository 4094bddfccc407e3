/*
 * Toggles a checkbox in an Aga tree and spreads the new state. Every descendant is set to match
 * the clicked node. Then each ancestor up to a node with no parent is checked only when all of its
 * direct children are checked. Values are read and written through the NodeCheckBox for each
 * TreeNodeAdv.
 */
using System;
using System.Linq;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

namespace VideoOS.ProcessingServer.Plugin.Admin.UI.TreeView
{
    /// <summary>
    /// This class tries to completely encapsulate the checkbox logic.
    /// Its responsibilities include:
    /// - toggling a node's checkbox 
    /// - including its immediate children checkbox logic
    /// - including all parent nodes' checkboxes logic
    /// </summary>
    internal sealed class CheckboxController : ICheckboxController
    {
        public void HandleCheckBoxChanged(NodeCheckBox nodeCheckBox, TreeNodeAdv treeNodeAdv)
        {
            if (nodeCheckBox == null)
            {
                throw new ArgumentNullException(nameof(nodeCheckBox));
            }

            if (treeNodeAdv == null)
            {
                throw new ArgumentNullException(nameof(treeNodeAdv));
            }

            // The cast assumes the stored value is a bool; a null value throws here.
            bool isChecked = (bool)nodeCheckBox.GetValue(treeNodeAdv);
            nodeCheckBox.SetValue(treeNodeAdv, !isChecked);

            // Descendants are set first, so the ancestor pass counts children that are already
            // updated.
            ToggleCheckboxOnChildrenNodes(treeNodeAdv, nodeCheckBox, !isChecked);
            ToggleCheckboxOnAncestorsNodes(treeNodeAdv.Parent, nodeCheckBox);
        }

        private void ToggleCheckboxOnAncestorsNodes(TreeNodeAdv parentNode, NodeCheckBox nodeCheckBox)
        {
            if (parentNode == null)
            {
                return;
            }

            var numberOfChildNodes = parentNode.Children.Count;
            var numberOfCheckedChildNodes =
                parentNode.Children.Count(childNode => (bool)nodeCheckBox.GetValue(childNode));

            // No children checked and only some checked both leave the parent unchecked; there is
            // no indeterminate state.
            if (numberOfCheckedChildNodes == 0)
            {
                nodeCheckBox.SetValue(parentNode, false);
            }
            else if (numberOfChildNodes != numberOfCheckedChildNodes)
            {
                nodeCheckBox.SetValue(parentNode, false);
            }
            else
            {
                nodeCheckBox.SetValue(parentNode, true);
            }

            // Walks upward one level per call and stops when Parent is null.
            ToggleCheckboxOnAncestorsNodes(parentNode.Parent, nodeCheckBox);
        }

        public void ToggleCheckboxOnChildrenNodes(TreeNodeAdv node, NodeCheckBox nodeCheckBox, bool wasChecked)
        {
            if (node.Children.Any())
            {
                foreach (var childNode in node.Children)
                {
                    // Depth-first: grandchildren are set before each child. The wasChecked
                    // parameter carries the new state, not the old one.
                    ToggleCheckboxOnChildrenNodes(childNode, nodeCheckBox, wasChecked);
                    nodeCheckBox.SetValue(childNode, wasChecked);
                }
            }
        }
    }
}
