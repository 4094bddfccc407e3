/*
 * Describes what a dashboard tile view model exposes: its type, position, states, event sources,
 * server type, click command and underlying tile.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Xml.Serialization;
using VideoOS.Common.State;
using VideoOS.UI.Common.WPF.Dashboard;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;

namespace VideoOS.UI.Common.WPF
{
	public interface IDashboardTileViewModel
	{
		int TileType { get; }
		IEnumerable<IState> CurrentStates { get; set; }
		ICommand TileClickCommand { get; }
		ObservableCollection<EventSource> EventSources { get; set; }
		ServerType ServerType { get; set; }
		int Position { get; set; }
		DashboardTile DashboardTile { get; }
	}
}
