/*
 * Keeps one search index over all categories and hands search sessions to their observers.
 * BuildIndexAsync asks each category provider's categories for an index in turn. It gives each
 * index a consecutive range of item ids, then builds keywords over all items in that same order.
 * The new indexes and keywords replace the old ones under a lock on _sessions, and every
 * registered observer receives a fresh SearchSession. Sessions registered before the first build
 * get their first session only when that build finishes. InitializeAsync hooks the rebuild to each
 * category provider's ConfigurationChanged; keyword providers are not hooked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Components.Search
{
    /// <summary>
    /// The client's search over its configuration (views, cameras): sessions are handed to their observers.
    /// </summary>
    public interface ISearchManager
    {
        Task InitializeAsync();
        object StartSearchSession(IObserver<ISearchSession> observer, SessionOptions options);
        void EndSearchSession(object searchSession);
    }

    /// <summary>
    /// Indexes the categories of the category providers and the keywords that the keyword providers give their
    /// items, again each time a provider's configuration changes. Every observer gets a new session over each new
    /// index through OnNext.
    /// </summary>
    public class SearchManager : ISearchManager
    {
        private readonly ISearchCategoryProvider[] _categoryProviders;
        private readonly ISearchKeywordProvider[] _keywordProviders;
        private readonly Func<IServerConfiguration> _serverConfiguration;
        private readonly List<Tuple<IObserver<ISearchSession>, SessionOptions>> _sessions = new List<Tuple<IObserver<ISearchSession>, SessionOptions>>();
        private Dictionary<Category, CategoryIndex> _indexes;
        private Keyword[] _keywords;

        public SearchManager(IEnumerable<ISearchCategoryProvider> categoryProviders, IEnumerable<ISearchKeywordProvider> keywordProviders, Func<IServerConfiguration> serverConfiguration)
        {
            _categoryProviders = categoryProviders.ToArray();
            _keywordProviders = keywordProviders.ToArray();
            _serverConfiguration = serverConfiguration;
        }

        public async Task InitializeAsync()
        {
            // Subscribes once per call, so calling InitializeAsync twice rebuilds twice on each
            // change.
            foreach (var provider in _categoryProviders)
                provider.ConfigurationChanged += async (sender, e) => await BuildIndexAsync();
            await BuildIndexAsync();
        }

        private async Task BuildIndexAsync()
        {
            var indexes = new Dictionary<Category, CategoryIndex>();
            // Example: two categories holding 3 and 5 items get IdOffset 0 and 3, covering ids 0–2
            // and 3–7, and the next category starts at 8.
            int idOffset = 0;
            foreach (var provider in _categoryProviders)
            {
                foreach (var category in provider.Categories)
                {
                    var index = await category.BuildIndexAsync(provider);
                    index.IdOffset = idOffset;
                    idOffset += index.Count;
                    // If the same category is listed twice, the later index replaces the earlier
                    // one, but idOffset has still advanced past both.
                    indexes[category] = index;
                }
            }
            // Keyword item ids are positions in this order, the same as the indexes' id ranges.
            var keywords = await KeywordBuilder.FromSearchItemsAsync(_serverConfiguration?.Invoke(), _keywordProviders, indexes.Values.SelectMany(index => index.Items).ToArray());
            Tuple<IObserver<ISearchSession>, SessionOptions>[] sessions;
            // Both fields are swapped inside one lock, so a session start never pairs new indexes
            // with old keywords. The observer list is copied so that OnNext runs without the lock
            // held.
            lock (_sessions)
            {
                _indexes = indexes;
                _keywords = keywords;
                sessions = _sessions.ToArray();
            }
            foreach (var session in sessions)
                session.Item1.OnNext(new SearchSession(indexes, keywords, session.Item2));
        }

        public object StartSearchSession(IObserver<ISearchSession> observer, SessionOptions options)
        {
            var session = Tuple.Create(observer, options);
            lock (_sessions)
            {
                _sessions.Add(session);
                // Before the first build, the observer is only registered; BuildIndexAsync
                // delivers its session later.
                if (_indexes == null)
                    return session;
            }
            observer.OnNext(new SearchSession(_indexes, _keywords, options));
            // The tuple is the opaque handle that EndSearchSession takes back.
            return session;
        }

        public void EndSearchSession(object searchSession)
        {
            var session = searchSession as Tuple<IObserver<ISearchSession>, SessionOptions>;
            lock (_sessions)
            {
                // A foreign or already-ended handle is ignored. Tuple equality compares the
                // observer and the options, so two registrations with the same pair are removed
                // first-come.
                if (session == null || !_sessions.Remove(session))
                    return;
            }
            // OnCompleted runs outside the lock, once per removed registration.
            session.Item1.OnCompleted();
        }
    }
}
