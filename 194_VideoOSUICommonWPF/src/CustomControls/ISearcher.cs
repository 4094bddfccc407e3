using System;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    /// <summary>
    /// Runs the searches of a <see cref="SearchBoxModel"/>: <see cref="Search"/> starts one and returns its
    /// id, and <see cref="SearchCompleted"/> reports its result under that id, on any thread.
    /// </summary>
    public interface ISearcher
    {
        event EventHandler<SearchResult> SearchCompleted;

        Guid Search(string searchText);
    }
}
