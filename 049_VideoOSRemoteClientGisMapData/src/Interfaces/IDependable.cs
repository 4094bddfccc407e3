/*
 * Item that lists, in an observable collection, the map items depending on it.
 */
using System.Collections.ObjectModel;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    public interface IDependable
    {
        ObservableCollection<IMapItem> Dependencies { get; }
    }
}
