namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    /// <summary>
    /// A result tile of the search results view: its data context, and Close, which the view calls when the tile leaves
    /// the layout.
    /// </summary>
    public interface ISearchResultContainerView
    {
        object DataContext { get; set; }

        void Close();
    }
}
