namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    using VideoOS.RemoteClient.Application.Data.ToolbarItem;
    using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
    using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
    /// <summary>
    /// Toolbar item for selecting live streams
    /// </summary>
    internal class ToolBarItemSelectLiveStream : ContentHolderToolbarItemBase, IMenuToolBarItem
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appState">Context for the toolbar item</param>
        public ToolBarItemSelectLiveStream(IToolbarAppState appState)
            : base(appState)
        {
            // Has no icon and no theme subscription, so there is nothing to unsubscribe and no
            // Dispose override.
            OverflowNumericalValue = int.MinValue;
            Title = resources.Strings.ToolbarItemSelectLiveStreamTitle;
            Tooltip = resources.Strings.ToolbarItemSelectLiveStreamTooltip;

            if (appState.ContentHolder is IToolBarItemSelectLiveStreamProvider provider)
                provider.SelectLiveStreamSetToolBarItem(this);
        }

        /// <summary>
        /// Updates the subitems when they need to be updated
        /// </summary>
        public override void SubitemsRootShown()
        {
            base.SubitemsRootShown();

            // Stream subitems are rebuilt by the holder at each opening; a holder without the
            // interface leaves them unchanged.
            if (ToolbarAppState.ContentHolder is IToolBarItemSelectLiveStreamProvider provider)
                provider.SelectLiveStreamSubitemsRootShown();
        }
    }
}
