/*
 * Drives the LPR event list by forwarding search start, clear and incoming result batches to an
 * LPREventObservableCache and exposing its observable collection for binding. Each call refreshes
 * the displayed items right after changing the cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels
{
    public class LPREventListViewModel : BaseViewModel
    {
        private LPREventObservableCache _eventCache;

        public LPREventListViewModel()
        {
            _eventCache = new LPREventObservableCache();
        }

        public void StartSearch(SearchInfo searchInfo)
        {
            _eventCache.StartSession(searchInfo);
            _eventCache.UpdateObservableItems();
        }

        public void ClearSearch()
        {
            // A null session makes UpdateObservableItems empty the displayed collection.
            _eventCache.StartSession(null);
            _eventCache.UpdateObservableItems();
        }

        public void UpdateSearchLines(Guid id, ICollection<EventLine> lines, Guid siteId, ServerCommunication serverCommunication)
        {
            // Lines are wrapped without analytics event or plate info; the cache drops the batch
            // if its id is not the current search's.
            _eventCache.UpdateRange(lines.Select(x => new LPREventLineViewModel(x, siteId, serverCommunication)).ToList(), id);
            _eventCache.UpdateObservableItems();
        }

        public ObservableCollection<LPREventLineViewModel> LPREventLines
        {
            get { return _eventCache.ObservableItems; }
        }
    }
}
