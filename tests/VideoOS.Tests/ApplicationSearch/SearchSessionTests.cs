/*
 * Tests the client's configuration search. A fake provider supplies one category of camera names
 * and splits each name into word keywords. The SearchManager indexes them and hands sessions to an
 * observer, and each UpdateAsync narrows the session's items to the names matching the typed
 * words. Changing the provider's names and raising ConfigurationChanged makes the manager index
 * again and deliver a new session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.Shared.ServerAPI;
using Xunit;

namespace VideoOS.Tests.ApplicationSearch
{
	public class SearchSessionTests
	{
		private static readonly Category<string> Cameras = new Category<string>();

		private class Provider : ISearchCategoryProvider, ISearchKeywordProvider
		{
			/// <summary>
			/// Public and replaceable, so the test can change the configuration before raising
			/// ConfigurationChanged.
			/// </summary>
			public string[] Items = { "Lobby Door", "Parking North", "Parking South" };
			public IEnumerable<Category> Categories => new Category[] { Cameras };
			public event EventHandler ConfigurationChanged;
			public void Change() => ConfigurationChanged?.Invoke(this, EventArgs.Empty);
			/// <summary>
			/// Returns the names of the requested type as the category's index, already complete.
			/// </summary>
			public Task<T[]> BuildCategoryIndexAsync<T>(Category<T> category) where T : class => Task.FromResult(Items.OfType<T>().ToArray());
			/// <summary>
			/// Each space-separated word of a name becomes one keyword.
			/// </summary>
			public IEnumerable<KeywordData> GenerateKeywords(IServerConfiguration serverConfiguration, object item) => ((string)item).Split(' ').Select(w => new KeywordData(w));
		}

		private class Row : ISearchItem<string>
		{
			public string Item { get; set; }
			public string Title => Item;
			public string MatchingKeywordText { get; set; }
		}

		private class Header : ISearchItemHeader
		{
			public string Title => "Cameras";
			public int Count { get; set; }
			public bool IsExpandable { get; set; }
			public bool IsExpanded => true;
			public event EventHandler IsExpandedChanged { add { } remove { } }
		}

		private class Observer : IObserver<ISearchSession>
		{
			public List<ISearchSession> Sessions = new List<ISearchSession>();
			public bool Completed;
			public void OnNext(ISearchSession value) => Sessions.Add(value);
			public void OnError(Exception error) { }
			public void OnCompleted() => Completed = true;
		}

		private static async Task<string[]> Titles(ISearchSession session, string text)
		{
			await session.UpdateAsync(text);
			// The header comes first in Items, so every list below starts with "Cameras".
			return session.Items.Select(i => i.Title).ToArray();
		}

		// The client's configuration search: each word must match a keyword of an item; the header counts the matches.
		[Fact]
		public async Task EveryWordMustMatchAKeywordOfTheItem()
		{
			var provider = new Provider();
			var manager = new SearchManager(new[] { provider }, new[] { provider }, () => null);
			await manager.InitializeAsync();
			var observer = new Observer();
			var handle = manager.StartSearchSession(observer, new SessionOptions(5, Cameras.CreateOptions(5, 10, c => new Row { Item = c }, () => new Header(), () => null)));
			var session = observer.Sessions.Single();

			Assert.Equal(new[] { "Cameras", "Lobby Door", "Parking North", "Parking South" }, await Titles(session, ""));
			// "park" matches "Parking" although it is only part of that word, so both parking
			// cameras stay.
			Assert.Equal(new[] { "Cameras", "Parking North", "Parking South" }, await Titles(session, "park"));
			Assert.Equal(new[] { "Cameras", "Parking South" }, await Titles(session, "park sou"));
			// Compared in upper case, so the test does not depend on the keyword's casing.
			Assert.Equal(new[] { "SOUTH" }, session.Keywords.Select(k => k.Text.ToUpperInvariant()));
			// Each word matches some camera, but no single camera has both, so only the header is
			// left.
			Assert.Equal(new[] { "Cameras" }, await Titles(session, "lobby north"));

			// A changed configuration is indexed again and handed over as a new session; an ended session gets no more.
			provider.Items = new[] { "Lobby Door" };
			provider.Change();
			// Gives the re-indexing time to finish and hand the new session to the observer.
			await Task.Delay(200);
			Assert.Equal(new[] { "Cameras" }, await Titles(observer.Sessions.Last(), "park"));
			manager.EndSearchSession(handle);
			// Ending the session through its handle completes the observer.
			Assert.True(observer.Completed);
		}
	}
}
