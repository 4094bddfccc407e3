/*
 * Exposes a live state collection that a tile can bind to.
 */
using System.Collections.ObjectModel;
using VideoOS.Common.State;

namespace VideoOS.UI.Common.WPF
{
    public interface IUpdateTileState
    {
        ObservableCollection<IState> ObservableStatesCollection { get; }
    }
}
