/*
 * Checks that a tiles view model, fed by a stub provider, shows server and camera tiles sorted by
 * position and works out a grid for them. It also checks how the tiles respond to a refresh.
 * TilesProvider makes its tiles fresh on every call and raises OnRefresh when Refresh is called.
 * The test changes the stub's positions and then raises a refresh, so the view model must re-read
 * the provider after that event. NoGpu reports no GPUs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using VideoOS.Common.Definition;
using VideoOS.Common.State;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.UI.Common.WPF.Dashboard.List;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;
using Xunit;

namespace VideoOS.Tests.Dashboard
{
	public class DashboardTilesTests
	{
		private class TilesProvider : IDashboardTilesProviderCommon
		{
			// The server tiles' positions by their dashboard ids 1, 2, 3.
			public int[] ServerPositions = { 3, 1, 2 };
			public bool CustomizeTileAvailable => false;
			/// <summary>
			/// Select runs lazily, so each enumeration reads the ServerPositions array as it is at
			/// that moment, and a replaced array takes effect on the next load.
			/// </summary>
			public IEnumerable<DashboardTile> GetServerTiles() => ServerPositions.Select((p, i) => Tile(i + 1, p, DashboardTileType.Server));
			/// <summary>
			/// Camera ids run 101 to 112 with positions 1 to 12, so they arrive already in order.
			/// </summary>
			public IEnumerable<DashboardTile> GetCamerasTiles() => Enumerable.Range(1, 12).Select(p => Tile(100 + p, p, DashboardTileType.Camera));
			public event EventHandler<RefreshEventArgs> OnRefresh;
			/// <summary>
			/// Invoked synchronously on the caller's thread; with no subscriber it does nothing.
			/// </summary>
			public void Refresh(UpdateCategory category) => OnRefresh?.Invoke(this, new RefreshEventArgs(category));

			private static DashboardTile Tile(int id, int position, int tileType) =>
				new DashboardTile(new List<EventSource>(), "Tile " + id, State.Ok, id, tileType, new ServerType(), position);
		}

		private class NoGpu : IGPUInfoWrapper
		{
			public ObservableCollection<GpuInformation> GetGPUInformation() => new ObservableCollection<GpuInformation>();
			public void UpdateGPUInformation(GpuInformation info) { }
		}

		// The System Monitor's tiles dashboard (as the client's report viewer builds it) loads the server and camera tiles
		// in their position order and fits the larger list to the window: 12 tiles on a 2:1 screen give 5 x 3.
		[Fact]
		public void TilesDashboardLoadsTilesInPositionOrderAndFitsThemToTheWindow()
		{
			// A plain SynchronizationContext posts work to the thread pool, so the view model's
			// posted updates run without a UI dispatcher. The previous context is restored in
			// finally so later tests on this thread are not affected.
			var previous = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
			try
			{
				var dataProvider = new DummyDashboardDataProvider();
				var updateTileState = new UpdateDashboardTileState(new ObservableCollection<IState>());
				var functors = new FunctorCollectionBase
				{
					ShowDetailsList = new FunctionObject<IDashboardTileViewModel>(_ => { }),
					HasWritePermission = new FunctionObject<bool>(() => false)
				};
				var detailModel = new ListServersAndCamerasModel(dataProvider, updateTileState, new NoGpu(), true);
				var provider = new TilesProvider();
				var tiles = new DashboardTilesViewModel(provider, dataProvider, null, functors, detailModel, null, updateTileState);

				// SpinUntil returns false on timeout rather than throwing, so a load that never
				// finishes shows up as failures in the assertions below.
				SpinWait.SpinUntil(() => tiles.DashboardCameraTiles.Count == 12, TimeSpan.FromSeconds(10));
				// The provider returned positions 3, 1, 2, so this proves the view model sorts the
				// tiles.
				Assert.Equal(new[] { 1, 2, 3 }, tiles.DashboardServerTiles.Select(t => t.Position));
				Assert.Equal(Enumerable.Range(1, 12), tiles.DashboardCameraTiles.Select(t => t.Position));
				Assert.False(tiles.CustomizeButtonEnabled);

				double columns = 0, rows = 0;
				tiles.FindOptimalTiling(ref columns, ref rows, 2.0);
				Assert.Equal(5, columns);
				Assert.Equal(3, rows);

				// A change of order moves the same tiles to their new places; any other change builds them anew.
				var first = tiles.DashboardServerTiles[0];
				// Now tile 1 is at position 1, tile 3 at 2 and tile 2 at 3. The tile that was
				// first (id 2) should end up at index 2.
				provider.ServerPositions = new[] { 1, 3, 2 };
				provider.Refresh(UpdateCategory.Ordering);
				// ToArray takes a snapshot so the check does not enumerate a collection that is
				// changing. t[2] == first compares references, so it passes only if the same
				// instance moved.
				SpinWait.SpinUntil(() => { var t = tiles.DashboardServerTiles.ToArray(); return t.Length == 3 && t[2] == first; }, TimeSpan.FromSeconds(10));
				Assert.Equal(new[] { 1, 3, 2 }, tiles.DashboardServerTiles.Select(t => t.DashboardTile.DashboardId));
				// The positions do not change here, so only the Edit category can explain the
				// instances being replaced.
				provider.Refresh(UpdateCategory.Edit);
				SpinWait.SpinUntil(() => { var t = tiles.DashboardServerTiles.ToArray(); return t.Length == 3 && !t.Contains(first); }, TimeSpan.FromSeconds(10));
				Assert.DoesNotContain(first, tiles.DashboardServerTiles);
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext(previous);
			}
		}
	}
}
