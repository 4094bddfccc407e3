/*
 * Searches camera groups by name in the background. Search returns a new id at once and does the
 * work on a thread-pool task. The task reads every camera group from the data provider, keeps
 * those whose name contains the search text ignoring case, and raises SearchCompleted with the
 * same id, so a caller can match each result to its request.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.UI.Common.WPF.CustomControls;

namespace VideoOS.UI.Common.WPF.Dashboard.List
{
    /// <summary>
    /// Finds the camera groups whose name holds the search text (any case), among all groups the data provider lists.
    /// </summary>
    public class CameraGroupSearcher : ISearcher
    {
        private readonly IDashboardDataProviderCommon _dataProvider;

        public CameraGroupSearcher(IDashboardDataProviderCommon dataProvider)
        {
            _dataProvider = dataProvider;
        }

        public event EventHandler<SearchResult> SearchCompleted;

        public Guid Search(string searchText)
        {
            var searchId = Guid.NewGuid();
            Task.Run(() =>
            {
                // Null search text becomes the empty string, which every name contains, so all
                // named groups match. Groups with a null name are always skipped, and a null Id
                // gives a null item Id.
                var items = _dataProvider.GetCameraGroups(null)
                    .Where(g => g.Name != null && g.Name.IndexOf(searchText ?? string.Empty, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    .Select(g => new SearchItem { Id = g.Id?.ToString(), Name = g.Name, Path = g.Path })
                    .ToList();
                // The event is raised on the pool thread, not the caller's, so a handler that
                // touches the UI must marshal to it.
                SearchCompleted?.Invoke(this, new SearchResult(searchId, items));
            });
            return searchId;
        }
    }
}
