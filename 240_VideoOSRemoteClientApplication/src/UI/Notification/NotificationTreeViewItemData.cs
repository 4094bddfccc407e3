namespace VideoOS.RemoteClient.Application.UI.Notification
{
    /// <summary>
    /// Used for the notification tree
    /// </summary>
    internal class NotificationTreeViewItemData : VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData
    {
        /// <summary>
        /// Tooltip for the node.
        /// </summary>
        private string _toolTip;
        /// <summary>
        /// The text shown when hovering a tree node; AddNode fills it with the connected or not
        /// connected wording, so it follows the server's HasConfiguration at build time.
        /// </summary>
        public string ToolTip
        {
            get
            {
                return _toolTip;
            }
            set
            {
                // Plain field setter with no change notification, so a value set after the node is
                // displayed may not reach a bound tooltip.
                _toolTip = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="identifier">The data object that is related to this item</param>
        /// <param name="header">The text that will appear as header, e.g. in a TreeView</param>
        /// <param name="hasPossibleSubItems">Used to determine if expand image will show on this item</param>
        /// <param name="parent">Parent item in TreeView</param>
        internal NotificationTreeViewItemData(object identifier, object header, bool hasPossibleSubItems, VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData parent)
            : base(identifier, header, hasPossibleSubItems, parent, null)
        {
        }
    }
}
