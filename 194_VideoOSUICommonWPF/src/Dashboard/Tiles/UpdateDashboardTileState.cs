/*
 * Holds a collection of observable states for IUpdateTileState; the constructor stores the given
 * collection as is, and the setter may replace it.
 */
using System.Collections.ObjectModel;
using VideoOS.Common.State;

namespace VideoOS.UI.Common.WPF.Dashboard.Tiles
{
    public class UpdateDashboardTileState : IUpdateTileState
    {
        public UpdateDashboardTileState(ObservableCollection<IState> observableStatesCollection)
        {
            ObservableStatesCollection = observableStatesCollection;
        }

        public ObservableCollection<IState> ObservableStatesCollection { get; set; }
    }
}
