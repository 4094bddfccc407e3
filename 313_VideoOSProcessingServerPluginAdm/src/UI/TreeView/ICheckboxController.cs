using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

namespace VideoOS.ProcessingServer.Plugin.Admin.UI.TreeView
{
    /// <summary>
    /// Encapsulates the logic for 
    /// -checkbox toggling
    /// -including immediate children checkbox logic
    /// -including all parent nodes' checkboxes logic
    /// </summary>
    internal interface ICheckboxController
    {
        /// <summary>
        /// Toggles the node and brings its descendants and ancestors into line.
        /// </summary>
        void HandleCheckBoxChanged(NodeCheckBox nodeCheckBox, TreeNodeAdv treeNodeAdv);

        /// <summary>
        /// Sets every descendant of the node, not the node itself, to the given state.
        /// </summary>
        void ToggleCheckboxOnChildrenNodes(TreeNodeAdv node, NodeCheckBox nodeCheckBox, bool isChecked);
    }
}
