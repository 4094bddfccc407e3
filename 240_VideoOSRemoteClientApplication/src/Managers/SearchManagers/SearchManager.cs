/*
 * Holds one SearchObjectIndicationsEnum setting and raises ShowObjectIndicationsChanged only when
 * an assigned value differs from the current one.
 */
using System;

namespace VideoOS.RemoteClient.Application.Managers.SearchManagers
{
    public class SearchManager : ISearchManager
    {
        private SearchObjectIndicationsEnum _showObjectIndications;

        public SearchObjectIndicationsEnum ShowObjectIndications
        {
            get { return _showObjectIndications; }
            set
            {
                // Assigning the current value again does nothing, so listeners are not notified of
                // non-changes.
                if (_showObjectIndications != value)
                {
                    _showObjectIndications = value;
                    ShowObjectIndicationsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler ShowObjectIndicationsChanged;
    }
}
