/*
 * Exercises the centralized search plug-in without its views: the content type's identity and
 * export behaviour, the optimized combiner's And and Or merging of hits, and a composite agent
 * searched through a search manager. Small helper types supply the search side.
 * OneHitPerItemAgent's definition fires one zero-length hit per item at the start of the period,
 * FixedScope carries a fixed period and item list, and Hit wraps a result together with the
 * criterion that found it, which is what the combiner groups by.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterCategories;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Plugin.CentralizedSearch;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using Xunit;

namespace VideoOS.Tests.CentralizedSearchPlugin
{
    /// <summary>The centralized search workspace (269): a plug-in of the desktop client's plugin folder.</summary>
    public class CentralizedSearchPluginTests
    {
        [Fact]
        public void TheSearchWorkspaceIsTheCentralizedSearchKindAndGoesIntoPlayerFormatExportsOnly()
        {
            // Made as 038's loader makes the plug-ins of the client's plugin folder (by its parameterless constructor): the
            // loader's scan of the assembly's exported types cannot run under Mono, whose missing WPF leaves the plug-in's
            // views unloadable.
            var contentType = (ContentTypeBase)Activator.CreateInstance(typeof(CentralizedSearchContentType));
            Assert.Equal(KnownContentTypes.CentralizedSearch, contentType.Id);
            Assert.True(contentType is IContentTypePlugin);

            // As the export job asks each export plug-in for its exporters: the player gets the plug-in's whole folder.
            string folder = Path.GetTempPath();
            var exportPlugin = (IExportPlugin)contentType;
            var settings = new ExporterSettings(DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, new IExportSettings[0], folder) { ExportingSmartClientPlayerFormat = true };
            // Each Single requires exactly one file-mapping exporter and exactly one viewer folder
            // mapping; more or fewer fails the test.
            var mapping = exportPlugin.CreateExporters(settings).OfType<IFileMappingExporter>().Single().GetExportFileMappings(new DirectoryInfo(folder)).Cast<ViewerFolderMapping>().Single();
            Assert.True(mapping.IncludeSubFolders);
            Assert.Equal("", mapping.SourcePath);

            settings.ExportingSmartClientPlayerFormat = false;
            settings.ExportingVideoClip = true;
            // Without the player format the plug-in offers no exporters at all, and it answers
            // with null rather than with an empty list.
            Assert.Null(exportPlugin.CreateExporters(settings));
        }

        [Fact]
        public void OrKeepsEveryHitAndAndKeepsOnlyTheOverlapsThatEveryCriterionHit()
        {
            // Two criteria (say motion and a bookmark) on one camera: they overlap at 10:03-10:05; at 11:00 only motion hit.
            var camera = new Item(new FQID(new ServerId("XP", "localhost", 80, Guid.NewGuid()), Guid.Empty, Guid.NewGuid(), FolderType.No, Kind.Camera), "Entrance");
            // As offsets from t: motion hits from t to t+5 min and from t+60 to t+61 min, and the
            // bookmark hits from t+3 to t+8 min.
            var t = new DateTime(2026, 12, 15, 10, 0, 0, DateTimeKind.Utc);
            var scope = new FixedScope(t, t.AddHours(2), new[] { camera });
            var motion = new SearchDefinitionWrapper(Guid.NewGuid(), null, new OneHitPerItemAgent("Motion").CreateSearchDefinition(scope));
            var bookmark = new SearchDefinitionWrapper(Guid.NewGuid(), null, new OneHitPerItemAgent("Bookmarks").CreateSearchDefinition(scope));
            var results = new List<ISingleSearchResultDataWrapper>
            {
                Hit(motion, camera, t, t.AddMinutes(5)),
                Hit(bookmark, camera, t.AddMinutes(3), t.AddMinutes(8)),
                Hit(motion, camera, t.AddHours(1), t.AddHours(1).AddMinutes(1)),
            };
            var combiner = new OptimizedSearchResultCombiner();

            List<ISearchResultDataWrapper> and = combiner.Combine(results, SearchResultCombineType.And, 2, CancellationToken.None);
            var both = Assert.IsType<CombinedSearchResultDataWrapper>(Assert.Single(and));
            // The And result must cover at least the overlap from t+3 to t+5 minutes. A wider span
            // also passes, so the exact bounds the combiner picks are not fixed here.
            Assert.True(both.BeginTime <= t.AddMinutes(3) && both.EndTime >= t.AddMinutes(5));

            List<ISearchResultDataWrapper> or = combiner.Combine(results, SearchResultCombineType.Or, 2, CancellationToken.None);
            // Two results from three hits: the overlapping motion and bookmark hits (t to t+8 min)
            // fall into one result, and the lone motion hit at t+60 min stays on its own.
            Assert.Equal(2, or.Count);
            Assert.Contains(or, r => r.BeginTime == t.AddHours(1));
        }

        [Fact]
        public void ABuiltInGroupSearchesItsAgentsAsOneAndTheirResultsComeUnderTheSearchersSession()
        {
            // As the plug-in's module builds a group (a composite agent whose definition runs the inner agents through a
            // search manager of their own) and as its search model starts a search under its own session id.
            var composite = new CompositeSearchAgent(agents => new SearchManager(agents), Guid.NewGuid(), "Video", null,
                new List<SearchAgentPlugin> { new OneHitPerItemAgent("Motion"), new OneHitPerItemAgent("Bookmarks") },
                (manager, scope) => new CompositeSearchDefinition(manager, scope));
            var camera = new Item(new FQID(new ServerId("XP", "localhost", 80, Guid.NewGuid()), Guid.Empty, Guid.NewGuid(), FolderType.No, Kind.Camera), "Entrance");
            var to = DateTime.UtcNow;
            var searchManager = new SearchManager(new[] { composite });
            // The definition is asked for by the composite's filter category, and the composite is
            // the only agent this manager holds.
            var definition = searchManager.CreateSearchDefinition(composite.SearchFilterCategory, new FixedScope(to.AddHours(-1), to, new[] { camera }));

            var sessions = new List<Guid>();
            var results = new List<SearchResultData>();
            using (var done = new ManualResetEventSlim())
            {
                // Both lists are filled under one lock, so reports arriving on different threads
                // do not interleave their writes.
                searchManager.SearchResultReady += (sender, e) => { lock (results) { sessions.Add(e.SessionId); results.AddRange(e.SearchResults); } };
                searchManager.SearchDone += (sender, e) => done.Set();
                var sessionId = Guid.NewGuid();
                searchManager.StartSearch(definition, to.AddHours(-1), to, new[] { camera }, SearchSortOrder.Unspecified, sessionId);

                // Waits up to ten seconds for SearchDone. Two results means one hit from each
                // inner agent for the single camera.
                Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(2, results.Count);
                // Every report carries the session id given to StartSearch, not an id of the inner
                // search manager. Each result also refers to the very camera instance that was
                // passed in.
                Assert.All(sessions, s => Assert.Equal(sessionId, s));
                Assert.All(results, r => Assert.Same(camera, r.Item));
            }
        }

        /// <summary>A search agent whose search finds one hit for each item, at the start of the period.</summary>
        private class OneHitPerItemAgent : SearchAgentPlugin
        {
            /// <summary>
            /// A new id for each instance keeps two agents of this type apart within one search
            /// manager.
            /// </summary>
            public OneHitPerItemAgent(string name)
            {
                Id = Guid.NewGuid();
                Name = name;
                // The null is cast to the icon type to pick that constructor overload. The
                // category has no filters.
                SearchFilterCategory = new OtherSearchFilterCategory(name, (VideoOS.Platform.UI.Controls.VideoOSIconSourceBase)null, new SearchFilter[0]);
            }

            public override Guid Id { get; protected set; }

            public override string Name { get; protected set; }

            public override SearchFilterCategory SearchFilterCategory { get; protected set; }

            public override SearchDefinition CreateSearchDefinition(SearchScope searchScope) => new Definition(searchScope);

            private class Definition : SearchDefinition
            {
                public Definition(SearchScope searchScope) : base(searchScope)
                {
                }

                protected override void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items, CancellationToken cancellationToken)
                {
                    // Reports one result per item in a single event under the caller's session id.
                    // All results sit at the period's start with zero length.
                    FireSearchResultsReadyEvent(sessionId, items.Select(i => new SearchResultData(Guid.NewGuid()) { Item = i, TriggerTime = from, BeginTime = from, EndTime = from }).ToList());
                }
            }
        }

        /// <summary>
        /// A scope whose period and items are set once in the constructor through the protected
        /// setters.
        /// </summary>
        private class FixedScope : SearchScope
        {
            public FixedScope(DateTime from, DateTime to, IEnumerable<Item> items)
            {
                From = from;
                To = to;
                Items = items;
            }

            public override IEnumerable<Item> Items { get; protected set; }

            public override DateTime From { get; protected set; }

            public override DateTime To { get; protected set; }
        }

        /// <summary>
        /// Builds a result whose padded times equal its own times, so the combiner sees the exact
        /// span with no padding margin. The wrapper ties the result to the criterion that found it.
        /// </summary>
        private static ISingleSearchResultDataWrapper Hit(ISearchDefinitionWrapper definition, Item camera, DateTime begin, DateTime end)
        {
            var data = new SearchResultData(Guid.NewGuid())
            {
                Item = camera,
                BeginTime = begin,
                BeginTimeWithPadding = begin,
                TriggerTime = begin,
                EndTime = end,
                EndTimeWithPadding = end
            };
            return new SingleSearchResultDataWrapper(definition, data);
        }
    }
}
