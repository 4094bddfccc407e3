using System;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// Event arguments for a change of the selected tree node.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The newly selected node.
        /// </summary>
        public TreeNodeBase NewValue;

        /// <summary>
        /// The previously selected node.
        /// </summary>
        public TreeNodeBase OldValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="newValue">The new node.</param>
        /// <param name="oldValue">The old node.</param>
        public SelectionChangedEventArgs(TreeNodeBase newValue, TreeNodeBase oldValue)
        {
            // NewValue is null when the selection is cleared, and OldValue is null when nothing
            // was selected before.
            NewValue = newValue;
            OldValue = oldValue;
        }
    }
}
